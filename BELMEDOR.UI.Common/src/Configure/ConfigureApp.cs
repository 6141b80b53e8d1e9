/*
 * Hosts a configuration screen. When InitializeAppTasks runs, it reads the loaded apps from the
 * parent form if that form implements IUuiShell. It asks appTaskNavigator to build configure tasks
 * for each app that is not a common app. It then takes the session of the app stored under
 * "SKApp". On success it clicks the first task; on failure it shows an error and disables itself.
 */
namespace BELMEDOR.UI.Common.Configure
{
    using System;
	using System.Collections;
	using System.Drawing;
    using System.Windows.Forms;
    using BELMEDOR.UI.Common;
	using BELMEDOR.UI.Common.Controls;

	/// <summary>
	/// Summary description for ConfigureApp.
	/// </summary>
	public class ConfigureApp : UuiApp
	{
        #region variables

        /// <summary>
        /// Apps keyed by name, taken from the shell. Values are read as UuiApp, and the "SKApp"
        /// entry supplies the session.
        /// </summary>
        protected Hashtable _uuiApps;

        #endregion

        #region constructors

        public ConfigureApp()
		{
            MyInitialization();
		}
		
        #endregion
		
        #region properties
        #endregion

        #region UuiApp implementation

        public override string GetString(string resourceName)
        {
            return LocalizableResources.GetString(resourceName);
        }

        public override Image GetImage(string resourceName)
        {
            return LocalizableResources.GetImage(resourceName);
        }

        public override Object GetObject(string resourceName)
        {
            return LocalizableResources.GetObject(resourceName);
        }

        #endregion

        #region public methods

        public void InitializeAppTasks()
        {
            IUuiShell iShell = this.ParentForm as IUuiShell;
            if (iShell != null)
                _uuiApps = iShell.UuiApps;

            IEnumerator keys = _uuiApps.GetEnumerator();
            while (keys.MoveNext())
            {
                UuiApp newApp = ((DictionaryEntry)keys.Current).Value as UuiApp;
                // Common apps contribute no configure tasks; every other app adds its tasks to the
                // navigator.
                if (!newApp.IsCommonApp)
                {
                    appTaskNavigator.InitializeTasks(newApp, TaskNavigator.TaskConfigType.ConfigureApp);
                }
            }

            // The first task is opened only when a session was obtained, and the null check covers
            // a navigator with no item at index 0.
            if (InitializeAppSession())
            {
                TaskItem gettingStarted = appTaskNavigator.GetTaskItem(0);
                if (gettingStarted != null)
                    gettingStarted.PerformClick();
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Returns true only when the SK app is present and has a session. Each failure shows a
        /// localized error and sets Enabled to false, which also disables the child task controls.
        /// </summary>
        protected bool InitializeAppSession()
        {
            if (_uuiApps == null)
            {
                ShowSystemError("error.SKAppNotLoaded");
                Enabled = false;
                return false;
            }

            UuiApp uuiSKApp = _uuiApps["SKApp"] as UuiApp;
            if (uuiSKApp == null)
            {
                ShowSystemError("error.SKAppNotLoaded");
                Enabled = false;
                return false;
            }
            // A loaded SK app with no session gets a different error key from the not-loaded case.
            if (uuiSKApp.Session == null)
            {
                ShowSystemError("error.ServerNotRunning");
                Enabled = false;
                return false;
            }
            // Later task pages use this stored session.
            _session = uuiSKApp.Session;

            return true;
        }

        #endregion
        #region member methods

        private void MyInitialization()
        {
            this.ParentChanged += new System.EventHandler(this.ConfigureApp_ParentChanged);
        }

        private void ConfigureApp_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent == null)
            {
            }
        }
		#endregion
	}
}

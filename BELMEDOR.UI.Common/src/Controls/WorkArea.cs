/*
 * Fills its parent and creates app pages on demand from a type name, caching each new page by that
 * name. A later request for the same name reuses the cached page instead of building a new one.
 * Every returned page has LoadPage called on it, both on a cache hit and after creation. The
 * constructor builds the cache, so it must finish before LoadAppPage is used.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Summary description for WorkArea.
	/// </summary>
	public class WorkArea : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Maps each type-name string passed to LoadAppPage to the page it created; each cached
		/// page is also a child control of this panel.
		/// </summary>
		protected System.Collections.Hashtable appPages;
		public System.Collections.Hashtable AppPages
		{
			get { return this.appPages; }
		}

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public WorkArea()
		{ 
			InitializeComponent();
            MyInitialization();
		}

        public UuiAppPage LoadAppPage(string appPageTypeName)
        {
            if (appPageTypeName == null)
            {
                return null;
            }
            // A cached page is not recreated, but it still reloads through LoadPage each time it
            // is requested.
            if (appPages.ContainsKey(appPageTypeName))
            {
                UuiAppPage appPage1 = this.appPages[appPageTypeName] as UuiAppPage;
                if (appPage1 != null)
                {
                    appPage1.LoadPage();
                    return appPage1;
                }
            }
            UuiAppPage newAppPage = null;
            Type appPageType = null;
            try
            {
                // Type.GetType returns null rather than throwing when the type is missing; a name
                // without an assembly qualifier is only searched in the calling assembly and
                // mscorlib.
                appPageType = Type.GetType(appPageTypeName);
                if (appPageType == null)
                {
                    //Show critical message
                    ErrorMessageBox.Show(ErrorLevel.Critical,
                        LocalizableResources.GetString("string.AppPageTypeNotFound") + " " + appPageTypeName);
                    return null;
                }

                // Create an instance of an App Page object
                newAppPage = (UuiAppPage)Activator.CreateInstance(appPageType);
                if (newAppPage == null)
                {
                    //Show critical message
                    ErrorMessageBox.Show(ErrorLevel.Critical,
                        LocalizableResources.GetString("string.AppPageNotCreated") + " " + appPageTypeName);
                    return null;
                }
            }
            catch (Exception ex)
            {
                string innerMessage = ex.InnerException != null ? ex.InnerException.Message : "";
                ErrorMessageBox.Show(ErrorLevel.Critical, ex.Message + "\n\n" + innerMessage + ex.ToString());

                return null;
            }
            // The page joins the controls and the cache before LoadPage runs. ParentApp is null
            // when this panel's parent is not a UuiApp.
            this.Controls.Add(newAppPage);
            appPages.Add(appPageTypeName,newAppPage);
            newAppPage.ParentApp = this.Parent as UuiApp;
            newAppPage.LoadPage();
            return newAppPage;
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

        private void MyInitialization()
        {
            this.appPages = new Hashtable();
            this.Dock = DockStyle.Fill;
        }
	}
}

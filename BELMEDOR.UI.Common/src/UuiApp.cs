/*
 * Base user control for an app: it lays out a task navigator, a splitter and a work area that
 * holds the app's pages, and offers virtual hooks for help, reports, resources, session setup and
 * system checks. The constructor builds the controls, then calls InitializeSession and
 * InitializeTaskNavigator, which hands this app to the navigator so it can set up its tasks.
 * ResetSession disposes every loaded page, reruns session setup and clicks the first task again.
 * RaiseAppChange lets pages such as the computer selection page reset their views.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using BELMEDOR;
using BELMEDOR.CommHandler;
using BELMEDOR.API;
using BELMEDOR.Grouping;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.AppPages;

namespace BELMEDOR.UI.Common
{
	public class UuiApp : System.Windows.Forms.UserControl
	{
		protected TaskNavigator	appTaskNavigator;
		protected Splitter appSplitter;
		protected WorkArea appWorkArea;
		protected NavToolBarButton linkedButton = null;
		protected bool _isCommonApp = true;
		protected Session _session;
		protected CommHandlerClient _commClient;
		protected string _appName = "";
		protected String _serverVersion;
	
		
		/// <summary>
		/// Raised through RaiseAppChange, and only when at least one handler is attached.
		/// </summary>
		public event EventHandler AppChanged;
		public WorkArea WorkArea
		{
			get
			{
				return appWorkArea;
			}
		}
		public TaskNavigator TaskNavigator
		{
			get
			{
				return appTaskNavigator;
			}
		}
		public NavToolBarButton LinkedButton
		{
			get
			{
				return linkedButton;
			}
			set
			{
				linkedButton = value;
			}
		}

		public String ServerVersion
		{
			get
			{
				return _serverVersion;
			}
		}

		public Session Session
		{
			get
			{
				return _session;
			}
			set
			{
				_session = value;
			}
		}
		public bool IsCommonApp
		{
			get
			{
				return _isCommonApp;
			}
			set
			{
				 _isCommonApp = value;
			}
		}
		public string AppName
		{
			get
			{
				return _appName;
			}
		}
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		protected System.ComponentModel.Container components = null;

		public UuiApp()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			MyInitialization();
			// Both calls are virtual and run from the base constructor, so a subclass override
			// executes before that subclass's own constructor body.
			this.InitializeSession();
			this.InitializeTaskNavigator();
		}

		public virtual void LaunchHelp(string PageID)
		{
		}
		public virtual void LaunchReport(string reportName)
		{

		}
		public virtual void ImportReport(string ReportData)
		{

		}

		/// <summary>
		/// Resource lookups go through these virtual methods so a subclass can supply its own;
		/// MyInitialization already calls GetString during construction.
		/// </summary>
		public virtual string  GetString(string resourceName)
		{
			return LocalizableResources.GetString(resourceName);
		}

		public virtual System.Drawing.Image GetImage(string resourceName)
		{
			return LocalizableResources.GetImage(resourceName);
		}

		public virtual object GetObject(string resourceName)
		{
			return LocalizableResources.GetObject(resourceName);
		}

		public virtual bool CheckSystemStatus(string LaunchingFileName)
		{
			// The base app accepts any launching file; subclasses can refuse by returning false.
			return true;
		}

		public virtual void ResetSession()
		{
			ClearPages();
			InitializeSession();
			this.Enabled = true;
		
			// After the reset, the first task item, if the navigator has one, is clicked to reopen
			// a starting page.
			TaskItem selectedTask = this.TaskNavigator.GetTaskItem(0);
			if(selectedTask != null)	
				selectedTask.PerformClick();
		}

		public virtual void ClearPages()
		{
			// Keys are copied first so the disposal loop walks a snapshot rather than AppPages
			// itself.
			StringCollection removingPageKeys = new StringCollection();
			foreach(string pageName in WorkArea.AppPages.Keys)
			{
				removingPageKeys.Add(pageName);
			}

			UuiAppPage appPage = null;
			foreach(string pageName in removingPageKeys)
			{
				
				appPage = WorkArea.AppPages[pageName] as UuiAppPage;
				appPage.Dispose();
			}
			// Cleared after every page is disposed, which leaves the work area with no loaded
			// pages.
			WorkArea.AppPages.Clear();
		}

		public virtual void LoadApp()
		{
			this.BringToFront();
		}

		public void RaiseAppChange()
		{
			if (this.AppChanged != null)
				AppChanged(this, new EventArgs());
		}
		#region Component Designer generated code

		#region system setup and initialize
		protected override void Dispose( bool disposing )
		{
			// The comm client is disposed before the disposing check, so it is released on either
			// path.
			if(_commClient != null)
			{
				_commClient.Dispose();
			}
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public virtual void ShowSystemError(string errorResourceName)
		{
			// Loads the error page by type and assembly name; if the result isn't a
			// SystemErrorPage, nothing is shown.
			BELMEDOR.UI.Common.AppPages.SystemErrorPage sep =
				appWorkArea.LoadAppPage("BELMEDOR.UI.Common.AppPages.SystemErrorPage,UuiCommon") as BELMEDOR.UI.Common.AppPages.SystemErrorPage;
			if(sep != null)
			{
				sep.MessageText = LocalizableResources.GetString(errorResourceName);
				sep.BringToFront();
			}
		}

		protected virtual void InitializeSession()
		{
		}

		protected virtual void InitializeTaskNavigator()
		{
			this.appTaskNavigator.InitializeTasks(this);
		}

		#endregion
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
			this.appTaskNavigator = new TaskNavigator();
			this.appSplitter = new Splitter();
			this.appWorkArea = new WorkArea();
			this.appTaskNavigator.InnerPanel.SuspendLayout();
			this.appTaskNavigator.SuspendLayout();
			this.appWorkArea.SuspendLayout();
			this.SuspendLayout();
			//
			// appTaskNavigator
			//
			this.appTaskNavigator.ParentApp = this;
			this.appTaskNavigator.TabIndex = 1;
			// The title key is built from the runtime class name, so a subclass named ReportApp
			// looks up ReportApp.TaskNavigatorTitle.
			this.appTaskNavigator.TitleText = this.GetString(this.GetType().Name + ".TaskNavigatorTitle");
			//
			// appSplitter
			//
			this.appSplitter.BackColor = UIManager.Color.Splitter1;
			this.appSplitter.Dock = System.Windows.Forms.DockStyle.Left;
			this.appSplitter.Width = UIManager.Measurement.SplitterWidth;
			this.appSplitter.TabStop = false;
			this.appSplitter.Paint += new PaintEventHandler(appSplitter_Paint);
			//
			// appWorkArea
			//
			this.appWorkArea.TabIndex = 2;
			// Windows Forms docks the last-added control first, so the navigator is placed before
			// the left-docked splitter, and the work area is laid out last.
			this.Controls.Add(appWorkArea);
			this.Controls.Add(appSplitter);
			this.Controls.Add(appTaskNavigator);
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ParentChanged += new EventHandler(UuiApp_ParentChanged);
			this.appTaskNavigator.InnerPanel.ResumeLayout(false);
			this.appWorkArea.ResumeLayout(false);
			this.appTaskNavigator.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void appSplitter_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{	
			// Paints a band in the second splitter colour, AppTitleHeight tall, across the top of
			// the splitter over its Splitter1 background.
			e.Graphics.FillRectangle(new SolidBrush(UIManager.Color.Splitter2),  0, 0, this.appSplitter.Width, UIManager.Measurement.AppTitleHeight);

		}
		private void UuiApp_ParentChanged(object sender, EventArgs e)
		{
		}
	}
}

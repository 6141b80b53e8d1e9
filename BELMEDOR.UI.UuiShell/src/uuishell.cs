/*
 * Hosts a set of UuiApp controls in one work area and switches among them with a navigation
 * toolbar. Main allows only one running instance and requires the Administrator role, then runs
 * the form. The constructor shows a splash screen, builds the controls and loads the configure
 * app. OnLoad loads every app type listed in the "uuiApps" config section, adds a button for each
 * and brings "SKApp" forward. A 500 ms timer started from the Load event then opens a .skr report
 * named on the command line, shows the work area and closes the splash screen.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Security.Principal;
using System.Configuration;
using System.Threading;
using System.Resources;
using System.Net.Sockets;
using System.Reflection;
using System.IO;
using Microsoft.Win32;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.UuiShell
{
	/// <summary>
	/// Summary description for uuishell.
	/// </summary>
    public class UuiShell : System.Windows.Forms.Form, IUuiShell
    {
        /// <summary>
        /// Maps each loaded app's short type name (GetType().Name, for example "ConfigureApp") to
        /// the app control, which is also a child of shellWorkArea. Launching and the menu handlers
        /// look apps up here, and Hashtable.Add rejects a second app with the same short name.
        /// </summary>
        private Hashtable uuiApps;
		private NavToolBarButton selectedToolBarButton;	// the current toolbar button selected 
        private SplashScreen _splashScreen;
        private System.Windows.Forms.ImageList imageList1;
        private Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager mainFrameBarManager;
        private Syncfusion.Windows.Forms.Tools.XPMenus.Bar mainMenuBar;
        private Syncfusion.Windows.Forms.Tools.XPMenus.Bar navToolBar;
        private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem fileMenuItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem exitMenuItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem openMenuItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem ImportMenuItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem subHelpMenuItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem helpMenuItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem aboutMenuItem;
        private NavToolBarButton jobQueueNavButton;
        private NavToolBarButton configureNavButton;
        private Syncfusion.Windows.Forms.Tools.StatusBarAdv statusBar;
        private System.Windows.Forms.Panel shellWorkArea;
        private TransLabel tryBuyLabel;
        private Button tryBuyButton;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Starts true and is overwritten with CheckSystemStatus of whichever app was launched
        /// last. The timer tick reads it to choose between opening the command-line report and
        /// disabling Open and Import.
        /// </summary>
        private bool _bSystemStatus;

        /// <summary>
        /// Setting a new button unchecks the previous one first, so at most one button stays
        /// checked; assigning null leaves none checked.
        /// </summary>
        public NavToolBarButton SelectedToolBarButton 
		{ 
			get { return selectedToolBarButton; }
			set
			{
				if(null != selectedToolBarButton)
				{
					selectedToolBarButton.Checked = false;
				}
				selectedToolBarButton = value;
				if(null != selectedToolBarButton)
				{
					selectedToolBarButton.Checked = true;
				}

			}
		}
        /// <summary>
        /// Returns the same Hashtable instance the shell uses, so callers see apps as they are
        /// loaded.
        /// </summary>
        public Hashtable UuiApps { get { return uuiApps; } }

        private string argFileName = ""; //holds the name of the file to open, independent of the reportExport function

        private bool _tryBuy = false; //don't show try and buy banner "Eval" button and label.
        /// <summary>
        /// Used by the Buy Now button until SetTryBuy replaces it.
        /// </summary>
        private string _buyUrl = "www.vendor.example";
        private string _bannerText = "";

        #region Constructors
        /// <summary>
        /// args is the trimmed first command-line argument, or an empty string when there is none.
        /// </summary>
        public UuiShell(string args)
        {
            _bSystemStatus = true;
            argFileName = args;

            // Performance Enhancements From Microsoft.
            // 4297: Double buffer is default TRUE.
            // If you specify DoubleBuffer in SetStyle, make sure also to set UserPaint to true.
            SetStyle(ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);	// reduce flicker
            // A resize does not trigger a full repaint of the form.
            SetStyle(ControlStyles.ResizeRedraw, false);

            // Start the splash screen.
            StartSplashScreen();

            // Required for Windows Form Designer support
            //
            this.SuspendLayout();
            // Must come before MyInitialization, which sets text on the menu items and buttons
            // created here.
            InitializeComponent();

            // make the shellWorkArea invisible until we are ready for it 
            shellWorkArea.Visible = false;

            // more initializations - shell specific stuff
            MyInitialization();

            this.AutoScale = false; // disable auto scale to avoid form falls off display with 600 * 800

            this.ResumeLayout(false);
        }

        /// <summary>
        /// base.OnLoad raises Load, whose handler only starts the timer. The tick comes through the
        /// message loop, so it normally runs after config loading and the SKApp launch, unless a
        /// modal error box shown meanwhile pumps messages.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			// this function could throw an exception that we choose to throw out
			// upstream
			LoadConfigurationSettings();

			// launch the initial UUI app - make sure it's done after LoadConfigurationSettings()
			// so we don't have to deal with specifies that is not loaded yet in LoadConfigurationSettings()
			InitializeCommonApps();

			// When no app is keyed "SKApp", this returns null and _bSystemStatus keeps its value
			// of true.
			LaunchUuiApp("SKApp");
		}
        #endregion

        #region Interface Methods
        /// <summary>
        /// Looks the app up by short type name; an unknown name returns null without any message.
        /// </summary>
        public UuiApp LaunchUuiApp(string appName)
		{
			UuiApp targetApp = this.uuiApps[appName] as UuiApp;
			if(null == targetApp) 
			{
				return null;
			}
			
			return LaunchUuiApp(targetApp);
		}

		/// <summary>
		/// Receives a button's LinkedObject; an object that is not a UuiApp becomes null and the
		/// call does nothing.
		/// </summary>
		public UuiApp LaunchUuiApp(Object uuiAppObj) 
		{
			UuiApp targetApp = uuiAppObj as UuiApp;
			return LaunchUuiApp(targetApp);
		}

		/// <summary>
		/// Brings the app forward, checks its linked button, sets the window title unless it is a
		/// common app, refreshes the system status and raises the change notification. A null
		/// argument is returned unchanged.
		/// </summary>
		public UuiApp LaunchUuiApp(UuiApp uuiApp) 
		{
			if(null == uuiApp) 
			{
				return uuiApp;
			}

			uuiApp.BringToFront();
			// set the selected nav button 
			SelectedToolBarButton = uuiApp.LinkedButton;

			// Ignore for Common UUI apps.
			if (!uuiApp.IsCommonApp)
			{
				this.Text = uuiApp.AppName;	// set shell title
			}

			// Every launch replaces the status with the result for the app just launched, passing
			// the command-line file name.
			_bSystemStatus = uuiApp.CheckSystemStatus(argFileName);

			uuiApp.RaiseAppChange(); // might be an overkill to raise app change in loading time

			return uuiApp;
		}

        /// <summary>
        /// Shows or hides the banner and Buy Now button together. The URL and banner text are
        /// stored even when tryBuy is false.
        /// </summary>
        public void SetTryBuy(bool tryBuy, string buyUrl, int nDays, string bannerText)
        {
            _tryBuy = tryBuy;
            _buyUrl = buyUrl;
            _bannerText = bannerText;
            if (tryBuy)
            {
                tryBuyButton.Visible = true;
                tryBuyLabel.Visible = true;
                
                // The resource is used as a composite format string with {0} set to "&&" and {1}
                // to nDays, so with nDays 30 a {1} becomes "30". The banner text is appended after
                // the " \n\r" break.
                string strMsg = LocalizableResources.GetString("string.TryAndBuy.Banner") + " \n\r";
                tryBuyLabel.Text = string.Format(strMsg, "&&", nDays);
                tryBuyLabel.Text += _bannerText;
            }
            else
            {
                tryBuyButton.Visible = false;
                tryBuyLabel.Visible = false;
            }
        }
            
        #endregion

        #region Overrides

        /// <summary>
        /// Disposes the form once the base Closing handlers have run.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			Dispose(true);
		}

		/// <summary>
		/// The components container owns the bar manager and imageList1, because both were created
		/// with it.
		/// </summary>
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

        #endregion

        #region - Windows Form Designer generated code

        /// <summary>
        /// Builds the menu bar (File: Open, Import, Exit; Help: Help, About), the navigation bar
        /// with the job queue and configure buttons, the status bar, the work area and the hidden
        /// banner. Category indices are 0 for File, 1 for Help and 2 for the navigation bar, and
        /// the job queue button starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UuiShell));
            this.mainFrameBarManager = new Syncfusion.Windows.Forms.Tools.XPMenus.MainFrameBarManager(this.components, this);
            this.mainMenuBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.mainFrameBarManager, "MainMenuBar");
            this.fileMenuItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.openMenuItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.ImportMenuItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.exitMenuItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.helpMenuItem = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
            this.subHelpMenuItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.aboutMenuItem = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.navToolBar = new Syncfusion.Windows.Forms.Tools.XPMenus.Bar(this.mainFrameBarManager, "NavToolBar");
            this.jobQueueNavButton = new NavToolBarButton();
            this.configureNavButton = new NavToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.statusBar = new Syncfusion.Windows.Forms.Tools.StatusBarAdv();
            this.shellWorkArea = new System.Windows.Forms.Panel();
            this.tryBuyLabel = new TransLabel();
            this.tryBuyButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.mainFrameBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).BeginInit();
            this.SuspendLayout();
            // 
            // mainFrameBarManager
            // 
            this.mainFrameBarManager.AllowUserRenaming = false;
            this.mainFrameBarManager.AutoLoadToolBarPositions = false;
            this.mainFrameBarManager.AutoPersistCustomization = false;
            this.mainFrameBarManager.BarPositionInfo = ((System.IO.MemoryStream)(resources.GetObject("mainFrameBarManager.BarPositionInfo")));
            this.mainFrameBarManager.Bars.Add(this.mainMenuBar);
            this.mainFrameBarManager.Bars.Add(this.navToolBar);
            this.mainFrameBarManager.Categories.Add("File Menu");
            this.mainFrameBarManager.Categories.Add("Help Menu");
            this.mainFrameBarManager.Categories.Add("Icon Nav Bar");
            this.mainFrameBarManager.CategoriesToIgnoreInCustDialog.AddRange(new int[] {
            1,
            2,
            0});
            this.mainFrameBarManager.CurrentBaseFormType = "System.Windows.Forms.Form";
            this.mainFrameBarManager.EnableCustomizing = false;
            this.mainFrameBarManager.Form = this;
            this.mainFrameBarManager.ImageList = null;
            this.mainFrameBarManager.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.fileMenuItem,
            this.exitMenuItem,
            this.openMenuItem,
            this.ImportMenuItem,
            this.helpMenuItem,
            this.subHelpMenuItem,
            this.aboutMenuItem,
            this.jobQueueNavButton,
            this.configureNavButton});
            this.mainFrameBarManager.LargeIcons = true;
            this.mainFrameBarManager.LargeImageList = this.imageList1;
            this.mainFrameBarManager.ResetCustomization = false;
            this.mainFrameBarManager.ShowItemsInCustomizationDialog = false;
            this.mainFrameBarManager.ThemesEnabled = true;
            this.mainFrameBarManager.UsePartialMenus = false;
            // 
            // mainMenuBar
            // 
            this.mainMenuBar.AllowCustomizing = false;
            this.mainMenuBar.BarName = "MainMenuBar";
            this.mainMenuBar.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(26));
            this.mainMenuBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.fileMenuItem,
            this.helpMenuItem});
            this.mainMenuBar.Manager = this.mainFrameBarManager;
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.CategoryIndex = 0;
            this.fileMenuItem.ID = "File";
            this.fileMenuItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.openMenuItem,
            this.ImportMenuItem,
            this.exitMenuItem});
            this.fileMenuItem.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(2));
            this.fileMenuItem.UsePartialMenus = false;
            // 
            // openMenuItem
            // 
            this.openMenuItem.CategoryIndex = 0;
            this.openMenuItem.ID = "OpenReport";
            this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
            // 
            // ImportMenuItem
            // 
            this.ImportMenuItem.CategoryIndex = 0;
            this.ImportMenuItem.ID = "ImportReport";
            this.ImportMenuItem.Click += new System.EventHandler(this.ImportMenuItem_Click);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.CategoryIndex = 0;
            this.exitMenuItem.ID = "Exit";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.CategoryIndex = 1;
            this.helpMenuItem.ID = "Help";
            this.helpMenuItem.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.subHelpMenuItem,
            this.aboutMenuItem});
            this.helpMenuItem.UsePartialMenus = false;
            // 
            // subHelpMenuItem
            // 
            this.subHelpMenuItem.CategoryIndex = 1;
            this.subHelpMenuItem.ID = "subHelp";
            this.subHelpMenuItem.Click += new System.EventHandler(this.subHelpMenuItem_Click);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.CategoryIndex = 1;
            this.aboutMenuItem.ID = "About";
            this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
            // 
            // navToolBar
            // 
            this.navToolBar.AllowCustomizing = false;
            this.navToolBar.BarName = "NavToolBar";
            this.navToolBar.BarStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.BarStyle)(312));
            this.navToolBar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] {
            this.jobQueueNavButton,
            this.configureNavButton});
            this.navToolBar.Manager = this.mainFrameBarManager;
            // 
            // jobQueueNavButton
            // 
            this.jobQueueNavButton.CategoryIndex = 2;
            this.jobQueueNavButton.Customizable = false;
            this.jobQueueNavButton.ID = "Job Queue";
            this.jobQueueNavButton.ImageIndex = 0;
            this.jobQueueNavButton.LinkedObject = null;
            this.jobQueueNavButton.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(3));
            this.jobQueueNavButton.Visible = false;
            this.jobQueueNavButton.Click += new System.EventHandler(this.NavToolBarButton_Click);
            // 
            // configureNavButton
            // 
            this.configureNavButton.CategoryIndex = 2;
            this.configureNavButton.ID = "Configure";
            this.configureNavButton.ImageIndex = 0;
            this.configureNavButton.LinkedObject = null;
            this.configureNavButton.PaintStyle = ((Syncfusion.Windows.Forms.Tools.XPMenus.PaintStyle)(3));
            this.configureNavButton.Click += new System.EventHandler(this.NavToolBarButton_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // statusBar
            // 
            this.statusBar.BorderColor = System.Drawing.Color.Black;
            this.statusBar.CustomLayoutBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.statusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusBar.DockPadding.All = 3;
            this.statusBar.Location = new System.Drawing.Point(0, 712);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(1016, 22);
            this.statusBar.Spacing = new System.Drawing.Size(2, 2);
            this.statusBar.TabIndex = 4;
            // 
            // shellWorkArea
            // 
            this.shellWorkArea.BackColor = System.Drawing.SystemColors.Window;
            this.shellWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shellWorkArea.Location = new System.Drawing.Point(0, 74);
            this.shellWorkArea.Name = "shellWorkArea";
            this.shellWorkArea.Size = new System.Drawing.Size(1016, 638);
            this.shellWorkArea.TabIndex = 5;
            // 
            // tryBuyLabel
            // 
            this.tryBuyLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tryBuyLabel.BackgroundColor = new Syncfusion.Drawing.BrushInfo(((Syncfusion.Drawing.GradientStyle)(4)), System.Drawing.Color.FromArgb(((System.Byte)(237)), ((System.Byte)(240)), ((System.Byte)(247))), System.Drawing.SystemColors.ActiveCaptionText);
            this.tryBuyLabel.BorderSides = ((System.Windows.Forms.Border3DSide)((((System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top) 
            | System.Windows.Forms.Border3DSide.Right) 
            | System.Windows.Forms.Border3DSide.Bottom)));
            this.tryBuyLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.tryBuyLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tryBuyLabel.ForeColor = System.Drawing.Color.DarkBlue;
            this.tryBuyLabel.Location = new System.Drawing.Point(200, 35);
            this.tryBuyLabel.Name = "tryBuyLabel";
            this.tryBuyLabel.Size = new System.Drawing.Size(700, 50);
            this.tryBuyLabel.TabIndex = 6;
            this.tryBuyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.tryBuyLabel.Visible = false;
            // 
            // tryBuyButton
            // 
            this.tryBuyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tryBuyButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.tryBuyButton.Location = new System.Drawing.Point(920, 40);
            this.tryBuyButton.Name = "tryBuyButton";
            this.tryBuyButton.Size = new System.Drawing.Size(70, 25);
            this.tryBuyButton.TabIndex = 7;
            this.tryBuyButton.Text = "Buy Now";
            this.tryBuyButton.Visible = false;
            this.tryBuyButton.Click += new System.EventHandler(this.TryBuyButtonClick);
            // 
            // UuiShell
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.shellWorkArea);
            this.Controls.Add(this.tryBuyLabel);
            this.Controls.Add(this.tryBuyButton);
            this.Controls.Add(this.statusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UuiShell";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.mainFrameBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBar)).EndInit();
            this.ResumeLayout(false);

        }

        #region VerifyAdminRights

		/// <summary>
		/// This function attempts to determine whether the 
		/// current user has administrative rights.
		/// </summary>
		private static bool VerifyAdminRights()
		{
			// Checks the token of the Windows identity running the process against the built-in
			// Administrators group.
			WindowsPrincipal winPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
			string name = winPrincipal.Identity.Name;
			return (winPrincipal.IsInRole(WindowsBuiltInRole.Administrator));
		}

		#endregion 
	
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
		[STAThread]
        static void Main(string[] args)
        {
            // First, verify if there is another UuiShell is running.
            // If there is already a UuiShell running, raise a message box,
            // and exit.
            Mutex myMutex = new Mutex(false, "UuiShellInstance");
            // WaitOne(0) returns false at once when another process holds the named mutex.
            // InstanceLock.Acquire is called only if WaitOne succeeded, because || stops at the
            // first true operand.
            bool alreadyExists = !myMutex.WaitOne(0, false) || !InstanceLock.Acquire("UuiShellInstance");// Don't want to do a WaitOne() here
            if (alreadyExists)
            {
                MessageBox.Show(LocalizableResources.GetString("string.UuiShellAlreadyRunning"), LocalizableResources.GetString("string.UUITitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returns before the try, so the finally that releases the mutex is not reached.
                return;
            }

            // Check current user is running under administrator role
            if (!VerifyAdminRights())
            {
                // This check runs only after this process has taken the instance mutex.
                MessageBox.Show(LocalizableResources.GetString("string.NoPrivilage"), LocalizableResources.GetString("string.UUITitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

			// Only the first argument is used; any further arguments are ignored.
			string argFile = (args.Length > 0) ? args[0] : "";
			try
			{
				// Run blocks until the main form's message loop ends. Exceptions from the
				// constructor or OnLoad surface here as one of the two error boxes, and the
				// SocketException clause has to precede the general one.
				Application.Run(new UuiShell(argFile.Trim()));
			}
			catch (SocketException)
			{
				MessageBox.Show(LocalizableResources.GetString("string.ServerNotResponding"), LocalizableResources.GetString("string.UUITitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception)
			{
				MessageBox.Show(LocalizableResources.GetString("string.SystemError"), LocalizableResources.GetString("string.UUITitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Free the UuiShell instance.
				myMutex.ReleaseMutex();
			}
        }

        #region load UUI application
		#region initialization 

		/// <summary>
		/// Creates the app table before LoadUuiApp needs it, localizes menu and button text, and
		/// loads the configure app. It also caps the form size and subscribes the Load handler.
		/// </summary>
		private void MyInitialization()
		{
			// Set Usercontrol Hashtable
			this.uuiApps = new Hashtable();
			this.fileMenuItem.Text = LocalizableResources.GetString("fileMenuItem.Text");
			this.fileMenuItem.Tooltip = LocalizableResources.GetString("fileMenuItem.Tooltip");

			this.exitMenuItem.Text = LocalizableResources.GetString("exitMenuItem.Text");
			this.exitMenuItem.Tooltip = LocalizableResources.GetString("exitMenuItem.Tooltip");

			this.openMenuItem.Text = LocalizableResources.GetString("openMenuItem.Text");
			this.openMenuItem.Tooltip = LocalizableResources.GetString("openMenuItem.Tooltip");

			this.ImportMenuItem.Text = LocalizableResources.GetString("ImportMenuItem.Text");
			this.ImportMenuItem.Tooltip = LocalizableResources.GetString("ImportMenuItem.Tooltip");

			this.helpMenuItem.Text = LocalizableResources.GetString("helpMenuItem.Text");
			this.helpMenuItem.Tooltip = LocalizableResources.GetString("helpMenuItem.Tooltip");

			this.subHelpMenuItem.Text = LocalizableResources.GetString("subHelpMenuItem.Text");
			this.subHelpMenuItem.Tooltip = LocalizableResources.GetString("subHelpMenuItem.Tooltip");

			this.aboutMenuItem.Text = LocalizableResources.GetString("aboutMenuItem.Text");
			this.aboutMenuItem.Tooltip = LocalizableResources.GetString("aboutMenuItem.Tooltip");

			this.jobQueueNavButton.Text = LocalizableResources.GetString("JobQueueApp.appNavButton.Text");
			this.jobQueueNavButton.Tooltip = LocalizableResources.GetString("JobQueueApp.appNavButton.Tooltip");

			this.configureNavButton.Text = LocalizableResources.GetString("ConfigureApp.appNavButton.Text");
			this.configureNavButton.Tooltip = LocalizableResources.GetString("ConfigureApp.appNavButton.Tooltip");

			// set default des button default image index in the resource config file
			string defaultDesButtonImageIndex = LocalizableResources.GetString("$this.defaultNavButtonImageIndex");
			// Both fixed buttons get the same image index. A non-numeric resource value makes
			// Convert.ToInt16 throw.
			if (defaultDesButtonImageIndex != "")
			{
				this.jobQueueNavButton.ImageIndex = Convert.ToInt16(defaultDesButtonImageIndex);
				this.configureNavButton.ImageIndex = Convert.ToInt16(defaultDesButtonImageIndex);
			}

			//add for designer
			UuiApp ca = LoadUuiApp("BELMEDOR.UI.Common.Configure.ConfigureApp,UuiCommon");
			// Loaded before the config-file apps, so it takes the "ConfigureApp" key first. It is
			// wired to the designer's configure button rather than getting a button from
			// CreateAppNavButton.
			if(null != ca)
			{
				this.configureNavButton.LinkedObject = ca;

				//configureNavButton has been intialized now.
				ca.LinkedButton = configureNavButton;
			}

			// Keeps the window within the screen's working area: if the outer height exceeds a
			// 738-pixel working area, the height becomes 738.
			this.Height = Math.Min(this.Height, SystemInformation.WorkingArea.Height);
			this.Width = Math.Min(this.Width, SystemInformation.WorkingArea.Width);

			// Launch a splash screen and start a timer to dispose
			this.Load += new EventHandler(UuiShell_Load);
		}

		#endregion 

		#region Public Events

		/// <summary>
		/// Reads the "uuiApps" section as a NameValueCollection whose values, not keys, are type
		/// names. A read or cast failure shows a critical error and loads nothing, and a missing
		/// section shows "no app found".
		/// </summary>
		private void LoadConfigurationSettings()
		{
			// load all the apps that specified in the config file
			NameValueCollection settings;
			try 
			{
				settings = (NameValueCollection)ConfigurationSettings.GetConfig("uuiApps");
			}
			catch (Exception ex) 
			{
				ErrorMessageBox.Show(ErrorLevel.Critical, ex.Message);
				return;
			}

			if (null != settings)
			{
				UuiApp tmpUuiApp;

				// Apps are taken in index order, and an entry that fails to load is skipped after
				// its own error box.
				for (int i = 0; i < settings.Count; i++)
				{
					tmpUuiApp = LoadUuiApp(settings[i]);
					if (tmpUuiApp != null)
					{
						// Each button is inserted at position 0, so for config entries A, B, C the
						// toolbar reads C, B, A, followed by the two designer buttons.
						CreateAppNavButton(tmpUuiApp);
					}
				}
			}
			else
			{
				ErrorMessageBox.Show(ErrorLevel.Critical,LocalizableResources.GetString("string.NoAppFound"));
			}
		}

		/// <summary>
		/// appTypeName has the form "Namespace.Class,Assembly". Type.GetType returns null when the
		/// type cannot be found, and the app is created through its parameterless constructor.
		/// </summary>
		private UuiApp LoadUuiApp(string appTypeName)
		{
			// load an app based on the type name - the format is qualified namespace and class 
			// name followed by the assembly name
			Type appType = Type.GetType(appTypeName);
			if (appType == null)
			{
				ErrorMessageBox.Show(ErrorLevel.Error, LocalizableResources.GetString("string.AppNotFound") + appTypeName);
				return null;
			}

			UuiApp uuiApp;
			try 
			{
				// The cast is inside the try, so a type that is not a UuiApp is reported like a
				// constructor failure. An exception thrown by the constructor arrives wrapped,
				// which is why the inner message is shown too.
				uuiApp = (UuiApp)System.Activator.CreateInstance(appType);
			}
			catch (Exception ex) 
			{
				ErrorMessageBox.Show(ErrorLevel.Error, ex.Message+"\n\n"+(ex.InnerException != null ? ex.InnerException.Message : ""));

				return null;
			}

			if (null == uuiApp)
			{
				ErrorMessageBox.Show(ErrorLevel.Error, LocalizableResources.GetString("string.AppNotCreated") + appTypeName);
				return null;
			}

			// save loaded UUI application
			this.uuiApps.Add(uuiApp.GetType().Name, uuiApp);

			// add to the shell work area
			this.shellWorkArea.Controls.Add(uuiApp);

			// By now the app is both in uuiApps and a child of shellWorkArea.
			return uuiApp;
		}

		/// <summary>
		/// Resource keys come from the app's short type name, so SKApp uses
		/// "SKApp.appNavButton.Text" and "SKApp.appNavButton.Tooltip".
		/// </summary>
		private void CreateAppNavButton(UuiApp uuiApp)
		{
			// create the corresponding navigation button for the app
			NavToolBarButton desButton = new NavToolBarButton();

			// try get icon from the app's resource
			Icon iconImage = uuiApp.GetObject(uuiApp.GetType().Name + ".appNavButton.ImageIcon") as Icon;

			desButton.ImageList = imageList1;
			if(null != iconImage) 
			{
				this.imageList1.Images.Add(iconImage);
				// The icon is appended to the shared image list: with 3 images already present, it
				// becomes index 3.
				desButton.ImageIndex = this.imageList1.Images.Count - 1;
			}
			else
			{
				// Without an icon, the image index comes from the app's own default-index
				// resource.
				desButton.ImageIndex = Convert.ToInt16(uuiApp.GetString("$this.defaultNavButtonImageIndex"));
			}

			desButton.Text = uuiApp.GetString(uuiApp.GetType().Name + ".appNavButton.Text");
			desButton.Tooltip = uuiApp.GetString(uuiApp.GetType().Name + ".appNavButton.Tooltip");

			desButton.LinkedObject = uuiApp;
			desButton.Click += new System.EventHandler(this.NavToolBarButton_Click);

			uuiApp.LinkedButton = desButton;

			// Registered with the bar manager first, then shown leftmost on the navigation bar.
			this.mainFrameBarManager.Items.Add(desButton); 
			navToolBar.Items.Insert(0, desButton);
		}

		private void InitializeCommonApps()
		{
			BELMEDOR.UI.Common.Configure.ConfigureApp appConfigure = uuiApps["ConfigureApp"] as BELMEDOR.UI.Common.Configure.ConfigureApp;
			if (null != appConfigure)
			{
				appConfigure.InitializeAppTasks();
			}
		}

		#endregion 

		#region change app

		// change the UUI application with the specified nav button
		private void OnNavToolBarButtonClicked(NavToolBarButton toolBarButton, EventArgs e) 
		{
			// The job queue button has a null LinkedObject, so clicking it switches nothing.
			if(null != toolBarButton.LinkedObject) 
			{
				LaunchUuiApp(toolBarButton.LinkedObject);
			}
		}

		#endregion 
		#endregion









		#region Event Handlers 

		/// <summary>
		/// This function displays the help.
		/// </summary>
		private void subHelpMenuItem_Click(object sender, System.EventArgs e)
		{
			((UuiApp)uuiApps["SKApp"]).LaunchHelp("");
		}

		#region MenuItem Event Handlers.

		/// <summary>
        /// Private method.
        /// </summary>      
        private void aboutMenuItem_Click(object sender, System.EventArgs e)
        {
            AboutMessage aboutMessage = new AboutMessage();
            string version = uuiApps["SKApp"].GetType().Assembly.GetName().Version.ToString();
            aboutMessage.Version = "Version " + version;
            aboutMessage.ShowDialog();
        }

		private void exitMenuItem_Click(object sender, System.EventArgs e)
		{
			// Disposes the form directly instead of going through Close.
			Dispose(true);
		}

		private void openMenuItem_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.DefaultExt = ".skf";
			openFileDialog.Filter = "Sitekeeper files (*.skr)|*.skr";
			openFileDialog.AddExtension = true;
			openFileDialog.Title = "Open Sitekeeper Report";

			// The chosen path goes to SKApp's LaunchReport; cancelling the dialog does nothing.
			if (DialogResult.OK == openFileDialog.ShowDialog())
			{
				string targetFileName = openFileDialog.FileName;
				((UuiApp)uuiApps["SKApp"]).LaunchReport(targetFileName);
			}
		}

		private void ImportMenuItem_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.DefaultExt = ".skf";
			openFileDialog.Filter = "Sitekeeper files (*.ski)|*.ski";
			openFileDialog.AddExtension = true;
			openFileDialog.Title = "Import Sitekeeper Inventory Data";

			if (DialogResult.OK == openFileDialog.ShowDialog())
			{
				string targetFileName = openFileDialog.FileName;
				string strXML = "";
				// Lines are joined without separators, so a file holding "<a>", "<b/>" and "</a>"
				// on three lines becomes "<a><b/></a>". The whole text is then handed to SKApp's
				// ImportReport.
				StreamReader re = File.OpenText(targetFileName);
				string input = null;
				while ((input = re.ReadLine()) != null)
				{
					strXML += input;
				}
				re.Close();
				((UuiApp)uuiApps["SKApp"]).ImportReport(strXML);
			}
		}

        #endregion MenuItem Event Handlers.

		#region NavToolBar Event Handlers.

		/// <summary>
		/// Shared by the designer buttons and every button made by CreateAppNavButton; a sender of
		/// any other type is ignored.
		/// </summary>
		private void NavToolBarButton_Click(object sender, System.EventArgs e)
		{
			NavToolBarButton targetButton = sender as NavToolBarButton;
			if(null == targetButton) 
			{
				return;
			}

			OnNavToolBarButtonClicked(targetButton, e);
		}

		#endregion NavToolBar Event Handlers.

		#region try and buy banner button

        private void TryBuyButtonClick(object sender, EventArgs e)
        {
            // Opens the URL stored by SetTryBuy, or the default one.
            LaunchBrowser(_buyUrl);
        }

		#endregion try and buy banner button

		#region shell load

		private void UuiShell_Load(object sender, System.EventArgs e)
		{
            // The final startup steps are deferred by 500 ms, after the Load event.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 500;
            t.Tick += new System.EventHandler(OnPageLoadTimerTick);
            t.Start();
		}
		
		/// <summary>
		/// This function is a callback for the timer
		/// that added to UuiShell_Load event which is fired when 
		/// the UuiShell is completely loaded.
		/// It provides an opportunity to move the splash screen
		/// on top, then open the specified report if any. 
		/// U.I. will be made visible after that. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnPageLoadTimerTick(object sender, EventArgs e)
		{
			System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
			// Stopped on the first tick, so these steps run only once.
			timer.Stop();
            if (_bSystemStatus)
            {
                // The report opens only if the argument is non-empty, contains ".skr" anywhere and
                // names an existing file; "C:\r\a.skr.bak" passes the same test as "C:\r\a.skr".
                if (argFileName!=""&&-1 != argFileName.IndexOf(".skr") && System.IO.File.Exists(argFileName))
                {
                    ((UuiApp)uuiApps["SKApp"]).LaunchReport(argFileName);
                }
            }
            else
            {
                // When the last status check failed, Open and Import are disabled and the
                // command-line file is ignored.
                openMenuItem.Enabled = false;
                ImportMenuItem.Enabled = false;
            }
            // The work area becomes visible and the splash screen is disposed only after any
            // report has been opened.
            this.shellWorkArea.Visible = true;
			this._splashScreen.Dispose();	
		}

		#endregion shell load 

		#endregion Event Handlers.

		#region Splash Screen

		// starts a splash screen
		private void StartSplashScreen()
		{
			// Shown without a modal loop, so the constructor keeps running while it is on screen.
			this._splashScreen = new SplashScreen();
			this._splashScreen.Show();
		}

		#endregion // Splash Screen

		#region class TransLbale: A fancy transparent label ( just for fun ). 
		/// <summary>
		/// Turns on SupportsTransparentBackColor so this gradient label accepts a transparent
		/// background color.
		/// </summary>
		public class TransLabel : Syncfusion.Windows.Forms.Tools.GradientLabel
		{
			public TransLabel() : base()
			{
				this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			}
		}
		#endregion    
        #region launch browser
        /// <summary>
        /// launch the browser
        /// </summary>
        /// <param name="strURL"></param>
        protected void LaunchBrowser(string strURL)
        {
            try
            {
                // Reads the default value of the http open command under HKLM, opening the key
                // with write access.
                RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\Classes\http\shell\open\command", true);
                string temp = (string)key.GetValue("");
                string strQuote = "\"";
                // The browser path is the text between the first two quotes: for "\"C:\B\b.exe\"
                // %1" the indices are 0 and 11, and Substring(1, 10) gives C:\B\b.exe. The path is
                // then cut at its first '-', if any.
                int nIndex1 = temp.IndexOf(strQuote, 0);
                int nIndex2 = temp.IndexOf(strQuote, nIndex1 + 1);
                string strBrowser = temp.Substring(nIndex1 + 1, nIndex2 - nIndex1 - 1);
                strQuote = "-";
                nIndex2 = strBrowser.IndexOf(strQuote);
                if (-1 != nIndex2)
                {
                    strBrowser = strBrowser.Substring(0, nIndex2);
                }
                // Any failure, such as a missing key or a value without two quotes, is swallowed,
                // so the click does nothing.
                Process.Start(strBrowser, strURL);
            }
            catch
            {
            }
        }
        #endregion launch browser
    }

}

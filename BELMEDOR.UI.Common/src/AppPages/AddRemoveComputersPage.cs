/*
 * Dialog page that hosts a computer-tree control built from the given group container and feature
 * number. On OK the control marks its checked nodes for saving, the container it exposes is saved,
 * a linked computer-selection page has its views reset, and the page closes; Cancel closes without
 * saving. The designer method only creates the components container, which Dispose releases.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.Grouping;

namespace BELMEDOR.UI.Common.AppPages
{
	/// <summary>
	/// Summary description for AddRemoveComputersPage.
	/// </summary>
	public class AddRemoveComputersPage : UuiAppPage
	{
		#region Child controls
		protected BELMEDOR.UI.Common.Controls.AppPageDialogPanel pageDialogPanel;
		protected BELMEDOR.UI.Common.Controls.AppPageComponents.AddRemoveComputersControl addRemoveComputersControl;
		#endregion

		private System.ComponentModel.Container components = null;
		public AddRemoveComputersPage(GroupContainer groupContainer, int featureNumber)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Runs after InitializeComponent; the dialog panel and the control are built in code
			// here.
			MyInitialization(groupContainer, featureNumber);
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			components = new System.ComponentModel.Container();
		}
		#endregion

		private void MyInitialization(GroupContainer groupContainer, int featureNumber)
		{
			pageDialogPanel = new BELMEDOR.UI.Common.Controls.AppPageDialogPanel();
			// The page keeps no reference to the container itself, so the OK handler reaches it
			// through the control.
			addRemoveComputersControl = new BELMEDOR.UI.Common.Controls.AppPageComponents.AddRemoveComputersControl(groupContainer, featureNumber);
			pageDialogPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// addRemoveComputersControl
			// 
			addRemoveComputersControl.Dock = System.Windows.Forms.DockStyle.Fill;
			pageDialogPanel.DescriptionText = LocalizableResources.GetString("string.AddRemoveComputers.DescriptionText");
			pageDialogPanel.InnerPanel.Controls.Add(addRemoveComputersControl);
			addRemoveComputersControl.BringToFront();
			pageDialogPanel.OkButtonClicked += new System.EventHandler(pageDialogPanel_OkButtonClicked);
			pageDialogPanel.CancelButtonClicked += new System.EventHandler(pageDialogPanel_CancelButtonClicked);
			this.InnerPanel.Controls.Add(pageDialogPanel);
			TitleText = LocalizableResources.GetString("string.AddRemoveComputers");
			this.ParentChanged += new System.EventHandler(AddRemoveComputersPage_ParentChanged);
			pageDialogPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void AddRemoveComputersPage_ParentChanged(object sender, System.EventArgs e)
		{
			object appPage = ParentApp;
		}

		private void pageDialogPanel_OkButtonClicked(object sender, System.EventArgs e)
		{
			// Checked nodes are marked before Save so that the save sees the current selection.
			addRemoveComputersControl.SetSaveForCheckedNodes();
			addRemoveComputersControl.GroupContainer.Save();
			// The views are reset only when the parent task's linked object is a
			// SelectComputersPage.
			SelectComputersPage selectComputersPage = LinkedTaskItem.ParentTaskItem.LinkedObject as SelectComputersPage;
			if( selectComputersPage != null )
			{
				selectComputersPage.ResetComputerViews();
			}
			Close();
		}

		private void pageDialogPanel_CancelButtonClicked(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}

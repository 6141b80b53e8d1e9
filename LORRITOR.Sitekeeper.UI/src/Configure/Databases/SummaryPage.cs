/*
 * Final page of the database configuration wizard. On Done it clears the wizard pages and may
 * offer a one-time update check, driven by a registry flag. It then opens either the update-check
 * task or SKApp, and enables four management tasks in ConfigureApp. The constructor wires the
 * wizard panel buttons and the ParentChanged and PageLoaded events to the handlers. When the page
 * is placed in a form that implements IUuiShell, the SKApp session is reset.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using LORRITOR.Sitekeeper.SKAPI;
using BELMEDOR.API;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;

namespace LORRITOR.Sitekeeper.UI.Configure.Databases
{
	public class SummaryPage : BELMEDOR.UI.Common.AppPages.Configure.Databases.SummaryPage
	{
		public SummaryPage()
		{
			MyInitialization();
		}

		#region Events
		protected void OnParentChanged(object sender,EventArgs e)
		{
			IUuiShell shell = this.FindForm() as IUuiShell;
			// Without a hosting shell there is no app collection to reach, so no session is reset.
			if (shell == null)
				return;

			UuiApp app = (BELMEDOR.UI.Common.UuiApp)shell.UuiApps["SKApp"];
			app.ResetSession();
		}

		protected void OnBackButtonClicked(object sender, EventArgs e)
		{
		}

		protected void OnNextButtonClicked(object sender, EventArgs e)
		{
        }			

		protected void OnActionButtonClicked(object sender,EventArgs e)
		{
			IUuiShell shell = this.FindForm() as IUuiShell;
			if(shell == null)
			{
                // Without the shell neither SKApp nor ConfigureApp can be reached, so an error is
                // shown and the parent app is disabled instead.
                ParentApp.ShowSystemError("error.SystemError");
                ((Control)ParentApp).Enabled = false;
				return;
			}

			LinkedTaskItem.ParentTaskItem.CollapseChildTaskItems();

			AppPageManager.ClearPages();

			bool bCheckForUpdate = false;

			RegistryKey key = null;

			try 
			{			
				key = Registry.LocalMachine.OpenSubKey("Software\\Northwind Labs\\Sitekeeper", true);
				// If the key or the value is absent, the null key or the cast of a null value
				// throws, the empty catch swallows it and the prompt is skipped. A value of 1 is
				// reset to 0 before the user is asked, so Cancel still uses up the prompt.
				bCheckForUpdate = (1 == (int)key.GetValue("CheckForUpdate"));
				if(bCheckForUpdate)
					key.SetValue("CheckForUpdate", 0);
			}
			catch {}

			if(key != null)
				key.Close();
				
			if(bCheckForUpdate)
				bCheckForUpdate = DialogResult.OK == MessageBox.Show(LocalizableResources.GetString("string.Configure.Summary.CheckUpdate"), "Sitekeeper", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

			if(bCheckForUpdate)
			{
				TaskItem ti = null;
				
				ti = base.ParentApp.TaskNavigator.GetTaskItem("Configure.CheckForUpdates");
				// Choosing OK opens the update-check task instead of launching SKApp.
				if(ti != null)
					ti.PerformClick();

			}
			else
				shell.LaunchUuiApp("SKApp");

			/* Enable pages in the configure app */
			UuiApp app = (BELMEDOR.UI.Common.UuiApp)shell.UuiApps["ConfigureApp"];
			// These four tasks are enabled whichever branch was taken above.
			if(app != null)
			{
				TaskItem ti1 = app.TaskNavigator.GetTaskItem("Configure.ManageLicensedComputers");
				TaskItem ti2 = app.TaskNavigator.GetTaskItem("Configure.ManageAgentComputersPage");
				TaskItem ti3 = app.TaskNavigator.GetTaskItem("Configure.ManageHiddenItems");
				TaskItem ti4 = app.TaskNavigator.GetTaskItem("Configure.ManageRenamedItems");

				if(ti1 != null)
					ti1.Enabled = true;
				if(ti2 != null)
					ti2.Enabled = true;
				if(ti3 != null)
					ti3.Enabled = true;
				if(ti4 != null)
					ti4.Enabled = true;
			}
		}

		protected void OnPageLoaded(object sender, EventArgs e)
		{
			InitializePage();
		}

		#endregion Events

		private void InitializePage()
		{
			if(ParentApp != null)
				pageWizardPanel.ActionButtonText = ParentApp.GetString("string.Done");
		}

		protected void OnHelpButtonClicked(object sender, EventArgs e)
		{
			Help.ShowHelp(this, SKApp.HelpFile, LocalizableResources.GetString("string.Help.Database.Configure"));
		}

		private void MyInitialization()
		{
			this.pageWizardPanel.BackButtonClicked += new EventHandler(this.OnBackButtonClicked);
			this.pageWizardPanel.NextButtonClicked += new EventHandler(this.OnNextButtonClicked);
			this.pageWizardPanel.ActionButtonClicked += new EventHandler(this.OnActionButtonClicked);
			this.pageWizardPanel.HelpButtonClicked += new EventHandler(OnHelpButtonClicked);

			this.ParentChanged += new EventHandler(this.OnParentChanged);
			this.PageLoaded += new EventHandler(this.OnPageLoaded);

			// This is the last step, so Cancel is turned off.
			pageWizardPanel.CancelButtonEnabled = false;
		}

	}
}

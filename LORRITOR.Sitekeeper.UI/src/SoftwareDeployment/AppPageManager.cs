/*
 * Drives the final action of the install/uninstall software wizard. PerformOperation turns the
 * computers ticked in the select-computers page's tree into temporary groups. It then builds a
 * push-install job from the shared software, schedule, name and description entries in _shareData,
 * submits it to the job scheduler and opens the job queue page. Pages pass their inputs through
 * _shareData keys, so those entries must be filled before PerformOperation runs. The install flag
 * picks the install or uninstall executable and command line, and ClearPages disposes every page
 * and disables the wizard's task items.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using BELMEDOR.CommHandler;
using BELMEDOR.Grouping;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.AppPages;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.DataGrids;

using LORRITOR.Sitekeeper.SKAPI;
using ScheduleTrigger = LORRITOR.Sitekeeper.Scheduler.ScheduleTrigger;
using LORRITOR.Sitekeeper.UI.SoftwareDeployment;
using LocalizableResources = LORRITOR.Sitekeeper.UI.LocalizableResources;

namespace LORRITOR.Sitekeeper.UI.SoftwareDeployment
{
	/// <summary>
	/// Summary description for AppPageManager.
	/// </summary>
	public class AppPageManager : BELMEDOR.UI.Common.Controls.AppPageManager
	{
		/// <summary>
		/// Picks the install or uninstall executable and command line in ScheduleJob, and the
		/// options page in LoadSummaryPage.
		/// </summary>
		protected bool _bInstall;
		/// <summary>
		/// Captured at construction; GetNewTrigger creates its trigger through it, while
		/// ScheduleJob uses SKApp.SKSession directly.
		/// </summary>
		protected SKSession _session;
		/// <summary>
		/// Group whose ID becomes the push task's target; it is set by PerformOperation, which must
		/// therefore run before ScheduleJob.
		/// </summary>
		protected GroupEntry _systemGroupEntry;
		/// <summary>
		/// Read from SKApp.GroupContainer at construction and again on each PerformOperation and
		/// GetCurrentComputerList call.
		/// </summary>
		protected GroupContainer _groupContainer;



		public AppPageManager(bool bInstall)
		{
			// The permission flag starts out false before any page reads it; readers must use the
			// key spelled exactly as written here.
			_shareData["PermsissionOK"] = false;
			_bInstall = bInstall;
			MyInitialization();
		}

		/// <summary>
		/// Reports the wizard as never complete, whatever the pages' own requirement flags say.
		/// </summary>
		public override bool AreAllRequirementsCompleted
		{
			get
			{
				return false;
			}
		}
		#region Public Methods
		/// <summary>
		/// ShareData must hold the SelectComputersPage under "SelectComputerPage": a missing entry
		/// throws at the Tree access, and a wrong type throws at the cast.
		/// </summary>
		public void PerformOperation()
		{
			_groupContainer	=SKApp.GroupContainer;
			SelectComputersPage selectComputersPage	=(SelectComputersPage)ShareData["SelectComputerPage"];
			_systemGroupEntry = GroupHelper.CreateTempGroup(selectComputersPage.Tree, _groupContainer, GroupType.SystemGroup);
			// Both calls build a temporary group from the same tree; the field keeps only the
			// second, support-type group, so that group's ID is what ScheduleJob targets.
			_systemGroupEntry = GroupHelper.CreateTempGroup(selectComputersPage.Tree, _groupContainer, GroupType.SupportGroup);
			ScheduleJob();
			// The job queue opens even after ScheduleJob has shown an error, because ScheduleJob
			// catches its own exceptions.
			LoadJobQueuePage();
		}
		public StringCollection GetCurrentComputerList()
		{
			_groupContainer	=SKApp.GroupContainer;
			SelectComputersPage selectComputersPage	=(SelectComputersPage)ShareData["SelectComputerPage"];
            // Same preconditions on the shared SelectComputerPage entry as PerformOperation; it
            // returns the tree's selected computers resolved against support groups.
            return GroupHelper.GetSelectedComputers(selectComputersPage.Tree, _groupContainer, GroupType.SupportGroup);
		}
		#endregion //Public Methods

		#region Private Methods, Events, States, etc.

		/// <summary>
		/// Any exception here, including one caused by a missing selectedSoftware entry, ends in a
		/// warning box and no job is added.
		/// </summary>
		private void ScheduleJob()
		{
			try
			{
				SelectedSoftware softwareInfo	=	_shareData["selectedSoftware"] as SelectedSoftware;

				JobScheduler	jobScheduler	=SKApp.SKSession.NewJobScheduler() ;

				ScheduledJob	scheduledJob	=SKApp.SKSession.NewScheduledJob();
				ScheduleTrigger sTrigger			=GetNewTrigger() ;
				// A null trigger ends the method quietly, with no job and no message.
				if (sTrigger == null)
					return;

				PushInstallTask installTask = SKApp.SKSession.NewPushInstallTask();
				installTask.TargetID = (uint)_systemGroupEntry.GroupID;

				if (_bInstall)
				{
					// The package path is SharePath, a backslash, then the executable name; for
					// example share S and file E give S\E. Both modes pass the same share domain,
					// user and password.
					installTask.SetPackegeInfo(softwareInfo.SharePath + "\\" + softwareInfo.InstallExe,
						softwareInfo.InstallCommandLine, false, 0x00, "", softwareInfo.ShareDomain, softwareInfo.ShareUser,
						softwareInfo.SharePassword);
				}
				else
				{
					installTask.SetPackegeInfo(softwareInfo.SharePath + "\\" + softwareInfo.UninstallExe,
						softwareInfo.UninstallCommandLine, false, 0x00, "", softwareInfo.ShareDomain, softwareInfo.ShareUser,
						softwareInfo.SharePassword);
				}


				// The "as" casts yield null when the stored value is not a string.
				scheduledJob.SetName( _shareData["JobName"] as string );

				scheduledJob.SetDescription( _shareData["JobDescription"] as string );

				installTask.AdditionalInfo = GetAdditionalInfoXML();
		
				scheduledJob.AddTrigger( sTrigger );
				scheduledJob.AddTask( 	installTask );

				jobScheduler.AddJob(scheduledJob);

				// Session objects are released after AddJob has taken the job; these deletes run
				// only when nothing above threw.
				SKApp.SKSession.DeleteObject(jobScheduler);
				SKApp.SKSession.DeleteObject(scheduledJob);
				SKApp.SKSession.DeleteObject(sTrigger);
				SKApp.SKSession.DeleteObject(installTask);
			}
			catch( Exception err )
			{
				MessageBox.Show("Error Occured - " + err.Message, "Sitekeeper", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Returns an XML fragment with no declaration; for example, a description of "nightly"
		/// gives &lt;AI&gt;&lt;Description&gt;nightly&lt;/Description&gt;&lt;/AI&gt;, with any
		/// special characters escaped by the writer.
		/// </summary>
		private string GetAdditionalInfoXML()
		{
			StringBuilder sb = new StringBuilder(	256 );
			StringWriter strWriter	= new StringWriter( sb );
			XmlTextWriter xmlWriter	= new XmlTextWriter( strWriter );

			xmlWriter.WriteStartElement("AI");
			// The direct cast throws if JobDescription holds a non-string; MyInitialization seeds
			// it with an empty string.
			xmlWriter.WriteElementString( "Description", (string) _shareData["JobDescription"]);
			xmlWriter.WriteEndElement();
			// Flush pushes the buffered output into the StringBuilder before it is read.
			xmlWriter.Flush();

			return sb.ToString();
		}
	

		/// <summary>
		/// Always starts from a NewTriggerOnce trigger and adds begin and end settings only when
		/// the shared flags ask for them.
		/// </summary>
		private ScheduleTrigger GetNewTrigger()
		{
			ScheduleTrigger scheduleTrigger = _session.NewTriggerOnce();

			string beginDateSpecified	= _shareData["beginDateSpecified"] as string;
			// A missing, empty or "no" flag returns the trigger with no begin date or time set.
			if (beginDateSpecified==null || beginDateSpecified.Equals("") || beginDateSpecified.Equals("no"))
			{
				return scheduleTrigger;
			}

			// Any other flag value requires DateTime entries for beginDate and beginTime, and a
			// missing one throws on unboxing. Only the date part and the hour and minute are used;
			// for example, a beginTime of 14:30 gives SetStartTime(14, 30).
			System.DateTime beginDate = (System.DateTime) _shareData["beginDate"];
			System.DateTime beginTime = (System.DateTime) _shareData["beginTime"];
			scheduleTrigger.SetBeginDate ( (short)beginDate.Year, (short)beginDate.Month, (short)beginDate.Day);
			scheduleTrigger.SetStartTime ( (short)beginTime.Hour,(short) beginTime.Minute);

			string endDateSpecified		= _shareData["endDateSpecified"] as string;
			// The end is applied only for exactly "yes", and then endDate and endTime must be
			// present as well.
			if (endDateSpecified != null && endDateSpecified.Equals("yes"))
			{
				System.DateTime endDate		= (System.DateTime) _shareData["endDate"];
				System.DateTime endTime		= (System.DateTime) _shareData["endTime"];
				scheduleTrigger.SetEndDate( (short) endDate.Year, (short) endDate.Month, (short) endDate.Day);
				scheduleTrigger.SetStopTime( (short) endTime.Hour, (short) endTime.Minute);
			}

			return scheduleTrigger;
		}


		/// <summary>
		/// Seeds JobName and JobDescription with empty strings, so readers get "" rather than null
		/// before any edit.
		/// </summary>
		private void MyInitialization()
		{
			_session = SKApp.SKSession;
			_groupContainer = SKApp.GroupContainer;

			_shareData["JobName"]			= "";
			_shareData["JobDescription"]	= "";

		}

		/// <summary>
		/// Opens the job queue through the parent application's task navigator, and does nothing if
		/// the parent app or that task item is absent.
		/// </summary>
		private void LoadJobQueuePage()
		{
			if (_parentApp == null)
			{
				return;
			}

			TaskItem queueTaskItem = _parentApp.TaskNavigator.GetTaskItem ("SoftwareDeployment.ViewJobQueue");
			if (queueTaskItem == null)
			{
				//error
				return;
			}

			queueTaskItem.PerformClick();
		}

		/// <summary>
		/// Chooses the install or uninstall options task item by _bInstall and clicks it, returning
		/// quietly if the parent app or item is absent.
		/// </summary>
		private void LoadSummaryPage()
		{
			if (_parentApp == null)
			{
				return;
			}

			TaskItem summaryTaskItem;
			if (_bInstall)
			{
				summaryTaskItem = _parentApp.TaskNavigator.GetTaskItem ("SoftwareDeployment.InstallSoftware.SelectOptions");
			}
			else
			{
				summaryTaskItem = _parentApp.TaskNavigator.GetTaskItem ("SoftwareDeployment.UninstallSoftware.SelectOptions");
			}
			if (summaryTaskItem == null)
			{
				//error
				return;
			}

			summaryTaskItem.PerformClick();
		}

		/// <summary>
		/// Disposes every page, then collapses and disables each direct child task item of the
		/// linked task item so the wizard steps cannot be reopened, and finally empties the page
		/// dictionary.
		/// </summary>
		public override void ClearPages()
		{
            foreach (UuiAppPage appPage in _appPages.Values)
            {
                appPage.Dispose();
            }
            foreach (TaskItem taskItem in _linkedTaskItem.ChildTaskItems)
            {
                taskItem.CollapseChildTaskItems();
                taskItem.Enabled = false;
            }
            // Cleared last, because the first loop needs the dictionary's values to dispose them.
            _appPages.Clear();
        }

        #endregion //Private Methods, Events, States, etc.
	}
}

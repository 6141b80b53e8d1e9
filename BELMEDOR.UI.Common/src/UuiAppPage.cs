/*
 * A page that fills its parent in the application's work area and is tied to a TaskItem. Dispose
 * unlinks it: it passes selection to the item's parent when the item is selected, clears the
 * item's LinkedObject, and removes the page from ParentApp.WorkArea.AppPages under the item's
 * LinkedType. Close hides the item by default, then disposes the page. LoadPage brings the page
 * forward and raises PageLoaded, and subclasses can override PerformTaskItemClick and
 * SoftwareEdited.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common
{
	/// <summary> 
	/// Summary description for UuiAppPage.
	/// Since every app user controls are derived from UuiAppPage, developer needs to implement methods.
	/// </summary>
	public class UuiAppPage : AppPanel
	{
		protected TaskItem _linkedTaskItem;
		protected UuiAppPage _parentAppPage;
		protected AppPageManager _appPageManager;
		protected bool _isRequired = false;
		protected bool _isRequirementCompleted = false;

		public event EventHandler AppPageManagerChanged;
		public event EventHandler PageLoaded;

		public bool IsRequired
		{
			get{return _isRequired;}
			set{_isRequired = value;}
		}

		public bool IsRequirementCompleted
		{
			get{return _isRequirementCompleted;}
			set{_isRequirementCompleted = value;}
		}

		public TaskItem LinkedTaskItem
		{
			get{return _linkedTaskItem;}
			set{_linkedTaskItem = value;}
		}

		public UuiAppPage ParentAppPage
		{
			get{return _parentAppPage;}
			set{_parentAppPage = value;}
		}

		public AppPageManager AppPageManager
		{
			get{return _appPageManager;}
			set
			{
				_appPageManager = value;
				// The event fires on every non-null assignment, even when the same manager is
				// assigned again, and never when the manager is cleared.
				if( value != null && this.AppPageManagerChanged != null)
					AppPageManagerChanged(this, new EventArgs());
			}
		}

		public bool IsSelected
		{
			get
			{
				if(LinkedTaskItem == null)
					return false;
				return LinkedTaskItem.Selected;
			}
		}
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UuiAppPage()
		{
			InitializeComponent();
			MyInitialization();
		}

		public void Close()
		{
			Close (true);
		}

		public void Close(bool hideLinkedTaskItem)
		{
			// LinkedTaskItem must be set here; Close(false) leaves the item visible.
			this.LinkedTaskItem.Visible = !hideLinkedTaskItem;
			this.Dispose();
		}

		public void LoadPage()
		{
			this.BringToFront();
			this.Focus();

			if(PageLoaded != null)
				PageLoaded(this, new EventArgs());
		}

		protected override void Dispose( bool disposing )
		{
			// Unlinking runs before base.Dispose, while the Parent chain that ParentApp walks is
			// still in place.
			if (this.LinkedTaskItem != null)
			{
				if ((this.LinkedTaskItem.ParentTaskItem != null) && (this.LinkedTaskItem.Selected))
				{
					this.LinkedTaskItem.ParentTaskItem.Selected = true;
				}
				this.LinkedTaskItem.LinkedObject = null;
				if (this.ParentApp != null && this.ParentApp.WorkArea != null)
				{
					this.ParentApp.WorkArea.AppPages.Remove(this.LinkedTaskItem.LinkedType);
				}
			}

			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}

		public virtual TaskItem PerformTaskItemClick(string taskItemName)
		{
			if (this.ParentApp != null)
			{
				// Returns the clicked item after making it visible and enabled, or null when there
				// is no ParentApp or no item of that name.
				TaskItem linkedTaskItem = this.ParentApp.TaskNavigator.GetTaskItem(taskItemName);
				if (linkedTaskItem != null)
				{
					linkedTaskItem.Visible = true; 
					linkedTaskItem.Enabled = true;
					linkedTaskItem.PerformClick();
					return linkedTaskItem;
				}
			}
			return null;
		}

		public virtual void SoftwareEdited(string editedName)
		{}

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
			this.Dock = System.Windows.Forms.DockStyle.Fill;
		}
	}
}

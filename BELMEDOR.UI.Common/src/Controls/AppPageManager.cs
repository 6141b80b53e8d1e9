/*
 * Keeps the pages of one application in a Hashtable, next to a second table that pages use to
 * share data and a linked task item. ClearPages disposes all pages and disables the child task
 * items, and requirement checks look pages up by key.
 */
using System.Collections;
using System.Windows.Forms;


namespace BELMEDOR.UI.Common.Controls
{
	/// <summary>
	/// Summary description for AppPageManager.
	/// </summary>
	public class AppPageManager
	{
		protected Hashtable			_appPages;
		protected Hashtable			_shareData;

		protected TaskItem			_linkedTaskItem;
		protected UuiApp			_parentApp;

		public Hashtable AppPages
		{
			get{return _appPages;}
		}

		/// <summary>
		/// Retrieves a collection object to share data 
		/// amongst application pages.
		/// </summary>
		public Hashtable ShareData
		{
			get{return _shareData;}
		}


		public TaskItem LinkedTaskItem
		{
			get{return _linkedTaskItem;}
			set{_linkedTaskItem = value;}
		}

		public virtual bool AreAllRequirementsCompleted
		{
			// Returns false unless a subclass overrides it.
			get{return false;}
		}

		public UuiApp ParentApp
		{
			get{return _parentApp;}
			set{_parentApp = value;}
		}

		public AppPageManager()
		{
			MyInitialization();
		}

		public virtual void ClearPages()
		{
			// Pages are disposed before the table is cleared. Only AppPages is emptied; ShareData
			// keeps its entries.
			foreach (UuiAppPage page in _appPages.Values)
			{
				page.Dispose();
			}

            // Needs LinkedTaskItem to be set; each child item has its own children collapsed and
            // is then disabled.
            foreach (TaskItem ti in _linkedTaskItem.ChildTaskItems)
            {                
                    ti.CollapseChildTaskItems();

                ti.Enabled=false;
            }
            
			_appPages.Clear();
		}


		private void MyInitialization()
		{
			this._appPages = new Hashtable();
			this._shareData = new Hashtable();
		}

		protected bool IsAppPageRequirementCompleted(string appPageTypeName)
		{
			// A missing key or an entry that is not a UuiAppPage both count as not completed.
			UuiAppPage page = this.AppPages[appPageTypeName] as UuiAppPage;
			if(page != null && page.IsRequirementCompleted)
				return true;
			else
				return false;
		}
	}
}

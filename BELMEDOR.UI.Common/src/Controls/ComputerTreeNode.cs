/*
 * A tree node bound to a GroupEntry that shows the entry's name as its text and carries flags for
 * loading and saving state.
 */
using System.Windows.Forms;
using BELMEDOR.Grouping;

namespace BELMEDOR.UI.Common.Controls
{
	public class ComputerTreeNode : TreeNode
	{
		protected GroupEntry _groupEntry;
		public GroupEntry GroupEntry
		{
			get {return _groupEntry;}
			set 
			{
				_groupEntry = value;
				// A null entry is stored, but the node keeps its current text.
				if(value != null)
				{
					this.Text = _groupEntry.Name;	
				}
			}
		}

		protected bool _dataLoaded = false;
		public bool DataLoaded	
		{ 
			get{return _dataLoaded;}
			set{_dataLoaded = value;}
		}

		protected bool _needSetSave = false;
		public bool NeedSetSave	
		{ 
			get{return _needSetSave;}
			set{_needSetSave = value;}
		}

		private bool _removed = false;
		public ComputerTreeNode(GroupEntry groupEntry)
		{
			this.GroupEntry = groupEntry;
		}

	}
}

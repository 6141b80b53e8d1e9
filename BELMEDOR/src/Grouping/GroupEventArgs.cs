using System;

namespace BELMEDOR.Grouping
{
	/// <summary>
	/// Event Args for passing a GroupEntry between components.
	/// </summary>
	[Serializable]
	public class GroupEventArgs : EventArgs
	{
		private GroupEntry _entry;

		public GroupEventArgs() 
		{
			_entry = null;
		}
		public GroupEventArgs( GroupEntry entry)
		{
			_entry = entry;
		}

		public GroupEntry GroupEntry
		{
			get 
			{
				return _entry;
			}
		}
	}
}

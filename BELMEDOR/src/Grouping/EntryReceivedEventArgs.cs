using System;

namespace BELMEDOR.Grouping
{
    /// <summary>
    /// A GroupManager client can register a listener with the GroupManager which will
    /// receive the GroupEntry as soon as the Manager receives it.
    /// </summary>
    public class EntryReceivedEventArgs : EventArgs
    {
        private GroupEntry mGrpEntry;

        public EntryReceivedEventArgs(GroupEntry grpEntry)
        {
            mGrpEntry = grpEntry;
        }

        public GroupEntry Entry
        {
            get { return mGrpEntry; }
        }
    }
}

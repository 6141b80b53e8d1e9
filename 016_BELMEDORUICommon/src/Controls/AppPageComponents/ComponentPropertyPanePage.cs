using System;
using System.Resources;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Grid;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPagePanes;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.Controls.DataGrids;


namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Single-bit flags so days can be combined with bitwise OR, e.g. Monday|Friday is 0x22.
	/// </summary>
	public enum DayOfWeeks
	{
		Sunday		= 0x00000001,
		Monday		= 0x00000002,
		Tuesday		= 0x00000004,
		Wednesday	= 0x00000008,
		Thursday	= 0x00000010,
		Friday		= 0x00000020,
		Saturday	= 0x00000040
	}

	/// <summary>
	/// Shape follows the Simple MAPI message; the trailing comments note which fields MAPI ignores.
	/// </summary>
	public struct MAPIMessage
	{
		public long Reserved;                // Ignored
		public String Subject;              // Can be dynamically allocated
		public String NoteText;             // Can be dynamically allocated
		public String MessageType;          // Set to NULL if message is "standard"
		public String DateReceived;       // Ignored
		public String ConversationID;     // Ignored
		public long Flags;                   // Ignored
		public object  Originator;              // Ignored
		public long RecipCount;              // Can be dynamically allocated
		/// <summary>
		/// Recips holds the first of RecipCount MapiRecip entries.
		/// </summary>
		public object Recips;                 // First of 0..n MapiRecips
		public long FileCount;               // Ignored
		public object Files;                  // Ignored
	}

	/// <summary>
	/// One Simple MAPI recipient; RecipClass selects the recipient role such as To or Cc.
	/// </summary>
	public struct MapiRecip
	{
		public long Reserved;       // Ignored
		public long RecipClass;   
		public String Name;    
		public String Address;
		public long EIDSize;        // Ignored
		public object EntryID;
	}  
}

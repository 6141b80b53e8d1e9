/*
 * Declares a day-of-week bit set and a recipient record holding a class code, name, address and
 * entry identifier; neither type has any behavior.
 */
using System;
using System.Resources;
using System.Windows.Forms;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Grid;

using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using BELMEDOR.UI.Common.Controls.DataGrids;


namespace BELMEDOR.UI.Common.Controls.AppPageComponents
{
	/// <summary>
	/// Each day is a distinct single bit, so days combine with bitwise OR and test with AND; for
	/// example Monday | Friday is 0x22.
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

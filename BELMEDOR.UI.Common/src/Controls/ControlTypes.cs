/*
 * Holds shared control types: view and error-level enums, line and title styling enums, a handler
 * signature for grid row selection changes, and an interface through which a computer tree view
 * queries its parent. The parent reports its group container, selection number, feature and which
 * view is selected.
 */
using System;
using System.Windows.Forms;
using System.Resources;

using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms.Grid;


using BELMEDOR;
using BELMEDOR.CommHandler;
using BELMEDOR.Grouping;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;

namespace BELMEDOR.UI.Common.Controls
{
	public enum ComputerViewType
	{
		Grouping = 0,
		NetworkNeighborhood = 1,
		ActiveDirectory = 2,
		IPNetwork = 3,
		None = 4
	}

	/// <summary>
	/// The numbers do not follow the order of severity: Error is numbered 3, after Information, so
	/// comparing values numerically does not rank severity.
	/// </summary>
	public enum ErrorLevel
	{
		Critical = 0,
		Warning = 1,
		Information = 2,
		Error = 3
	}

	public delegate void GridRowSelectionChangedEventHandler(object sender, GridRowSelectionChangedEventArgs e);

	/// <summary>
	/// Exposes one flag per selectable view; ComputerViewType has no live-view member, so
	/// IsLiveViewSelected has no counterpart there.
	/// </summary>
	public interface IComputerTreeViewParent
	{
		GroupContainer GroupContainer { get; }
		int SelectionNumber { get; }
		int Feature { get; }
		bool IsLiveViewSelected { get; }
		bool IsGroupingViewSelected { get; }
		bool IsNetworkNeighborhoodViewSelected { get; }
		bool IsActiveDirectoryViewSelected { get; }
		bool IsIPNetworkViewSelected { get; }
	}

	public enum LineAlignment
	{
		Top = 0,
		Middle = 1,
		Bottom = 2
	}

	public enum LineType
	{
		Horizontal = 0,
		Vertical = 1
	}

	public enum TitleBackgroundType
	{
		SolidStartingColor = 0,
		SolidEndingColor = 1,
		GradientHorizontal = 2,
		GradientVertical = 3,
		GradientBellHorizontal = 4,
		GradientBellVertical = 5,
		GradientVertical3Colors = 6
	}

	public enum TitleBorderStyle
	{
		None = 0,
		Top = 1,
		Bottom = 2,
		Left = 3,
		Right = 4,
		BothTopBottom = 5,
		BothLeftRight = 6,
		All = 7
	}

}

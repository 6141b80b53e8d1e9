// Stand-in for the Syncfusion Windows Forms libraries (a paid product not available here): the
// types and members the console uses, written on plain System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

// Namespaces that are only imported (`using`), never used: they must merely exist.
namespace Syncfusion.Windows.Forms { internal class NamespaceAnchor { } }
namespace Syncfusion.Windows.Forms.Grid.Grouping { internal class NamespaceAnchor { } }
namespace Syncfusion.GridHelperClasses { internal class NamespaceAnchor { } }
namespace Syncfusion.Collections { internal class NamespaceAnchor { } }
namespace Syncfusion.Windows.Forms.Input { internal class NamespaceAnchor { } }

namespace Syncfusion.Drawing
{
    public enum GradientStyle { Vertical = 1 /* also cast from (GradientStyle)4 */ }
    public class BrushInfo { public BrushInfo(GradientStyle style, Color foreColor, Color backColor) { } }
}


namespace Syncfusion.Windows.Forms.Tools
{
    public class MonthCalendarAdv : Control, ISupportInitialize            // (helper) reached only as DateTimePickerExt.Calendar
    {
        public void BeginInit() { } public void EndInit() { }
        public Syncfusion.Windows.Forms.Grid.GridSelectionFlags AllowSelection { set { } }
        public CultureInfo Culture { set { } }
        public Font DayNamesFont { set { } }
        public Font DaysFont { set { } }
        public Syncfusion.Drawing.BrushInfo DaysHeaderInterior { set { } }
        public Color HeadForeColor { set { } }
        public DateTime MaxValue { set { } }
        public DateTime MinValue { set { } }
        public bool SizeToFit { set { } }
        public bool ThemedEnabledGrid { set { } }
        public Button NoneButton { get { throw null; } }
        public Button TodayButton { get { throw null; } }
    }
    public class DateTimePickerExt : Control, ISupportInitialize
    {
        public void BeginInit() { } public void EndInit() { }
        public MonthCalendarAdv Calendar { get { throw null; } }
        public DateTime Value { get; set; }
        public event EventHandler ValueChanged;
        public Color BorderColor { set { } }
        public Font CalendarFont { set { } }
        public Color CalendarForeColor { set { } }
        public Color CalendarMonthBackground { set { } }
        public Size CalendarSize { set { } }
        public Color CalendarTitleBackColor { set { } }
        public Color CalendarTitleForeColor { set { } }
        public Color CalendarTrailingForeColor { set { } }
        public CultureInfo Culture { set { } }
        public bool CustomDrop { set { } }
        public string CustomFormat { set { } }
        public Control CustomPopupWindow { set { } }                        // only ever null
        public LeftRightAlignment DropDownAlign { set { } }
        public bool EnableNullDate { set { } }
        public DateTimePickerFormat Format { set { } }
        public DateTime MaxValue { set { } }
        public DateTime MinValue { set { } }
        public ImageList MonthImageList { set { } }                         // only ever null
        public string NullString { set { } }
        public bool ShowCheckBox { set { } }
        public bool ShowDropButton { set { } }
        public bool ShowUpDown { set { } }
        public bool ThemedChildControls { set { } }
        public bool ThemesEnabled { set { } }
    }

    public enum MaskGroupAlignment { Left }
    public enum SpecialCultureValues { None }
    public enum ClipModes { IncludeLiterals }
    public class MaskedEditDataGroupInfo
    {
        public MaskedEditDataGroupInfo(string name, int size, MaskGroupAlignment alignment) { }
        public MaskGroupAlignment DataGroupAlignment { set { } }
        public string DataGroupName { set { } }
        public int DataGroupSize { set { } }
    }
    public class MaskedEditDataGroupInfoCollection { public void Add(MaskedEditDataGroupInfo info) { } }    // (helper)
    public class MaskCustomValidateArgs : EventArgs
    {
        public int CurrentIndex { get { throw null; } }
        public char CurrentCharacter { get { throw null; } }                 // string also compiles (used in string concatenation)
        public bool Handled { set { } }
        public bool Accepted { set { } }
    }
    public delegate void MaskCustomValidateEventHandler(object sender, MaskCustomValidateArgs e);
    public class MaskedEditBox : TextBox, ISupportInitialize
    {
        public void BeginInit() { } public void EndInit() { }
        public string Mask { set { } }
        public string FormattedText { get { throw null; } }
        public MaskedEditDataGroupInfoCollection DataGroups { get { throw null; } }
        public bool AllowPrompt { set { } }
        public ClipModes ClipMode { set { } }
        public CultureInfo Culture { set { } }
        public decimal MaxValue { set { } }
        public decimal MinValue { set { } }
        public int PaddingCharacterInt { set { } }
        public int PassivePromptCharacterInt { set { } }
        public int PromptCharacterInt { set { } }
        public SpecialCultureValues SpecialCultureValue { set { } }
        public bool UseLocaleDefault { set { } }
        public bool UseUserOverride { set { } }
        public event MaskCustomValidateEventHandler MaskCustomValidate;
    }

    public enum ProgressBarStyles { WaitingGradient }
    public class ProgressBarEx : Control
    {
        public int Value { get; set; }
        public void Increment() { }
        public ProgressBarStyles ProgressStyle { set { } }
        public bool WaitingGradientEnabled { set { } }
        public int WaitingGradientInterval { set { } }
        public int WaitingGradientWidth { set { } }
        public Color GradientStartColor { set { } }
        public Color GradientEndColor { set { } }
        public bool TextVisible { set { } }
        public bool ThemesEnabled { set { } }
    }

    public class StatusBarAdv : Panel, ISupportInitialize
    {
        public void BeginInit() { } public void EndInit() { }
        public Color BorderColor { set { } }
        public Rectangle CustomLayoutBounds { set { } }
        public Size Spacing { set { } }
    }

    public class GradientLabel : Label
    {
        public GradientLabel() { }
        public Syncfusion.Drawing.BrushInfo BackgroundColor { set { } }
        public Border3DSide BorderSides { set { } }
        public new Border3DStyle BorderStyle { set { } }                    // hides Label.BorderStyle
    }

    public class TabPageExt : Panel { }                                     // or : System.Windows.Forms.TabPage
    public class TabPageExtCollection { public void Add(TabPageExt page) { } public int Count { get { throw null; } } } // (helper)
    public class TabRenderer3D { }                                          // only typeof(TabRenderer3D)
    public class DrawTabEventArgs : EventArgs { public void DrawBackground() { } public void DrawInterior() { } public void DrawBorders() { } }
    public delegate void DrawTabEventHandler(object sender, DrawTabEventArgs e);
    public class TabControlExt : Control
    {
        public TabPageExtCollection TabPages { get { throw null; } }
        public TabPageExt SelectedTab { get; set; }
        public int TabCount { get { throw null; } }
        public BorderStyle BorderStyle { set { } }
        public Type TabStyle { set { } }
        public bool ThemesEnabled { set { } }
        public Color FixedSingleBorderColor { set { } }
        public event DrawTabEventHandler DrawItem;
        protected virtual void Draw3DBorder(Graphics g, RectangleF borderBounds) { }
        protected virtual void DrawPanelBackground(Graphics g) { }
        protected virtual RectangleF AdjustTabPanelBounds(RectangleF tabPanelBounds) { throw null; }
    }
}

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    [Flags] public enum BarStyle { }                                        // only (BarStyle)26 and (BarStyle)312
    public enum PaintStyle { Flat /* also (PaintStyle)2 and (PaintStyle)3 */ }

    public class BarItem : Component
    {
        public BarItem() { }
        public event EventHandler Click;
        public string Text { set { } }
        public string Tooltip { set { } }
        public string ID { set { } }
        public int CategoryIndex { set { } }
        public bool Enabled { set { } }
        public bool Visible { set { } }
        public bool Checked { set { } }
        public bool Customizable { set { } }
        public ImageList ImageList { set { } }
        public int ImageIndex { set { } }
        public PaintStyle PaintStyle { set { } }
    }
    public class BarItems                                                   // (helper)
    {
        public void Add(BarItem item) { }
        public void AddRange(BarItem[] items) { }
        public void Insert(int index, BarItem item) { }
    }
    public class ParentBarItem : BarItem
    {
        public BarItems Items { get { throw null; } }
        public bool UsePartialMenus { set { } }
    }
    public class Bar
    {
        public Bar(BarManager manager, string barName) { }
        public string BarName { set { } }
        public BarStyle BarStyle { set { } }
        public bool AllowCustomizing { set { } }
        public BarItems Items { get { throw null; } }
        public BarManager Manager { set { } }
    }
    public class BarCollection { public void Add(Bar bar) { } }           // (helper)
    public class BarManager : Component, ISupportInitialize                // (helper base; members may sit on MainFrameBarManager)
    {
        public void BeginInit() { } public void EndInit() { }
        public BarCollection Bars { get { throw null; } }
        public BarItems Items { get { throw null; } }
        public StringCollection Categories { get { throw null; } }
        public ArrayList CategoriesToIgnoreInCustDialog { get { throw null; } } // AddRange(new int[]{...})
        public MemoryStream BarPositionInfo { set { } }                      // designer resource blob
        public Form Form { set { } }
        public ImageList ImageList { set { } }
        public ImageList LargeImageList { set { } }
        public bool LargeIcons { set { } }
        public bool AllowUserRenaming { set { } }
        public bool AutoLoadToolBarPositions { set { } }
        public bool AutoPersistCustomization { set { } }
        public string CurrentBaseFormType { set { } }
        public bool EnableCustomizing { set { } }
        public bool ResetCustomization { set { } }
        public bool ShowItemsInCustomizationDialog { set { } }
        public bool ThemesEnabled { set { } }
        public bool UsePartialMenus { set { } }
    }
    public class MainFrameBarManager : BarManager { public MainFrameBarManager(IContainer container, Form form) { } }
}

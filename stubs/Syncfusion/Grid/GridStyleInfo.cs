// Stand-in for the Syncfusion Windows Forms grid (Syncfusion.Windows.Forms.Grid, a paid product not
// available here): cell styles that inherit cell -> row -> column -> base style ("Header" ->
// "Standard"), written from the console's callers.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    internal enum GridStyleKind { Detached, Cell, Row, Col, Base, View }

    public class GridStyleInfo
    {
        private Hashtable values = new Hashtable();
        internal GridStyleKind Kind;
        internal GridModel Model;
        internal GridRowData RowData;       // Cell, Row: the row the style belongs to (moves with it)
        internal int ColIndex;              // Cell, Col
        internal GridStyleInfo Parent;      // Base, View

        internal GridStyleInfo(GridStyleKind kind, GridModel model)
        {
            this.Kind = kind;
            this.Model = model;
        }

        #region value lookup
        internal bool HasOwn(string key)
        {
            return values.ContainsKey(key);
        }

        internal object Own(string key)
        {
            return values[key];
        }

        internal void Set(string key, object value)
        {
            if (value == null)
            {
                values.Remove(key);
            }
            else
            {
                values[key] = value;
            }
            if (Model != null)
            {
                Model.Changed();
            }
        }

        internal void Reset(string key)
        {
            values.Remove(key);
        }

        // The own value, else the first one found along the inheritance chain, else null.
        internal object Get(string key)
        {
            if (values.ContainsKey(key))
            {
                return values[key];
            }
            switch (Kind)
            {
                case GridStyleKind.Cell:
                    if (RowData.RowStyle != null && RowData.RowStyle.HasOwn(key))
                    {
                        return RowData.RowStyle.Own(key);
                    }
                    // Column styles shape the body cells only; header cells keep the header look.
                    bool header = RowData.IsHeader || ColIndex == 0;
                    GridStyleInfo colStyle = header ? null : Model.FindColStyle(ColIndex);
                    if (colStyle != null && colStyle.HasOwn(key))
                    {
                        return colStyle.Own(key);
                    }
                    return Model.BaseStyleFor(header).Get(key);
                case GridStyleKind.Row:
                    return Model.BaseStyleFor(RowData.IsHeader).Get(key);
                case GridStyleKind.Col:
                    return Model.BaseStyleFor(ColIndex == 0).Get(key);
                case GridStyleKind.Base:
                case GridStyleKind.View:
                    return Parent == null ? null : Parent.Get(key);
            }
            return null;
        }

        internal bool HasOwnOrInherited(string key)
        {
            return Get(key) != null;
        }

        internal bool GetBool(string key)
        {
            object o = Get(key);
            return o != null && (bool)o;
        }

        // A copy to paint with: starts empty and falls back to this style.
        internal GridStyleInfo CreateViewStyle()
        {
            GridStyleInfo view = new GridStyleInfo(GridStyleKind.View, null);
            view.Parent = this;
            return view;
        }

        internal Font GdipFont
        {
            get
            {
                Font f = Get("Font") as Font;
                if (f == null && Model != null)
                {
                    f = Model.Grid.Font;
                }
                return f == null ? Control.DefaultFont : f;
            }
        }
        #endregion

        public string Text
        {
            get { string s = Get("Text") as string; return s == null ? "" : s; }
            set { Set("Text", value); }
        }

        public object Tag
        {
            get { return Get("Tag"); }
            set { Set("Tag", value); }
        }

        public bool HasTag { get { return Get("Tag") != null; } }

        // "Static", "Header", "TextBox", "OriginalTextBox" (password), "ComboBox".
        public string CellType
        {
            get { string s = Get("CellType") as string; return s == null ? "TextBox" : s; }
            set { Set("CellType", value); }
        }

        // typeof(int) / typeof(float) make the column sort by number.
        public Type CellValueType
        {
            get { Type t = Get("CellValueType") as Type; return t == null ? typeof(string) : t; }
            set { Set("CellValueType", value); }
        }

        public Color BackColor
        {
            get { object o = Get("BackColor"); return o == null ? SystemColors.Window : (Color)o; }
            set { Set("BackColor", value); }
        }

        public Color TextColor
        {
            get { object o = Get("TextColor"); return o == null ? SystemColors.WindowText : (Color)o; }
            set { Set("TextColor", value); }
        }

        public GridBordersInfo Borders { get { return new GridBordersInfo(this); } }
        public GridMarginsInfo TextMargins { get { return new GridMarginsInfo(this); } }
        public GridFontInfo Font { get { return new GridFontInfo(this); } }

        // Accepted for the designer settings the console makes; they change nothing here.
        public bool AutoSize { set { } }
        public bool ExclusiveChoiceList { set { } }
        public ImageList ImageList { set { } }
        public bool Themed { set { } }
        public object DataSource { set { } }

        public StringTrimming Trimming
        {
            set { Set("Trimming", value); }
        }
        internal StringTrimming TrimmingValue
        {
            get { object o = Get("Trimming"); return o == null ? StringTrimming.Character : (StringTrimming)o; }
        }

        public GridVerticalAlignment VerticalAlignment
        {
            set { Set("VerticalAlignment", value); }
        }
        internal GridVerticalAlignment VerticalAlignmentValue
        {
            get { object o = Get("VerticalAlignment"); return o == null ? GridVerticalAlignment.Top : (GridVerticalAlignment)o; }
        }

        public bool WrapText
        {
            set { Set("WrapText", value); }
        }
        internal bool WrapTextValue
        {
            get { object o = Get("WrapText"); return o == null || (bool)o; }
        }

        // A combo box cell with no choice list is a plain button that raises CellButtonClicked.
        public StringCollection ChoiceList
        {
            set { Set("ChoiceList", value); }
        }
        internal StringCollection ChoiceListValue
        {
            get { return Get("ChoiceList") as StringCollection; }
        }

        public bool ReadOnly
        {
            set { Set("ReadOnly", value); }
        }

        public GridDropDownStyle DropDownStyle
        {
            set { Set("DropDownStyle", value); }
        }

        public char PasswordChar
        {
            set { Set("PasswordChar", value); }
        }
        internal char PasswordCharValue
        {
            get { object o = Get("PasswordChar"); return o == null ? '\0' : (char)o; }
        }

        // Cells a user may type into.
        internal bool IsEditable
        {
            get
            {
                if (GetBool("ReadOnly"))
                {
                    return false;
                }
                string type = CellType;
                if (type == "TextBox" || type == "OriginalTextBox")
                {
                    return true;
                }
                return type == "ComboBox" && ChoiceListValue != null;
            }
        }

        internal bool IsButtonCell
        {
            get { return CellType == "ComboBox" && ChoiceListValue == null; }
        }
    }

    public class GridBorder
    {
        private Color color;
        private int width;

        /// <summary>
        /// This stub ignores the style and weight and always sets the width to 1. The library's
        /// GridBorder keeps the style and weight it is given.
        /// </summary>
        public GridBorder(GridBorderStyle style, Color color, GridBorderWeight weight)
        {
            this.color = color;
            this.width = 1;
        }

        public Color Color { get { return color; } }
        public int Width { get { return width; } }
    }

    public class GridBordersInfo
    {
        private GridStyleInfo style;

        internal GridBordersInfo(GridStyleInfo style)
        {
            this.style = style;
        }

        internal static readonly GridBorder Default = new GridBorder(GridBorderStyle.Flat, SystemColors.ControlDark, GridBorderWeight.Thin);

        public GridBorder Right
        {
            get { GridBorder b = style.Get("Borders.Right") as GridBorder; return b == null ? Default : b; }
            set { style.Set("Borders.Right", value); }
        }

        public GridBorder Bottom
        {
            get { GridBorder b = style.Get("Borders.Bottom") as GridBorder; return b == null ? Default : b; }
            set { style.Set("Borders.Bottom", value); }
        }
    }

    public class GridMarginsInfo
    {
        private GridStyleInfo style;

        internal GridMarginsInfo(GridStyleInfo style)
        {
            this.style = style;
        }

        public int Left
        {
            get { object o = style.Get("TextMargins.Left"); return o == null ? 2 : (int)o; }
            set { style.Set("TextMargins.Left", value); }
        }

        public int Right
        {
            get { object o = style.Get("TextMargins.Right"); return o == null ? 2 : (int)o; }
            set { style.Set("TextMargins.Right", value); }
        }
    }

    public class GridFontInfo
    {
        private GridStyleInfo style;

        internal GridFontInfo(GridStyleInfo style)
        {
            this.style = style;
        }

        public Font GdipFont { get { return style.GdipFont; } }
        public float Size { get { return style.GdipFont.Size; } }
    }

    public class GridBaseStyle
    {
        private GridStyleInfo styleInfo;

        internal GridBaseStyle(GridStyleInfo styleInfo)
        {
            this.styleInfo = styleInfo;
        }

        public GridStyleInfo StyleInfo { get { return styleInfo; } }
    }

    // "Standard" for body cells and "Header" (inheriting from Standard) for row 0 and column 0.
    public class GridBaseStylesMap
    {
        private Hashtable map = new Hashtable();

        internal GridBaseStylesMap(GridModel model)
        {
            GridStyleInfo standard = new GridStyleInfo(GridStyleKind.Base, model);
            GridStyleInfo header = new GridStyleInfo(GridStyleKind.Base, model);
            header.Parent = standard;
            header.CellType = "Header";
            header.BackColor = SystemColors.Control;
            header.TextColor = SystemColors.ControlText;
            header.VerticalAlignment = GridVerticalAlignment.Middle;
            header.WrapText = false;
            map["Standard"] = new GridBaseStyle(standard);
            map["Header"] = new GridBaseStyle(header);
        }

        /// <summary>
        /// Only "Standard" and "Header" are defined here, so any other name gives null. The library
        /// also holds "Row Header" and "Column Header" base styles.
        /// </summary>
        public GridBaseStyle this[string name] { get { return (GridBaseStyle)map[name]; } }
    }
}

// Stand-in for the Syncfusion Windows Forms libraries (a paid product not available here):
// MaskedEditBox, a text box that keeps its text in the shape of a mask and checks each keystroke.
// Written on plain System.Windows.Forms. Masks: '#' takes a digit, '\x' is the literal x, any
// other character is a literal. The text always holds the literals, with the prompt character in
// empty places ("   .   .   .   " for an empty IP address with a space prompt). Typed digits
// overwrite in place, an empty group filling from its left; the MaskCustomValidate handler may
// accept or refuse each one.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	public enum MaskGroupAlignment
	{
		Left
	}

	public enum SpecialCultureValues
	{
		None
	}

	public enum ClipModes
	{
		IncludeLiterals
	}

	/// <summary>
	/// Describes one group of mask places (an octet of an IP address).
	/// </summary>
	public class MaskedEditDataGroupInfo
	{
		public MaskedEditDataGroupInfo(string name, int size, MaskGroupAlignment alignment)
		{
		}

		public MaskGroupAlignment DataGroupAlignment
		{
			set { }
		}

		public string DataGroupName
		{
			set { }
		}

		public int DataGroupSize
		{
			set { }
		}
	}

	public class MaskedEditDataGroupInfoCollection
	{
		private ArrayList _list = new ArrayList();

		public void Add(MaskedEditDataGroupInfo info)
		{
			_list.Add(info);
		}
	}

	/// <summary>
	/// A character about to be put at a place of the mask. A handler that sets Handled decides
	/// with Accepted; otherwise the mask alone decides.
	/// </summary>
	public class MaskCustomValidateArgs : EventArgs
	{
		private int _currentIndex;
		private char _currentCharacter;
		internal bool _handled = false;
		internal bool _accepted = false;

		internal MaskCustomValidateArgs(int currentIndex, char currentCharacter)
		{
			_currentIndex = currentIndex;
			_currentCharacter = currentCharacter;
		}

		public int CurrentIndex
		{
			get { return _currentIndex; }
		}

		public char CurrentCharacter
		{
			get { return _currentCharacter; }
		}

		public bool Handled
		{
			set { _handled = value; }
		}

		public bool Accepted
		{
			set { _accepted = value; }
		}
	}

	public delegate void MaskCustomValidateEventHandler(object sender, MaskCustomValidateArgs e);

	public class MaskedEditBox : TextBox, ISupportInitialize
	{
		// For each place of the mask: whether it takes input, and the literal where it does not.
		private bool[] _editable = null;
		private char[] _literals = null;
		// What was entered at each editable place; '\0' where nothing was.
		private char[] _chars = null;
		private char _promptChar = '_';

		public event MaskCustomValidateEventHandler MaskCustomValidate;

		public MaskedEditBox()
		{
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		#region Properties

		public string Mask
		{
			set
			{
				ArrayList editable = new ArrayList();
				ArrayList literals = new ArrayList();
				string mask = (value == null) ? "" : value;
				for (int i = 0; i < mask.Length; i++)
				{
					char c = mask[i];
					if (c == '\\' && i + 1 < mask.Length)
					{
						i++;
						editable.Add(false);
						literals.Add(mask[i]);
					}
					else
					{
						editable.Add(c == '#');
						literals.Add(c == '#' ? '\0' : c);
					}
				}
				_editable = (bool[])editable.ToArray(typeof(bool));
				_literals = (char[])literals.ToArray(typeof(char));
				_chars = new char[_editable.Length];
				Render();
			}
		}

		/// <summary>
		/// The text with literals and prompt characters.
		/// </summary>
		public string FormattedText
		{
			get { return base.Text; }
		}

		/// <summary>
		/// Literals are always part of the text (ClipModes.IncludeLiterals); setting it places the
		/// given characters into the mask.
		/// </summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				if (_editable == null)
				{
					base.Text = value;
					return;
				}
				Parse(value == null ? "" : value);
				Render();
			}
		}

		public MaskedEditDataGroupInfoCollection DataGroups
		{
			get { return _dataGroups; }
		}
		private MaskedEditDataGroupInfoCollection _dataGroups = new MaskedEditDataGroupInfoCollection();

		public bool AllowPrompt
		{
			set { }
		}

		public ClipModes ClipMode
		{
			set { }
		}

		public CultureInfo Culture
		{
			set { }
		}

		public decimal MaxValue
		{
			set { }
		}

		public decimal MinValue
		{
			set { }
		}

		public int PaddingCharacterInt
		{
			set { }
		}

		public int PassivePromptCharacterInt
		{
			set { }
		}

		public int PromptCharacterInt
		{
			set { _promptChar = (char)value; Render(); }
		}

		public SpecialCultureValues SpecialCultureValue
		{
			set { }
		}

		public bool UseLocaleDefault
		{
			set { }
		}

		public bool UseUserOverride
		{
			set { }
		}

		#endregion

		#region Mask

		private void Render()
		{
			if (_editable == null)
			{
				return;
			}
			char[] text = new char[_editable.Length];
			for (int i = 0; i < text.Length; i++)
			{
				if (!_editable[i])
				{
					text[i] = _literals[i];
				}
				else
				{
					text[i] = (_chars[i] == '\0') ? _promptChar : _chars[i];
				}
			}
			int caret = SelectionStart;
			base.Text = new string(text);
			SelectionStart = Math.Min(caret, text.Length);
		}

		/// <summary>
		/// Fills the places from a text with or without its literals: "  1.  2.  3.  4" and
		/// "1.2.3.4" both work; a literal met early leaves the rest of its group empty.
		/// </summary>
		private void Parse(string value)
		{
			int v = 0;
			for (int i = 0; i < _editable.Length; i++)
			{
				if (!_editable[i])
				{
					if (v < value.Length && value[v] == _literals[i])
					{
						v++;
					}
					continue;
				}
				_chars[i] = '\0';
				if (v < value.Length && !(value[v] == NextLiteral(i) && !char.IsDigit(value[v])))
				{
					if (char.IsDigit(value[v]))
					{
						_chars[i] = value[v];
					}
					v++;
				}
			}
		}

		private char NextLiteral(int index)
		{
			for (int i = index; i < _editable.Length; i++)
			{
				if (!_editable[i])
				{
					return _literals[i];
				}
			}
			return '\0';
		}

		private int NextEditable(int index)
		{
			while (index < _editable.Length && !_editable[index])
			{
				index++;
			}
			return index;
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.Handled || _editable == null || ReadOnly)
			{
				return;
			}
			char c = e.KeyChar;
			int caret = SelectionStart;
			if (c == '\b')
			{
				e.Handled = true;
				int back = caret - 1;
				while (back >= 0 && !_editable[back])
				{
					back--;
				}
				if (back >= 0)
				{
					_chars[back] = '\0';
					Render();
					SelectionStart = back;
				}
				return;
			}
			if (char.IsControl(c))
			{
				return;
			}
			e.Handled = true;

			if (!char.IsDigit(c))
			{
				// Typing a literal moves past the next one ("10." goes on to the next octet),
				// unless the caret has just moved past it.
				if (caret > 0 && !_editable[caret - 1] && _literals[caret - 1] == c)
				{
					return;
				}
				for (int i = caret; i < _editable.Length; i++)
				{
					if (!_editable[i] && _literals[i] == c)
					{
						SelectionStart = i + 1;
						break;
					}
				}
				return;
			}

			int place = NextEditable(caret);
			if (place >= _editable.Length)
			{
				return;
			}
			// Groups align left: a digit goes to the first empty place of its group (a click may
			// have left the caret further in).
			while (place > 0 && _editable[place - 1] && _chars[place - 1] == '\0')
			{
				place--;
			}
			MaskCustomValidateArgs args = new MaskCustomValidateArgs(place, c);
			if (MaskCustomValidate != null)
			{
				MaskCustomValidate(this, args);
			}
			if (args._handled && !args._accepted)
			{
				return;
			}
			_chars[place] = c;
			Render();
			SelectionStart = NextEditable(place + 1);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || _editable == null || ReadOnly || e.KeyCode != Keys.Delete)
			{
				return;
			}
			int caret = SelectionStart;
			if (caret < _editable.Length && _editable[caret])
			{
				_chars[caret] = '\0';
				Render();
			}
			e.Handled = true;
		}

		#endregion
	}
}

/*
 * Holds an integer bit set that callers switch on or off and test bit by bit; for example, with
 * value 5, SetAttribute(4, false) leaves 1.
 */
namespace BELMEDOR.Collections
{
	/// <summary>
	/// Generic attribute class.
	/// </summary>
	public class Attributes
	{
		private int mAttrib;

		public Attributes()
		{}
		public Attributes(int attrib)
		{
			this.mAttrib = attrib;
		}

		public int Value
		{
			get
			{
				return this.mAttrib;
			}
			set
			{
				this.mAttrib = value;
			}
		}

		public void SetAttribute(int attrib, bool enable)
		{
			mAttrib &= ~attrib;

			if (enable)
			{
				mAttrib |= attrib;
			}
		}
		public bool IsAttributeEnabled(int attrib)
		{
			return ((this.mAttrib & attrib) > 0);
		}

		public override string ToString()
		{
			return mAttrib.ToString();
		}
	}
}

/*
 * Keeps each value in a private wrapper together with an Attributes bit set, so one key gives both
 * the value, through Get, and its flags, through GetAttributes. Add with flags and AddReplace both
 * reach the base class with replace set, so adding a key that is already present overwrites its
 * value and its attributes.
 */
using System;

namespace BELMEDOR.Collections
{
	/// <summary>
	/// Summary description for AttribProperties.
	/// </summary>
	public class AttribProperties : Properties
	{
		/// <summary>
		/// Pairs a stored value with its Attributes; every value in the table must be one of these,
		/// because Get and GetAttributes cast to it.
		/// </summary>
		private class AttribWrapper
		{
			private object			obj;
			private Attributes		attrib;

			public AttribWrapper(object obj, int attrib)
			{
				this.obj = obj;
				this.attrib = new Attributes(attrib);
			}

			public object Value
			{
				get
				{
					return obj;
				}
			}

			public Attributes Attributes
			{
				get
				{
					return attrib;
				}
				set
				{
					this.attrib = value;
				}
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
			public override bool Equals(object obj)
			{
				if (object.ReferenceEquals(obj, this))
				{
					return true;
				}
				AttribWrapper wrapper = obj as AttribWrapper;

				if (wrapper == null)
				{
					return false;
				}
				if (!object.ReferenceEquals(wrapper.attrib, this.attrib))
				{
					return false;
				}
				if (!wrapper.Value.Equals(this.obj))
				{
					return false;
				}
				return true;
			}
		}

		public AttribProperties()
		{ }
		public AttribProperties(int capacity) : base(capacity)
		{ }
		public AttribProperties(int capacity , float loadFactor) : base(capacity,loadFactor)
		{ }

		/// <summary>
		/// Values added without flags get attribute 0, so none of their bits are enabled.
		/// </summary>
		public override void Add(object key, object val)
		{
			this.Add(key, val, 0x00);
		}
		public void Add(object key, object val, int attrib)
		{
			AttribWrapper wrapper = new AttribWrapper(val, attrib);

			base.Add(key, wrapper);
		}
		public void AddReplace(object key, object val, int attrib)
		{
			AttribWrapper wrapper = new AttribWrapper(val, attrib);

			base.Add(key, wrapper, true);
		}
		public override object Get(object key)
		{
			AttribWrapper wrapper = (AttribWrapper) base.Get(key);

            if (wrapper == null)
            {
                return null;
            }

			return wrapper.Value;
		}
		/// <summary>
		/// Expects the key to be present; the result is the stored Attributes object itself, so
		/// changing its bits changes the flags kept for that key.
		/// </summary>
		public object GetAttributes(object key)
		{
			AttribWrapper wrapper = (AttribWrapper) base.Get(key);
			return wrapper.Attributes;
		}

	}
}

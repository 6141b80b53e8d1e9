/*
 * A Hashtable whose two-argument Add overwrites an existing key instead of failing, and whose Get
 * can throw PropertyNotFoundException for a missing key.
 */
using System;
using System.Collections;

using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Collections
{
	/// <summary>
	/// This class provides a hashtable which holds object properties.
	/// </summary>
	public class Properties : Hashtable 
	{
		public Properties()
		{
		}
		public Properties(int capacity) : base(capacity)
		{ }
		public Properties(int capacity , float loadFactor) : base(capacity,loadFactor)
		{ }
		public override void Add(object key, object val)
		{
			Add(key, val, true);
		}
		public virtual void Add(object key, object val, bool replace)
		{
            if (replace && this.Contains(key))
            {
                this[key] = val;
            }
            else
            {
                // Reached when replace is false or the key is new; Hashtable.Add then throws on a
                // duplicate key.
                base.Add(key, val);
            }
		}
		public virtual object Get(object key)
		{
			return this[key];
		}
		public virtual object Get(object key, bool throwException)
		{
            object val = Get(key);

            // The indexer returns null both for a missing key and for a stored null, so Contains
            // tells the two apart.
            if (throwException && val == null && !Contains(key))
            {
                throw (new PropertyNotFoundException(key));
            }

            return val;
		}
	}
}

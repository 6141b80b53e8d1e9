/*
 * Keeps group entries in a hashtable keyed by a scaled group ID, so callers pass raw IDs while
 * every lookup, add and remove applies the same multiplication. Add, Remove and Clear take a
 * private lock, while Get and enumeration read the table directly. Enumeration walks the table's
 * values through a thin wrapper enumerator.
 */
using System;
using System.Collections;
using BELMEDOR.Collections;

namespace BELMEDOR.Grouping
{
    public class GroupTable
    {
        /// <summary>
        /// Every key is the group ID times this factor, so group 3 is stored under 14997; callers
        /// always go through these methods rather than using raw keys.
        /// </summary>
        private const int KEY_FACTOR = 4999;
      
        Hashtable _groupTable;

        public GroupTable() : this(111, 0.75f)
        {
        }

        object _syncObj = new object();

        public GroupTable(int capacity, float loadFactor)
        {
            // Properties is assigned to a Hashtable field, so it is a Hashtable subclass; the
            // default constructor sizes it for 111 entries at a 0.75 load factor.
            _groupTable = new Properties(capacity, loadFactor);
        }
        public GroupEntry Get(int groupID)
        {
            int key = groupID * KEY_FACTOR;
            // A missing key yields null from the Hashtable indexer, so Get returns null for
            // unknown IDs.
            return (GroupEntry)_groupTable[key];
        }

        public void Add(int groupID, GroupEntry entry)
        {
            lock (_syncObj)
            {
                int key = groupID * KEY_FACTOR;
                // An entry already stored for the ID is kept, so a second Add with the same ID is
                // silently ignored rather than throwing or replacing it.
                if (!_groupTable.Contains(key))
                {
                    _groupTable.Add(key, entry);
                }
            }
        }

        public void Remove(int groupID)
        {
            lock (_syncObj)
            {
                int key = groupID * KEY_FACTOR;
                _groupTable.Remove(key);
            }
        }

        public void Clear()
        {
            lock (_syncObj)
            {
                _groupTable.Clear();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new GroupEntryEnumerator(_groupTable.Values);
        }

        //----------------------------------------
        // Class GroupEntryEnumerator
        //----------------------------------------
        public class GroupEntryEnumerator : IEnumerator, IDisposable
        {
            IEnumerator mEnum;

            public GroupEntryEnumerator(ICollection list)
            {
                mEnum = list.GetEnumerator();
            }

            public void Reset()
            {
                mEnum.Reset();
            }

            public object Current
            {
                get
                {
                    return mEnum.Current;
                }
            }

            public bool MoveNext()
            {
                return mEnum.MoveNext();
            }

            public void Dispose()
            {
            }

        }   // End Class GroupEntryEnumerator
    }
}

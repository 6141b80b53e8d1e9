/*
 * Serialises group entries into a series of complete GroupTree XML documents of limited size,
 * handed out one at a time through the IEnumerator members. Each MoveNext clears a shared
 * StringBuilder, opens GroupTree and writes groups from the current position until the size limit,
 * an entry count or the end is reached. It then closes the document, and Current returns the
 * buffer text. The list writer emits flat g elements in list order, while the tree writer walks a
 * subtree depth-first and can nest child g elements inside their parents. _nextEntry marks where
 * the next document resumes, and null means nothing is left.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections;
using System.Runtime.Remoting;

namespace BELMEDOR.Grouping
{
    public abstract class GroupXmlWriter : MarshalByRefObject, IEnumerator, IDisposable
    {
        /// <summary>
        /// This headroom sits above the limit because the size check runs before an entry is
        /// written, so the last entry in a chunk may push the buffer past the limit.
        /// </summary>
        private const int MIN_BUFFER_SIZE = 2048;
        private const int GROUP_DATA_SIZE = 1024;
        protected int _numGroups;
        protected bool _includeState;
        private StringBuilder _xmlBuff;
        private int _xmlSizeLimit;
        private int _totalProcessed;
        private XmlTextWriter _xmlw;
        protected GroupEntry _nextEntry;
        protected int _dataStateFilter;

        public abstract void Reset();

        protected void SetMaxBuffSize(StringBuilder buff, int maxBuffSize)
        {
            // For example, maxBuffSize 65536 with 10 groups and no buffer gives a limit of
            // min(10240, 63488) = 10240 and a capacity of 12288; with 1 group, the 1024 estimate
            // is raised to the 2048 floor. A caller's buffer is used as given, without the group
            // estimate.
            _xmlSizeLimit = maxBuffSize - MIN_BUFFER_SIZE;
            if (buff == null)
            {
                int maxSize = _numGroups * GROUP_DATA_SIZE;
                _xmlSizeLimit = (maxSize < _xmlSizeLimit ? maxSize : _xmlSizeLimit);
                if (_xmlSizeLimit < MIN_BUFFER_SIZE)
                {
                    _xmlSizeLimit = MIN_BUFFER_SIZE;
                }
                _xmlBuff = new StringBuilder(_xmlSizeLimit + MIN_BUFFER_SIZE);
            }
            else
            {
                _xmlBuff = buff;
                if (_xmlSizeLimit < MIN_BUFFER_SIZE)
                {
                    _xmlSizeLimit = MIN_BUFFER_SIZE;
                }
            }
        }
        public int GetElementCount()
        {
            return _numGroups;
        }
        public int ProcessedCount()
        {
            return _totalProcessed;
        }
        public object Current
        {
            get
            {
                // This is valid after MoveNext returns true; the next MoveNext clears the same
                // builder, so callers must take the string before moving on.
                return _xmlBuff.ToString();
            }
        }

        public virtual bool MoveNext()
        {
            // The base only reports whether entries remain; the subclasses override it to fill the
            // buffer.
            if (_nextEntry == null)
            {
                return false;
            }
            return true;
        }

        public virtual void SetDataStateFilter(int filter)
        {
            _dataStateFilter = filter;
        }
        
        protected virtual void InitXml()
        {
            // Setting Length to 0 empties the builder but keeps its storage for the next document.
            _xmlBuff.Length = 0;
            StringWriter stringWriter = new StringWriter(_xmlBuff);
            _xmlw = new XmlTextWriter(stringWriter);
            _xmlw.WriteStartDocument();
            _xmlw.WriteStartElement("GroupTree");
        }

        protected virtual void CloseXml()
        {
            // WriteEndDocument also closes any g elements still open when a chunk stopped
            // mid-tree, so every document is well-formed.
            _xmlw.WriteEndDocument();
            _xmlw.Close();
            _xmlw = null;
        }

        protected virtual int ProcessGroupElement(GroupEntry entry, bool processChildren, 
            bool genTree, int numToGet, 
            ref int numGotten)
        {
            // Recording the entry first means that when the buffer is full (-1) or the count is
            // reached (-2), the caller resumes at exactly this entry. Non-zero codes pass up
            // through the recursion unchanged.
            _nextEntry = entry;
            if (_xmlBuff.Length >= _xmlSizeLimit)
            {
                return -1;
            }
            int rc = 0;
            bool included = false;
            // A filter of 0 takes every entry; otherwise an entry is written only if its DataState
            // shares a bit with the filter, and its children are still visited either way.
            if (_dataStateFilter == 0 || (((int)entry.DataState) & _dataStateFilter) > 0)
            {
                numGotten++;
                _totalProcessed++;
                // The count is incremented before this test, so numToGet 1 stops at the first
                // matching entry without writing it; the filter setters use this to skip ahead to
                // the first match.
                if (numToGet > 0 && numGotten >= numToGet)
                {
                    return -2;
                }
                _xmlw.WriteStartElement("g");
                included = true;
                WriteGroupElement(entry);
                // In flat mode the element closes at once, so children become siblings; in tree
                // mode it stays open and is closed after its children.
                if (genTree == false)
                {
                    _xmlw.WriteEndElement();
                    included = false;
                }
            }
            if (processChildren)
            {
                foreach (GroupEntry childEntry in entry.Children)
                {
                    _nextEntry = childEntry;
                    rc = ProcessGroupElement(childEntry, processChildren, genTree, numToGet, ref numGotten);
                    if (rc != 0)
                    {
                        return rc;
                    }
                }
            }
            if (included)
            {
                _xmlw.WriteEndElement();
            }
            return 0;
        }

        protected virtual void WriteGroupElement(GroupEntry entry)
        {
            _xmlw.WriteElementString("i", entry.GroupID.ToString());
            _xmlw.WriteElementString("o", entry.OrigGroupID.ToString());
            _xmlw.WriteElementString("n", entry.Name);
            _xmlw.WriteElementString("p", (entry.Parent != null ? entry.Parent.GroupID.ToString() : ""));
            // The type is written in hexadecimal, matching how the loader parses t.
            _xmlw.WriteElementString("t", entry.GroupType.ToString("x"));
            _xmlw.WriteElementString("s", entry.SubType.ToString());
            _xmlw.WriteElementString("h", entry.Depth.ToString());
            _xmlw.WriteElementString("l", entry.Selected.ToString());
            _xmlw.WriteElementString("e", entry.EnabledFeatures.ToString());
            _xmlw.WriteElementString("d", entry.Description);
            _xmlw.WriteElementString("q", entry.Query);
            if (_includeState)
            {
                _xmlw.WriteElementString("ds", ((int)entry.DataState).ToString());
                _xmlw.WriteElementString("gs", entry.GroupState.ToString());
                _xmlw.WriteElementString("da", entry.GetDefaultPropertyAttributes().Value.ToString());
            }
            if (entry.IsGroupType(GroupTypeEnum.MACHINE))
            {
                WriteMachineElement(entry.Machine);
            }
            if (entry.Properties != null)
            {
                WritePropertiesElement(entry.Properties, true);
            }
        }

        protected virtual void WritePropertiesElement(Collections.AttribProperties props, bool isGroup)
        {
            object atb, obj;
            foreach (object key in props.Keys)
            {
                atb = props.GetAttributes(key);
                obj = props.Get(key);
                if (obj == null)
                {
                    // Null property values are written as empty text, so every y element has a v.
                    obj = string.Empty;
                }
                _xmlw.WriteStartElement("y"); 
                _xmlw.WriteElementString("k", (string)key);
                _xmlw.WriteElementString("a", atb.ToString());
                _xmlw.WriteElementString("v", obj.ToString());
                _xmlw.WriteEndElement();
            }
        }

        protected virtual void WriteMachineElement(Machine machine)
        {
            _xmlw.WriteStartElement("m");
            _xmlw.WriteElementString("i", machine.MachineID.ToString());
            _xmlw.WriteElementString("n", machine.Name);
            _xmlw.WriteElementString("d", machine.Domain);
            _xmlw.WriteElementString("a", machine.AssociatedFeatures.ToString());
            _xmlw.WriteElementString("e", machine.EnabledFeatures.ToString());
            _xmlw.WriteElementString("o", machine.OrigEnabledFeatures.ToString());
            _xmlw.WriteElementString("f", machine.Flags.ToString());
            if (_includeState)
            {
                _xmlw.WriteElementString("ms", machine.State.ToString());
                // Group IDs go in a g element inside m, which the loader reads as g/i under m;
                // because they sit under m, they are not taken for nested groups.
                _xmlw.WriteStartElement("g");
                foreach (GroupEntry entry in machine.GetGroups())
                {
                    _xmlw.WriteElementString("i", entry.GroupID.ToString());
                }
                _xmlw.WriteEndElement();
            }
            _xmlw.WriteEndElement();
        }
        protected virtual void WriteMachineGroupReferences(Machine machine)
        {
            return;
        }
        public IEnumerator GetEnumerator()
        {
            // This lets the writer be used directly in foreach, and the enumerator forwards each
            // call to the writer.
            return new XmlDocEnumerator(this);
        }

        #region Dispose Methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
               // Closes a writer left open when enumeration stopped mid-document, and ignores any
               // error from the close.
               if (_xmlw != null)
               {
                    try
                    {
                        _xmlw.Close();
                    }
                    catch (System.Exception)
                    {
                    }
                    _xmlw = null;
                }
            }
        }
        #endregion
        
        //----------------------------------------
        // Class XmlDocEnumerator
        //----------------------------------------
        public class XmlDocEnumerator : MarshalByRefObject, IEnumerator
        {
            GroupXmlWriter _xmlWriter;

            public XmlDocEnumerator(GroupXmlWriter xmlWriter)
            {
                _xmlWriter = xmlWriter;
            }

            public void Reset()
            {
                _xmlWriter.Reset();
            }

            public object Current
            {
                get
                {
                    return _xmlWriter.Current;
                }
            }

            public bool MoveNext()
            {
                return _xmlWriter.MoveNext();
            }
        }
    }
    //--------------------------------------------
    // Class GroupListXmlWriter
    //--------------------------------------------
    // Writes out one element for each group
    // in the list without structure.
    //--------------------------------------------
    public class GroupListXmlWriter : GroupXmlWriter
    {
        GroupEntries _groupList;
        int _groupIdx;

        public GroupListXmlWriter(GroupEntries groupList, int maxBuffSize, bool includeState)
        {
            _groupList = groupList;
            _groupIdx = 0;
            // The list length serves both for buffer sizing and as the end bound of the index.
            _numGroups = groupList.Count;
            _nextEntry = groupList.Get(_groupIdx);
            _includeState = includeState;
            SetMaxBuffSize(null, maxBuffSize);
        }

        public override void SetDataStateFilter(int filter)
        {
            base.SetDataStateFilter(filter);
            // If the current entry fails the filter, the writer advances to the first entry that
            // passes without writing anything, so a later MoveNext starts there.
            if (_nextEntry != null && (((int)_nextEntry.DataState) & filter) == 0)
            {
                MoveNextList(1);
            }
        }

        public override bool MoveNext()
        {
            return MoveNext(0);
        }

        public bool MoveNext(int cnt)
        {
            if (_nextEntry == null)
            {
                return false;
            }
            // Each call builds one document from the current position; the result is true whenever
            // an entry remained, and the end shows on the following call as a null _nextEntry.
            InitXml();
            bool rc = MoveNextList(0);
            CloseXml();
            return rc;
        }

        private bool MoveNextList(int numToGet)
        {
            int numGotten = 0;
            while (_nextEntry != null)
            {
                int rc = ProcessGroupElement(_nextEntry, false, false, numToGet, ref numGotten);
                if (rc != 0)
                {
                    // On a full buffer or a reached count the index is not advanced, so the entry
                    // where it stopped is written first in the next document.
                    break;
                }

                _groupIdx++;
                if (_groupIdx < _numGroups)
                {
                    _nextEntry = _groupList.Get(_groupIdx);
                }
                else
                {
                    _nextEntry = null;
                }
            }
            return true;
        }
        public override void Reset()
        {
            // Rewinds to the first list entry and keeps the data state filter.
            _groupIdx = 0;
            _nextEntry = _groupList.Get(0);
        }
    }   // End Class GroupListXmlWriter
    //--------------------------------------------
    // Class GroupTreeXmlWriter
    //--------------------------------------------
    // Does a depth-first search of the group entries
    // and returns XML of the tree as it traverses the tree.
    //--------------------------------------------
    public class GroupTreeXmlWriter : GroupXmlWriter, IEnumerator, IDisposable
    {
        GroupEntry _rootEntry;
        bool _generateTree;
        bool _includeChildGroups;

        public GroupTreeXmlWriter(GroupEntry rootEntry, StringBuilder buff,
            bool includeChildGroups, bool generateTree,
            bool includeState, bool includeRoot)
        {
            // The buffer's MaxCapacity serves as the size bound, and the builder itself receives
            // the output.
            Init(rootEntry, buff.MaxCapacity, buff, includeChildGroups, generateTree, includeState, includeRoot);
        }
      
        public GroupTreeXmlWriter(GroupEntry rootEntry, int maxBuffSize,
            bool includeChildGroups, bool generateTree,
            bool includeState, bool includeRoot)
        {
            Init(rootEntry, maxBuffSize, null, includeChildGroups, generateTree, includeState, includeRoot);
        }

        private void Init(GroupEntry rootEntry, int maxBuffSize, StringBuilder buff,
            bool includeChildGroups, bool generateTree, bool includeState,
            bool includeRoot)
        {
            // The count covers the root and all descendants; for example, a root with two children
            // that each have one child gives 1 + 2 + 2 = 5.
            _numGroups = (includeChildGroups ? GetCount(rootEntry) : 1);
            _rootEntry = rootEntry;
            if (includeRoot)
            {
                _nextEntry = rootEntry;
            }
            else
            {
                // Without the root, output starts at its first child, and a childless root leaves
                // nothing to write.
                _nextEntry = (rootEntry.Children.Count > 0 ? rootEntry.Children.Get(0) : null);
            }
            _includeChildGroups = includeChildGroups;
            _includeState = includeState;
            // Nesting needs children, so it is turned off when only the single entry is written.
            _generateTree = (includeChildGroups ? generateTree : false);
            SetMaxBuffSize(buff, maxBuffSize);
        }
        public override void SetDataStateFilter(int filter)
        {
            base.SetDataStateFilter(filter);
            // Once a filter is set the output is flat, so each written g element stands alone even
            // when its parent was excluded.
            _generateTree = false;
            if (_nextEntry != null && (((int)_nextEntry.DataState) & filter) == 0)
            {
                MoveNextTree(1);
            }
        }

        public override bool MoveNext()
        {
            return MoveNext(0);
        }

        public bool MoveNext(int cnt)
        {
            if (_nextEntry == null)
            {
                return false;
            }
            InitXml();
            bool rc = MoveNextTree(cnt);
            CloseXml();
            return rc;
        }

        private bool MoveNextTree(int numToGet)
        {
            int numGotten = 0;
            GroupEntry tryEntry = null;
            int childIdx = 0;
            int childSize = 0;
            // The walk starts from the sibling index of _nextEntry within its parent. For example,
            // with root R and children A and B and the root excluded, it starts at A (index 0 of
            // 2) and writes A's subtree, then index 1 writes B's subtree. Index 2 runs past the
            // end, and climbing to R stops the walk with _nextEntry null.
            if (_nextEntry != null && _nextEntry.Parent != null)
            {
                childIdx = _nextEntry.Parent.Children.IndexOf(_nextEntry);
                childSize = _nextEntry.Parent.Children.Count;
            }
            int rc = 0;
            while (childIdx >= 0)
            {
                tryEntry = _nextEntry;
                rc = ProcessGroupElement(tryEntry, true, _generateTree, numToGet, ref numGotten);
                if (rc != 0)
                {
                    // After a stop, _nextEntry may be deep inside the subtree just processed; the
                    // next call recomputes the sibling index from it and carries on from there.
                    break;
                }
                // When the start entry is the root itself, its whole subtree was just written in
                // one pass, so nothing follows.
                if (tryEntry == _rootEntry)
                {
                    _nextEntry = null;
                    break;
                }
                childIdx++;
                // Past the last sibling, the walk climbs one level and continues at the parent's
                // next sibling, and reaching the root ends it.
                while (childIdx >= childSize)
                {
                    tryEntry = tryEntry.Parent;
                    if (tryEntry == _rootEntry)
                    {
                        _nextEntry = null;
                        break;
                    }
                    childIdx = tryEntry.Parent.Children.IndexOf(tryEntry) + 1;
                    childSize = tryEntry.Parent.Children.Count;
                }
                if (tryEntry == _rootEntry)
                {
                    break;
                }
                _nextEntry = tryEntry.Parent.Children.Get(childIdx);
            }
            return true;
        }

        private int GetCount(GroupEntry entry)
        {
            if (entry == null)
            {
                return 0;
            }
            // Counts the entry itself plus every descendant, by adding each level's child count
            // recursively.
            return _GetCount(entry.Children) + 1;
        }

        private int _GetCount(GroupEntries entries)
        {
            if (entries == null)
            {
                return 0;
            }
            int count = entries.Count;
            foreach (GroupEntry entry in entries)
            {
                count += _GetCount(entry.Children);
            }
            return count;
        }

        public override void Reset()
        {
        }
    }   // End Class GroupTreeXmlWriter
}

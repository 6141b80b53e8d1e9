/*
 * Models one node of a group tree and tracks whether it needs to be persisted. A static counter
 * gives each new entry a distinct negative id. Most setters move DataState from EXISTING to
 * MODIFIED, so a save can pick out the changed nodes. The Parent setter and Add keep the parent's
 * child list and the child's Parent link in step and recompute Depth. Type, state, selection and
 * feature values are bit masks handled by flag helpers. Properties live in a lazily created
 * AttribProperties store. Lock with a key blocks each guarded mutation until UnLock gets an equal
 * key.
 */
using System;
using System.Collections;
using System.Text;
using BELMEDOR.Collections;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Grouping
{
    /// <summary>
    /// Represents a node within a group tree.
    /// </summary>
    public class GroupEntry : IDisposable
    {
        public GroupEntry(GroupTypeEnum type, string name)
            : this((int)type, name)
        {
        }

        public GroupEntry(int type, string name)
        {
            // The static counter starts at -1 and only decrements, so the first entry gets -1, the
            // next -2, and so on. Ids at or below zero mark entries without a real id, and the
            // GroupID setter relies on that.
            mGroupID = mNextGroupID--; // generate a new unique entry id for database lookups/joins
            // OrigGroupID starts equal to the temporary id. The GroupID setter overwrites it only
            // when the id of an EXISTING entry changes.
            mOrigID = mGroupID; // if loaded from db, this matches DB ID if not changed
            mGroupType = type;
            mName = name;
            mDataState = DataStateEnum.NEW; // all new entries default to this state
            mGroupState = 0;
            mSelected = 0;
            mEnabledFeatures = 0;

            mDefaultPropAttrib = new Attributes(0);
        }

        public int OrigGroupID
        {
            get
            {
                return mOrigID;
            }
            set
            {
                mOrigID = value;
            }
        }

        public int GroupID
        {
            get
            {
                return mGroupID;
            }
            set
            {
                // The checks run in this order: lock, then an already assigned id, then a real
                // change. An id may be set only while the current one is zero or negative. For
                // example, an entry at -3 can be set to 42, but any later assignment throws
                // GROUP_ID_ALREADY_ASSIGNED.
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                // once changed to a negative value, we can change again only because is not valid group id.
                if (mGroupID > 0)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ID_ALREADY_ASSIGNED);
                }

                if (value != mGroupID)
                {
                    // For an EXISTING entry the old id is kept in OrigGroupID and the entry
                    // becomes MODIFIED. A NEW entry keeps its OrigGroupID unchanged.
                    if (mDataState == DataStateEnum.EXISTING)
                    {
                        mOrigID = mGroupID;
                    }
                    mGroupID = value;
                    if (mDataState == DataStateEnum.EXISTING)
                    {
                        mDataState = DataStateEnum.MODIFIED;
                    }
                }
            }
        }

        public int GroupType
        {
            get
            {
                return mGroupType;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                // Assigning the current value is a no-op, so DataState changes only on a real
                // difference. SubType, Selected and EnabledFeatures follow the same rule.
                if (value != mGroupType)
                {
                    mGroupType = value;
                    if (mDataState == DataStateEnum.EXISTING)
                    {
                        mDataState = DataStateEnum.MODIFIED;
                    }
                }
            }
        }

        public int SubType
        {
            get
            {
                return mSubType;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                if (value != mSubType)
                {
                    mSubType = value;
                    if (mDataState == DataStateEnum.EXISTING)
                    {
                        mDataState = DataStateEnum.MODIFIED;
                    }
                }
            }
        }

        public int GroupState
        {
            get
            {
                return mGroupState;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                // Unlike SetGroupState, assigning through this property marks an EXISTING entry
                // MODIFIED.
                if (value != mGroupState)
                {
                    mGroupState = value;
                    if (mDataState == DataStateEnum.EXISTING)
                    {
                        mDataState = DataStateEnum.MODIFIED;
                    }
                }
            }
        }

        public uint Selected
        {
            get
            {
                return mSelected;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                if (value != mSelected)
                {
                    mSelected = value;
                    if (mDataState == DataStateEnum.EXISTING)
                    {
                        mDataState = DataStateEnum.MODIFIED;
                    }
                }
            }
        }

        public uint EnabledFeatures
        {
            get
            {
                return mEnabledFeatures;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                if (value != mEnabledFeatures)
                {
                    mEnabledFeatures = value;
                    if (mDataState == DataStateEnum.EXISTING)
                    {
                        mDataState = DataStateEnum.MODIFIED;
                    }
                }
            }
        }

        public DataStateEnum DataState
        {
            get
            {
                return mDataState;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                // The value is written as given, with no transition rules. SetDataState is the
                // route that works while the entry is locked.
                mDataState = value;
            }
        }

        /// <summary>
        /// Depth is 0 without a parent and the parent's Depth + 1 otherwise. Only the Parent setter
        /// writes it.
        /// </summary>
        public int Depth
        {
            get
            {
                return mDepth;
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                // Any assignment, even of the same name, moves an EXISTING entry to MODIFIED.
                // Description and Query behave the same way.
                mName = value;
                if (mDataState == DataStateEnum.EXISTING)
                {
                    mDataState = DataStateEnum.MODIFIED;
                }
            }
        }

        public Machine Machine
        {
            get
            {
                return mMachine;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                // References are compared rather than Equals, so only a different Machine object
                // counts as a change.
                if ((object)value != (object)mMachine)
                {
                    mMachine = value;
                    if (mDataState == DataStateEnum.EXISTING)
                    {
                        mDataState = DataStateEnum.MODIFIED;
                    }
                }
            }
        }

        public string Description
        {
            get
            {
                return mDesc;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                mDesc = value;
                if (mDataState == DataStateEnum.EXISTING)
                {
                    mDataState = DataStateEnum.MODIFIED;
                }
            }
        }

        public string Query
        {
            get
            {
                return mQuery;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                mQuery = value;
                if (mDataState == DataStateEnum.EXISTING)
                {
                    mDataState = DataStateEnum.MODIFIED;
                }
            }
        }

        public GroupEntries Children
        {
            get
            {
                // Every childless entry gets the same static empty GroupEntries, so the returned
                // collection must not be modified: an addition would appear under every childless
                // entry. Use Add, which creates a real list.
                if (mChildren == null)
                {
                    return mEmptyChildren;
                }
                else
                {
                    return mChildren;
                }
            }
            set
            {
                // Replaces the list directly, without updating the children's Parent links, Depth
                // or DataState the way Add and the Parent setter do.
                mChildren = value;
            }
        }

        public GroupEntry Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                if ((object)mParent == (object)value)
                {
                    // nothing to do
                    return;
                }

                // The name test uses GroupEntries.Find, which ignores case. Moving "Servers" under
                // a parent that already holds "servers" is silently skipped, and the entry keeps
                // its old parent. An entry already in the new parent's list skips this test.
                if ((value != null) && !value.Contains(this) && value.Contains(mName))
                {
                    // the new parent already has a child with this name
                    return;
                }

                // The entry leaves its old parent first so it never sits in two child lists.
                if (mParent != null)
                {
                    // remove old parent
                    mParent.Remove(this);
                }
                mParent = value;
                if (mParent != null)
                {
                    // Add sees that this entry's Parent already equals the new parent, so it does
                    // not set Parent again and the two calls do not recurse. Only this entry's
                    // Depth is recomputed; its descendants keep their stored depths.
                    mParent.Add(this);
                    mDepth = mParent.Depth + 1;
                }
                else
                {
                    mDepth = 0;
                }

                // Only the moved entry is marked, not the old or the new parent.
                if (mDataState == DataStateEnum.EXISTING)
                {
                    mDataState = DataStateEnum.MODIFIED;
                }
            }
        }

        public bool Add(GroupEntry child)
        {
            if (mIsLocked)
            {
                throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
            }

            int index = -1;
            // The duplicate test uses GroupEntries.IndexOf(string), which compares names with
            // case-sensitive Equals. Unlike the Parent setter, it treats "A" and "a" as different
            // names.
            if (mChildren == null)
                mChildren = new GroupEntries();
            else
                index = mChildren.IndexOf(child.Name);

            // If it iss already contained then do nothing
            if (index > -1)
                return false;

            // Trace for parent.Add(child): child is appended, then child.Parent = parent runs the
            // setter. The setter finds child already listed, skips the name test, leaves the old
            // parent and calls parent.Add again. That second call finds the name and returns
            // false, so child is listed once.
            mChildren.Add(child);

            // keep the relation bi-directional
            if ((object)child.Parent != (object)this)
                child.Parent = this;

            return true;
        }

        public AttribProperties Properties
        {
            get
            {
                return mProperties;
            }
            set
            {
                if (mIsLocked)
                {
                    throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
                }

                mProperties = value;
                if (mDataState == DataStateEnum.EXISTING)
                {
                    mDataState = DataStateEnum.MODIFIED;
                }
            }
        }

        public Attributes GetDefaultPropertyAttributes()
        {
            return mDefaultPropAttrib;
        }

        public void SetDefaultPropertyAttributes(int attrib)
        {
            if (mIsLocked)
            {
                throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
            }

            mDefaultPropAttrib.Value = attrib;
        }

        public void SetDefaultPropertyAttributes(Attributes attrib)
        {
            SetDefaultPropertyAttributes(attrib.Value);
        }

        /// <summary>
        /// Lock does not check for an existing lock, so locking again replaces the key. While
        /// locked, every member that checks mIsLocked throws GROUP_ENTRY_LOCKED.
        /// </summary>
        public void Lock(object key)
        {
            mIsLocked = true;
            mLockKey = key;
        }

        public void UnLock(object key)
        {
            // Throws INVALID_KEY for a wrong key and also when the entry is not locked. The key is
            // compared with Equals, so an equal but distinct object also unlocks the entry.
            if (mIsLocked && mLockKey.Equals(key))
            {
                mIsLocked = false;
                mLockKey = null;
            }
            else
            {
                throw new GroupException(ErrorCodeEnum.INVALID_KEY);
            }
        }

        public bool IsLocked()
        {
            return (mIsLocked);
        }

        public System.Collections.ICollection GetPropertyKeys()
        {
            if (mProperties == null)
                return (new object[0]);
            else
                return (mProperties.Keys);
        }

        public bool IsGroupState(GroupStateEnum state)
        {
            // Returns true when any bit of state is set, so a multi-bit value matches if it
            // overlaps at all. IsGroupType tests the same way.
            return ((mGroupState & (int)state) > 0);
        }

        public void SetGroupState(GroupStateEnum state, bool enable)
        {
            if (mIsLocked)
            {
                throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
            }

            // Unlike the GroupState property, this helper leaves DataState unchanged.
            if (enable)
            {
                mGroupState |= (int)state;
            }
            else
            {
                mGroupState = mGroupState & ~(int)state;
            }
        }

        public bool IsGroupSource(GroupSourceEnum source)
        {
            // Each source bit is tested against its own origin flag. A source of DATABASE | LIVE
            // returns true if the entry carries either ORIGIN_DATABASE or ORIGIN_LIVE.
            if ((((int)source & (int)GroupSourceEnum.DATABASE) > 0) && IsGroupState(GroupStateEnum.ORIGIN_DATABASE))
            {
                return true;
            }
            if ((((int)source & (int)GroupSourceEnum.LIVE) > 0) && IsGroupState(GroupStateEnum.ORIGIN_LIVE))
            {
                return true;
            }
            return false;
        }

        public bool IsGroupType(GroupTypeEnum type)
        {
            return ((mGroupType & (int)type) > 0);
        }

        public void SetGroupType(GroupTypeEnum flag, bool enable)
        {
            if (mIsLocked)
            {
                throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
            }

            if (enable)
            {
                mGroupType |= (int)flag;
            }
            else
            {
                mGroupType &= ~(int)flag;
            }
            // Marks an EXISTING entry MODIFIED even when the bit was already in the requested
            // state. SetSelected and the setting IsEnabled overload do the same.
            if (mDataState == DataStateEnum.EXISTING)
            {
                mDataState = DataStateEnum.MODIFIED;
            }
        }

        public bool IsSelected(int featureNum)
        {
            // Feature numbers start at 1: feature 1 maps to mask 1 and feature 3 to mask 4. C#
            // masks a uint shift count to five bits, so feature 33 maps back to the bit of feature
            // 1.
            ulong bitMask = (uint)1 << (featureNum - 1);
            return ((mSelected & bitMask) > 0);
        }

        public void SetSelected(int featureNum, bool enable)
        {
            if (mIsLocked)
            {
                throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
            }

            uint bitMask = (uint)1 << (featureNum - 1);
            if (enable)
            {
                mSelected |= bitMask;
            }
            else
            {
                mSelected &= ~bitMask;
            }
            if (mDataState == DataStateEnum.EXISTING)
            {
                mDataState = DataStateEnum.MODIFIED;
            }
        }

        public bool IsEnabled(int featureNum)
        {
            uint bitMask = (uint)1 << (featureNum - 1);
            return ((mEnabledFeatures & bitMask) > 0);
        }

        /// <summary>
        /// This two-argument overload sets or clears the bit that the one-argument IsEnabled reads.
        /// </summary>
        public void IsEnabled(int featureNum, bool enable)
        {
            if (mIsLocked)
            {
                throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
            }

            uint bitMask = (uint)1 << (featureNum - 1);
            if (enable)
            {
                mEnabledFeatures |= bitMask;
            }
            else
            {
                mEnabledFeatures &= ~bitMask;
            }
            if (mDataState == DataStateEnum.EXISTING)
            {
                mDataState = DataStateEnum.MODIFIED;
            }
        }

        public void SetDataState(DataStateEnum state, object key)
        {
            // Works only when the entry is locked and key Equals the lock key. On an unlocked
            // entry it throws INVALID_KEY.
            if (mIsLocked && mLockKey.Equals(key))
            {
                mDataState = state;
            }
            else
            {
                throw new GroupException(ErrorCodeEnum.INVALID_KEY);
            }
        }

        public string GetPath()
        {
            return (GetPath("/"));
        }

        public string GetPath(string separator)
        {
            ArrayList list = new ArrayList(mDepth + 1);
            GroupEntry parent = Parent;
            // Ancestors are collected from the nearest upward. The walk stops before any
            // ROOT_PARENT entry, which never appears in the path. Example: ROOT_PARENT > A > B > C
            // collects [B, A], which is reversed into "A/B/C".
            while ((parent != null) && (!parent.IsGroupType(GroupTypeEnum.ROOT_PARENT)))
            {
                list.Add(parent.Name);
                parent = parent.Parent;
            }
            StringBuilder path = new StringBuilder(mDepth * 20);
            int count = list.Count;
            for (int idx = count - 1; idx >= 0; idx--)
            {
                path.Append(list[idx]).Append(separator);
            }
            path.Append(mName);
            return (path.ToString());
        }

        public bool Contains(string name)
        {
            if (mChildren == null)
            {
                return false;
            }
            else
            {
                // The name lookup ignores case.
                return (mChildren.Find(name) != null);
            }
        }

        public bool Contains(GroupEntry child)
        {
            if (mChildren == null)
            {
                return false;
            }
            else
            {
                // ArrayList.Contains uses GroupEntry.Equals, so any child with the same GroupID
                // counts as contained.
                return (mChildren.Contains(child));
            }
        }

        public GroupEntry GetChild(string name)
        {
            if (mChildren == null)
            {
                return null;
            }
            else
            {
                return (mChildren.Find(name));
            }
        }

        public void Remove(GroupEntry child)
        {
            if (mIsLocked)
            {
                throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
            }

            if (mChildren != null)
            {
                // ArrayList.Remove also matches by GroupID through Equals and removes only the
                // first match. The removed child's Parent link stays as it was.
                mChildren.Remove(child);
            }
        }

        public long GetInteger(string key)
        {
            object val = null;
            // Throws PropertyNotFoundException when there is no store or the value is null. The
            // cast unboxes, so a value stored as another type, such as an int, throws
            // InvalidCastException. SetInteger always stores a long.
            if ((mProperties == null) || ((val = GetProperty(key)) == null))
            {
                throw (new PropertyNotFoundException(key));
            }
            return (long)val;
        }

        public void SetInteger(string key, long val)
        {
            SetProperty(key, val);
        }

        public void SetInteger(string key, long val, int attrib)
        {
            SetProperty(key, val, attrib);
        }

        public string GetString(string key)
        {
            if (mProperties == null)
            {
                return null;
            }
            else
            {
                // The as cast returns null for a value that is not a string.
                return mProperties.Get(key) as string;
            }
        }

        public void SetString(string key, string val)
        {
            SetProperty(key, val);
        }

        public void SetString(string key, string val, int attrib)
        {
            SetProperty(key, val, attrib);
        }

        public object GetProperty(string key)
        {
            if (mProperties == null)
            {
                return null;
            }
            else
            {
                return mProperties.Get(key);
            }
        }

        public void SetProperty(string key, object val)
        {
            // The value is stored with no attributes; if the entry's default attributes are
            // non-zero, those bits are then turned on for the key. The three-argument overload
            // skips the defaults.
            SetProperty(key, val, 0);
            if (mDefaultPropAttrib.Value > 0)
            {
                SetPropAttrib(key, mDefaultPropAttrib.Value, true);
            }
        }

        public void SetProperty(string key, object val, int attrib)
        {
            if (mIsLocked)
            {
                throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
            }
            // The store is created on the first write. Until then it stays null, and every getter
            // treats that as empty.
            if (mProperties == null)
            {
                mProperties = new AttribProperties();
            }
            mProperties.Add(key, val, attrib);

            if (mDataState == DataStateEnum.EXISTING)
            {
                mDataState = DataStateEnum.MODIFIED;
            }
        }

        public bool ContainsProperty(string key)
        {
            if (mProperties == null)
            {
                return false;
            }
            else
            {
                // A key counts as present when the indexer returns non-null.
                return (mProperties[key] != null);
            }
        }

        public Attributes GetPropertyAttributes(string key)
        {
            if (mProperties == null)
            {
                return null;
            }
            else
            {
                return (Attributes)mProperties.GetAttributes(key);
            }
        }

        public void SetPropertyAttributes(string key, int attrib, bool enable)
        {
            if (mIsLocked)
            {
                throw new GroupException(ErrorCodeEnum.GROUP_ENTRY_LOCKED);
            }
            // With no store at all this throws PROPERTY_NOT_FOUND; otherwise the key goes on to
            // SetPropAttrib.
            if (mProperties == null)
            {
                throw new GroupException(ErrorCodeEnum.PROPERTY_NOT_FOUND);
            }
            SetPropAttrib(key, attrib, enable);
        }

        private void SetPropAttrib(string key, int attrib, bool enable)
        {
            ((Attributes)mProperties.GetAttributes(key)).SetAttribute(attrib, enable);
            if (mDataState == DataStateEnum.EXISTING)
            {
                mDataState = DataStateEnum.MODIFIED;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;

            GroupEntry entry = obj as GroupEntry;
            if (entry == null)
            {
                // obj is not a GroupEntry
                return false;
            }

            // Equality rests only on GroupID, matching GetHashCode. Contains, IndexOf and Remove
            // on GroupEntries all depend on it.
            if (this.GroupID != entry.GroupID)
            {
                return (false);
            }

            return (true);
        }

        public override int GetHashCode()
        {
            // GroupID can still be reassigned while it is zero or negative, and that changes this
            // hash. An entry kept in a hashed collection should not have its id set while it is
            // there.
            return GroupID * 4999;
        }

        public GroupEntry Copy()
        {
            // Note: Copy only copies a snapshot of the local state of the object.
            //       Children or parents are not copied.
            GroupEntry cpy = new GroupEntry(this.GroupType, this.Name);
            cpy.SubType = this.SubType;
            cpy.GroupState = this.GroupState;
            cpy.Description = this.Description;
            cpy.Query = this.Query;
            cpy.Selected = this.Selected;
            cpy.EnabledFeatures = this.EnabledFeatures;
            cpy.Machine = this.Machine;
            cpy.SetDefaultPropertyAttributes(this.GetDefaultPropertyAttributes());
            if (mProperties != null)
            {
                foreach (string key in mProperties.Keys)
                {
                    cpy.SetProperty(key, this.GetProperty(key), this.GetPropertyAttributes(key).Value);
                }
            }
            return (cpy);
        }

        public GroupEntry Find(int groupID)
        {
            if (GroupID == groupID)
                return this;
            else
                return Find(groupID, this);
        }

        /// <summary>
        /// Checks all direct children before descending, then searches each child's subtree depth
        /// first. Returns null when nothing matches. The starting entry itself is not compared
        /// here.
        /// </summary>
        public static GroupEntry Find(int groupID, GroupEntry entry)
        {
            GroupEntry found;
            if (entry.Children.Count > 0)
            {
                // see if a child matches
                foreach (GroupEntry child in entry.Children)
                {
                    if (child.GroupID == groupID)
                        return child;
                }
                found = null;
                foreach (GroupEntry child in entry.Children)
                {
                    found = Find(groupID, child);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        public int GetChildCount(GroupEntry entry, bool recurseChildren)
        {
            // Returns 0 when entry is null or this entry has no child list. Without recursion it
            // counts this entry's children; with recursion it counts every descendant of entry.
            // Example: two children, one of which holds three, gives 2 + 3 = 5.
            if ((entry == null) || (mChildren == null))
            {
                return 0;
            }
            if (recurseChildren)
            {
                return GetChildCount(entry.Children);
            }
            else
            {
                return mChildren.Count;
            }
        }

        private int GetChildCount(GroupEntries entries)
        {
            int count = entries.Count;
            foreach (GroupEntry child in entries)
            {
                count += GetChildCount(child.Children);
            }
            return count;
        }

        public override string ToString()
        {
            // An entry without a parent reports ParentID 0. GroupType and GroupState are printed
            // in hex.
            string parentID = Parent == null ? "0" : Parent.GroupID.ToString();

            return "GroupID=" + GroupID + " ParentID=" + parentID + " Name=" + Name + " GroupType=" + GroupType.ToString("x") + " SubType=" + SubType.ToString() +
                " Selected=" + Selected.ToString() + " #Children=" + Children.Count.ToString() + " GroupState=" + GroupState.ToString("x") + " DataState=" + DataState.ToString();
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Children are disposed recursively before the list is dropped. The entry itself
                // stays in its parent's list.
                if (mChildren != null)
                {
                    foreach (GroupEntry entry in mChildren)
                    {
                        entry.Dispose();
                    }
                    mChildren = null;
                }
                mProperties = null;
                // Replaces the whole state mask with DISPOSED, clearing every loaded and origin
                // flag.
                mGroupState = (int)GroupStateEnum.DISPOSED;
            }
        }

        #region private members
        /// <summary>
        /// Shared by every GroupEntry; holds the next temporary id to hand out.
        /// </summary>
        private static int mNextGroupID = -1;
        private int mGroupID;
        private int mGroupType;
        private int mSubType;
        private string mName;
        private string mDesc;
        private string mQuery;
        private uint mSelected;
        private uint mEnabledFeatures;
        private GroupEntry mParent;
        private int mDepth = 0;
        private GroupEntries mChildren;
        private Machine mMachine;
        AttribProperties mProperties;
        int mOrigID; // original group id, could be different if tree changes
        private DataStateEnum mDataState;
        int mGroupState;

        bool mIsLocked = false;
        /// <summary>
        /// Set by Lock and compared with Equals by UnLock and SetDataState.
        /// </summary>
        object mLockKey = null;

        static private readonly GroupEntries mEmptyChildren = new GroupEntries(0);
        /// <summary>
        /// Attribute bits that SetProperty(key, val) applies to each property it sets, when
        /// non-zero.
        /// </summary>
        private Attributes mDefaultPropAttrib;
        #endregion
    }
}

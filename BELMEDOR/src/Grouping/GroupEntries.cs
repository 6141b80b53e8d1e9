using System;
using System.Collections;
using System.Data.SqlClient;

namespace BELMEDOR.Grouping
{
	/// <summary>
	/// A container for GroupEntry objects.
	/// </summary>
	public class GroupEntries : IEnumerable
	{
		/// <summary>
		/// Entry order is kept; Insert and Move rely on positions.
		/// </summary>
		private ArrayList mEntries;

		public GroupEntries() : this( 10 )
		{
		}

		public GroupEntries( int capacity )
		{
			mEntries = new ArrayList( capacity );
		}

		/// <summary>
		/// Returns the number of entries in this collection.
		/// </summary>
		public int Count
		{
			get
			{
				return( mEntries.Count );
			}
		}

		/// <summary>
		/// Adds a GroupEntry object to this collection.
		/// 
		/// </summary>
		public int Add( GroupEntry entry )
		{
			return( mEntries.Add( entry ) );
		}

		/// <summary>
		/// Function similar to Add() except it replaces the entry if it
		/// already exists.
		/// </summary>
		public void AddReplace( GroupEntry entry )
		{
			int locIdx = mEntries.IndexOf( entry );
			if ( locIdx == -1 )
			{
				Add( entry );
			}
			else
			{
				mEntries[locIdx] = entry;
			}
		}

		/// <summary>
		/// Returns the GroupEntry at the given index.
		/// </summary>
		public GroupEntry Get( int idx )
		{
			return (GroupEntry)mEntries[idx];
		}

		public bool Contains( GroupEntry entry )
		{
			return mEntries.Contains( entry );
		}

		/// <summary>
		/// Searchs for a GroupEntry in this collection with the given name.
		///	
		/// Returns the entry if found else null.
		/// </summary>
		public GroupEntry Find( string name )
		{
			foreach ( GroupEntry entry in mEntries )
			{
				if ( String.Compare( entry.Name, name, true ) == 0 )
				{
					return entry;
				}
			}
			return null;
		}

		public GroupEntry Find( int groupID )
		{
			foreach ( GroupEntry entry in mEntries )
			{
				if ( entry.GroupID == groupID )
				{
					return entry;
				}
			}
			return null;
		}

		public int IndexOf( GroupEntry entry )
		{
			return mEntries.IndexOf( entry );
		}

		/// <summary>
		/// Unlike Find(string), this match is case-sensitive; returns -1 when not found.
		/// </summary>
		public int IndexOf( string name )
		{
			int idx = -1;
			foreach ( GroupEntry entry in mEntries )
			{
                idx++;
				if ( entry.Name.Equals(name) )
				{
					return idx;
				}
			}
			return -1;
		}

		/// <summary>
		/// An index past the end appends rather than throwing; an index equal to Count also appends
		/// through Insert.
		/// </summary>
		public void Insert( int idx, GroupEntry entry )
		{
			if ( idx > mEntries.Count )
			{
				mEntries.Add( entry );
			}
			else
			{
				mEntries.Insert( idx, entry );
			}
		}

		/// <summary>
		/// The entry is removed first, so idx counts positions without it; for example, with
		/// [A,B,C], Move(A,2) gives [B,C,A].
		/// </summary>
		public void Move( GroupEntry entry, int idx )
		{
			mEntries.Remove( entry );
			if ( idx > mEntries.Count )
			{
				Add( entry );
			}
			else
			{
				Insert( idx, entry );
			}
		}

		public void Remove( GroupEntry entry )
		{
			mEntries.Remove( entry );
		}

		public GroupEntry RemoveAt( int idx )
		{
			GroupEntry removed = (GroupEntry)mEntries[idx];
			mEntries.RemoveAt( idx );
			return removed;
		}

		public void Replace( GroupEntry entry, int idx )
		{
			mEntries[idx] = entry;
		}

		public IEnumerator GetEnumerator()
		{
			return mEntries.GetEnumerator();
		}

	}
}

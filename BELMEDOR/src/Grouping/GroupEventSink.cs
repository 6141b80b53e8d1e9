/*
 * Relays group, data-store, machine, load and save notifications. Each handler re-raises its
 * matching event with the sink itself as sender and the original args unchanged. When no one has
 * subscribed, a handler does nothing. As a MarshalByRefObject, the sink is passed by reference
 * across application domain boundaries instead of being copied.
 */
using System;

namespace BELMEDOR.Grouping
{

	/// <summary>
	/// Summary description for GroupEventSink.
	/// </summary>
	public class GroupEventSink : MarshalByRefObject
	{
		public event GroupDataStoreChangeEvent eGroupDataStoreChange;
		public event MachineDataStoreChangeEvent eMachineDataStoreChange;
		public event GroupContainerChangeEvent eGroupContainerChange;
		public event LoadEvent eContainerLoad;
		public event SaveEvent eContainerSave;

		public GroupEventSink()
		{
		}

		public void GroupContainerChangeEventHandler(object sender, GroupEventArgs e)
		{
			if ( eGroupContainerChange != null )
			{
				eGroupContainerChange( this, e );
			}		
		}
		
		public void GroupDataStoreChangeEventHandler(object sender, System.EventArgs e)
		{
			if ( eGroupDataStoreChange != null )
			{
				eGroupDataStoreChange( this, e );
			}		
		}

		public void MachineDataStoreChangeEventHandler(object sender, System.EventArgs e)
		{
			if ( eMachineDataStoreChange != null )
			{
				eMachineDataStoreChange(this,e);
			}
		}


		public void GroupLoadEventHandler(object sender, GroupEventArgs e)
		{
			if ( eContainerLoad != null )
				eContainerLoad( this, e );
		}

		public void GroupSaveEventHandler(object sender, GroupEventArgs e)
		{
			if ( eContainerSave != null )
				eContainerSave( this, e );
		}
	}
}

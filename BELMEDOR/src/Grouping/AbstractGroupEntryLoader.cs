/*
 * Base for loaders that build GroupEntry trees and attach machine entries to Machine objects kept
 * in a shared MachineTable. SetMachineTable must run before LoadMachine, or LoadMachine
 * dereferences a null table. Subclasses supply the root, live loading and cleanup.
 */
using System;
using System.DirectoryServices;
using System.Collections;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Grouping
{
	public abstract class AbstractGroupEntryLoader : GroupEntryLoader, IDisposable
	{
		protected MachineTable mMachineTable;
		
		public AbstractGroupEntryLoader()
		{
		}

		public abstract GroupEntry CreateRoot();

		public virtual void SetMachineTable(MachineTable machineTable)
		{
			this.mMachineTable = machineTable;
		}
		
		protected Machine LoadMachine(GroupEntry entry, String machineName, String domainName)
		{
			Machine machine = mMachineTable.Get(domainName, machineName);
			if (machine == null)
			{
				machine = new Machine(machineName, domainName);
				mMachineTable.Add(machine);
			}
			entry.Machine = machine;
			entry.SetGroupType(GroupTypeEnum.MACHINE, true);
			machine.AddGroup(entry);

			// When the machine has associated features, every group already on it, this entry
			// included, is flagged SAVE and gains the machine's EnabledFeatures bits.
			if (machine.AssociatedFeatures > 0)
			{
				IEnumerator enumerator = machine.GetGroups().GetEnumerator();
				while (enumerator.MoveNext())
				{
					GroupEntry e = (GroupEntry)enumerator.Current;
					e.SetGroupState(GroupStateEnum.SAVE, true);
					e.EnabledFeatures |= machine.EnabledFeatures;
				}
			}
			
			return machine;
		}

		public abstract int LoadLive(GroupEntry parent);

		public abstract void Close();

		public abstract void Dispose();

	}
}

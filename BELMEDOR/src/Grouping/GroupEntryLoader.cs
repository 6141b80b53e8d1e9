/*
 * Contract for a source that builds a root entry and lists live children under a given parent.
 */
using System;

namespace BELMEDOR.Grouping {
	//----------------------------------
	// Interface GroupEntryLoader
	//----------------------------------
	public interface GroupEntryLoader: IDisposable {
		void		SetMachineTable(MachineTable table);
		int			LoadLive(GroupEntry parent);
		GroupEntry	CreateRoot();
		void		Close();
	}
}

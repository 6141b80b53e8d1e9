/*
 * Names the two reset behaviors a system event can use and the handler signature for its signals.
 */
using System;

namespace BELMEDOR.Grouping.Share.Threading {
	//--------------------------
	// Enum SystemEventType
	//--------------------------
	public enum SystemEventType {
		AUTO_RESET_EVENT = 1,
		MANUAL_RESET_EVENT = 2
	};

	//----------------------------------
	// Event handler SystemSignalEventHandler
	//----------------------------------
	public delegate	void SystemSignalEventHandler(object sender, SystemEventArgs e);
}

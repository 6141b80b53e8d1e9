/*
 * Holds a settable count for status events; as a MarshalByRefObject it can cross application
 * domains.
 */
using System;

namespace BELMEDOR.Grouping {
	//---------------------------
	// Class StatusEventArgs
	//---------------------------
	[Serializable]
	public class StatusEventArgs: MarshalByRefObject {
		private int		_count;

		public StatusEventArgs(int cnt) : base(){
			_count = cnt;
		}

		public int	Count { get {return _count; } set {_count = value; }}
	}
}

using BELMEDOR.Grouping.Share.Threading;

namespace Native.Tests
{
	/// <summary>
	/// Pulses the named event given as the argument, as a group container does after a save;
	/// exits 0 when the pulse was made.
	/// </summary>
	public class EventPulser
	{
		public static int Main(string[] args)
		{
			return SystemEvent.Pulse(args[0]) ? 0 : 1;
		}
	}
}

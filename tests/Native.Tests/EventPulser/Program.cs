using BELMEDOR.Grouping.Share.Threading;

namespace Native.Tests
{
	/// <summary>
	/// Pulses the named event given as the argument, as a group container does after a save;
	/// exits 0 when the pulse was made. With "listen" after the name it listens to the event
	/// instead, as the other side does, until it is killed.
	/// </summary>
	public class EventPulser
	{
		public static int Main(string[] args)
		{
			if (args.Length > 1)
			{
				SystemEvent listener = new SystemEvent(args[0], false);
				listener.Create();
				listener.StartListener();
				System.Console.WriteLine("listening");
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			}
			return SystemEvent.Pulse(args[0]) ? 0 : 1;
		}
	}
}

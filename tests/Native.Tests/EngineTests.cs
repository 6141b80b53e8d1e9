/*
 * Round-trips a remote-machine configuration through the settings store: one instance is filled
 * and saved, a fresh one is loaded and each set field compared, the start time being set as hour
 * and minute and read back through ref parameters.
 */
using System;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.Sitekeeper.Scheduler;
using Xunit;

namespace Native.Tests
{
	/// <summary>
	/// The SKCore engine stand-in through 011.
	/// </summary>
	public class EngineTests
	{
		/// <summary>
		/// Use runs first, so the saved values go to this run's store folder.
		/// </summary>
		public EngineTests()
		{
			NativeStore.Use();
		}

		[Fact]
		public void RemoteMachineConfigurationIsKeptAndGivenBack()
		{
			RemoteMachineConfig config = new RemoteMachineConfig();
			config.SendOnNetConnection = false;
			config.Bandwidth = 128;
			config.AdminEmail = "admin@localhost";
			config.ScheduleType = TriggerType.Weekly;
			config.Weeks = DaysOfTheWeek.EveryTwoWeeks;
			config.SetTimeStart(9, 5);
			config.Save();

			RemoteMachineConfig loaded = new RemoteMachineConfig();
			loaded.Load();
			Assert.False(loaded.SendOnNetConnection);
			Assert.Equal(128, loaded.Bandwidth);
			Assert.Equal("admin@localhost", loaded.AdminEmail);
			Assert.Equal(TriggerType.Weekly, loaded.ScheduleType);
			Assert.Equal(DaysOfTheWeek.EveryTwoWeeks, loaded.Weeks);
			int hour = 0, minute = 0;
			loaded.GetTimeStart(ref hour, ref minute);
			Assert.Equal(9, hour);
			Assert.Equal(5, minute);
		}
	}
}

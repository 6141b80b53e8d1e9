using System;
using System.IO;

namespace Native.Tests
{
	/// <summary>
	/// Points the settings store (Mono's registry files, which the native libraries share) at a
	/// folder of this test run, before anything reads it.
	/// </summary>
	public static class NativeStore
	{
		private static string _path = null;
		private static object _lock = new object();

		public static string Use()
		{
			lock (_lock)
			{
				if (_path == null)
				{
					_path = Path.Combine(Path.GetTempPath(), "sk-native-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id);
					Directory.CreateDirectory(_path);
					Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", _path);
				}
				return _path;
			}
		}
	}
}

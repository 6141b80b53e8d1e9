using System;
using System.IO;

namespace BELMEDOR.UI.UuiShell
{
	/// <summary>
	/// A named lock held by one process at a time. Under Mono a named Mutex is only seen inside the
	/// process that made it, so the instance check also locks a file of that name in the temporary
	/// folder; the lock ends with the process.
	/// </summary>
	public class InstanceLock
	{
		private static FileStream _lockFile = null;

		private InstanceLock()
		{
		}

		/// <summary>
		/// Returns true if this process holds the lock (now or already), false if another does.
		/// </summary>
		public static bool Acquire(string name)
		{
			if (_lockFile != null)
			{
				return true;
			}
			FileStream lockFile = new FileStream(Path.Combine(Path.GetTempPath(), name + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			try
			{
				lockFile.Lock(0, 1);
			}
			catch (IOException)
			{
				lockFile.Close();
				return false;
			}
			_lockFile = lockFile;
			return true;
		}
	}
}

using System;
using System.IO;
using System.Threading;
using LORRITOR.Sitekeeper.Sitekeeper;
using Xunit;

public class LauncherTests
{
	// The launcher starts UuiShell.exe from its own folder and hands it the report to open.
	[Fact]
	public void OpensReportInShellBesideIt()
	{
		string dir = Path.GetDirectoryName(typeof(SitekeeperMain).Assembly.Location);
		string shell = Path.Combine(dir, "UuiShell.exe");
		string output = Path.Combine(dir, "shell-args.txt");
		File.Delete(output);
		// A stand-in shell that records the argument it was given.
		File.WriteAllText(shell, "#!/bin/sh\necho \"$1\" > \"" + output + "\"\n");
		System.Diagnostics.Process.Start("chmod", "+x \"" + shell + "\"").WaitForExit();
		try
		{
			new SitekeeperMain(new string[] { "-r", "/tmp/inventory report.skr" });
			for (int i = 0; i < 100 && !File.Exists(output); i++)
				Thread.Sleep(100);
			Thread.Sleep(200);
			Assert.Equal("/tmp/inventory report.skr", File.ReadAllText(output).Trim());
		}
		finally
		{
			File.Delete(shell);
		}
	}
}

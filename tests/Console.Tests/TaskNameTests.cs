using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using Xunit;

/// <summary>
/// Every task name the pages of LORRITOR.Sitekeeper.UI and BELMEDOR.UI.Common navigate to (PerformTaskItemClick, GetTaskItem,
/// LaunchDatabaseConfigure) against the task navigators the console builds from the task XML.
/// </summary>
public class TaskNameTests
{
	// Named only by the Back and Cancel of the database wizard's first page, which that page keeps
	// disabled; no page of the code is its introduction.
	const string NoPageKnown = "Configure.Databases.Introduction";

	[Fact]
	public void EveryNavigatedNameOpensAPage()
	{
		string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "../.."));
		Regex call = new Regex("(?:PerformTaskItemClick|GetTaskItem|LaunchDatabaseConfigure)\\s*\\(\\s*\"([^\"]+)\"");
		int names = 0;
		ShellHost.Run(delegate(ShellHost h)
		{
			UuiApp skApp = (UuiApp)h.Shell.UuiApps["SKApp"];
			UuiApp configure = (UuiApp)h.Shell.UuiApps["ConfigureApp"];
			foreach (string folder in new string[] { "LORRITOR.Sitekeeper.UI", "BELMEDOR.UI.Common" })
			{
				foreach (string file in Directory.GetFiles(Path.Combine(root, folder), "*.cs", SearchOption.AllDirectories))
				{
					foreach (Match m in call.Matches(File.ReadAllText(file)))
					{
						string name = m.Groups[1].Value;
						string where = Path.GetFileName(file) + ": " + name;
						TaskItem item = skApp.TaskNavigator.GetTaskItem(name);
						if (item == null)
						{
							item = configure.TaskNavigator.GetTaskItem(name);
						}
						Assert.True(item != null, where + " is no task");
						if (item.AutoExpandChildTaskItems && item.ChildTaskItems.Count > 0)
						{
							// a wizard's task opens the step it clicks
							item = (TaskItem)item.ChildTaskItems[item.ChildTaskItems.Count - 1];
						}
						if (name != NoPageKnown)
						{
							Type page = item.LinkedType == "" ? null : Type.GetType(item.LinkedType);
							Assert.True(page != null && page.IsSubclassOf(typeof(UuiAppPage)), where + " opens no page");
						}
						names++;
					}
				}
			}
		});
		Assert.True(names > 100);
	}

	static string SourceFile([CallerFilePath] string path = "")
	{
		return path;
	}
}

/*
 * Each test drives the console through ShellHost.Run, whose step delegates run in order on the
 * shell's UI thread, one per timer tick, once the work area is shown. A step that calls h.Click
 * only queues the click, so its effect is checked by the next step. Values that steps capture, and
 * the message box texts the host keeps, are checked after Run returns. At that point the shell has
 * been closed.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Configure;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.UuiShell;
using LORRITOR.Sitekeeper.UI;
using Xunit;

/// <summary>
/// The console (UuiShell) as a user meets it, without a server: the apps of App.config (an
/// unknown one first, then SKApp) and the Configure app.
/// </summary>
public class ShellTests
{
	static UuiApp App(UuiShell shell, string name)
	{
		return (UuiApp)shell.UuiApps[name];
	}

	/// <summary>
	/// The first child of the shell's private shellWorkArea is taken as the app shown in front.
	/// </summary>
	static Control FrontApp(UuiShell shell)
	{
		return ((Control)ShellHost.Field(shell, "shellWorkArea")).Controls[0];
	}

	/// <summary>
	/// Looks up a task under the navigator's inner panel by its dotted name, such as
	/// "Configure.Databases".
	/// </summary>
	static TaskItem Task(UuiApp app, string name)
	{
		return app.TaskNavigator.GetTaskItem(app.TaskNavigator.InnerPanel, name);
	}

	[Fact]
	public void StartShowsSplashThenMainWindowWithMenusNavBarAndSKApp()
	{
		UuiShell shell = null;
		// The shell is kept so that its apps can still be checked after Run has closed it.
		ShellHost host = ShellHost.Run(delegate(ShellHost h)
		{
			shell = h.Shell;
			Assert.Equal("&File", h.Shell.MainMenuStrip.Items[0].Text);
			Assert.Equal("&Help", h.Shell.MainMenuStrip.Items[1].Text);
			Assert.NotNull(h.Item("&Open Report..."));
			Assert.NotNull(h.Item("&Import Inventory Data..."));
			Assert.NotNull(h.Item("E&xit"));
			Assert.NotNull(h.Item("Sitekeeper &Help"));
			Assert.True(h.Item("Configure").Visible);
			Assert.False(h.Item("Job Queue").Visible);
			Assert.Same(App(h.Shell, "SKApp").LinkedButton, h.Shell.SelectedToolBarButton);
			Assert.Same(App(h.Shell, "SKApp"), FrontApp(h.Shell));
			Assert.True(((Form)ShellHost.Field(h.Shell, "_splashScreen")).IsDisposed);
		});
		// This was recorded right after the shell was built and before Application.Run, while the
		// step above finds the splash already disposed.
		Assert.True(host.SplashShownAtStart);
		// App.config also names an unknown app, but it is left out of UuiApps.
		Assert.Equal(2, shell.UuiApps.Count);
		Assert.IsType<ConfigureApp>(shell.UuiApps["ConfigureApp"]);
		Assert.IsType<SKApp>(shell.UuiApps["SKApp"]);
		// the app that does not exist is reported and skipped
		Assert.Contains("The application could not be found: LORRITOR.Sitekeeper.UI.NoSuchApp,SKUI", host.Messages);
	}

	[Fact]
	public void ConfigureButtonShowsTheConfigureTaskList()
	{
		// The first step only queues the click, so the second step, a tick later, sees the
		// Configure app in front.
		ShellHost.Run(
			delegate(ShellHost h) { h.Click("Configure"); },
			delegate(ShellHost h)
			{
				UuiApp configure = App(h.Shell, "ConfigureApp");
				Assert.Same(configure, FrontApp(h.Shell));
				Assert.Same(configure.LinkedButton, h.Shell.SelectedToolBarButton);
				Assert.Equal("Configure", configure.TaskNavigator.TitleText);
				// its own task and those SKApp adds to it
				Assert.Equal("Getting Started", Task(configure, "Configure.GettingStarted").Text);
				Assert.Equal("Databases", Task(configure, "Configure.Databases").Text);
				Assert.True(Task(configure, "Configure.CheckForUpdates").Visible);
			});
	}

	[Fact]
	public void ConfigureTasksOpenTheirPagesWithTheirTexts()
	{
		string[] tasks = new string[] {
			"Configure.GettingStarted",
			"Configure.Databases.SpecifyDatabaseLocation",
			"Configure.Databases.SpecifyServerLocation",
			"Configure.Databases.SpecifyNewOrExisting",
			"Configure.Databases.SpecifyDatabaseInformation",
			"Configure.Databases.UpdateLegacyDatabase",
			"Configure.Databases.Summary",
			"Configure.CheckForUpdates",
			"Configure.AboutSitekeeper" };
		int atStart = 0;
		ShellHost host = ShellHost.Run(delegate(ShellHost h)
		{
			UuiApp configure = App(h.Shell, "ConfigureApp");
			// Messages raised before the clicks are left out of the check below.
			atStart = h.Messages.Count;
			foreach (string name in tasks)
			{
				TaskItem task = Task(configure, name);
				task.PerformClick();
				Control page = configure.WorkArea.Controls[0];
				// LinkedType is "Type,Assembly", so Split(',')[0] gives the full type name of the
				// page. For example, "A.B.Page,SKUI" gives "A.B.Page".
				Assert.Equal(task.LinkedType.Split(',')[0], page.GetType().FullName);
				AssertNoEmptyLabel(page, name);
			}
		});
		// no page failed to load; without a server the database wizard only says it cannot reach it
		foreach (string message in host.Messages.GetRange(atStart, host.Messages.Count - atStart))
		{
			Assert.Contains("Fail to connect to the server", message);
		}
	}

	/// <summary>
	/// Every named label and button a page shows has its text from the resources (the designer's
	/// step number labels are left empty on purpose).
	/// </summary>
	static void AssertNoEmptyLabel(Control control, string task)
	{
		// Recurses into every child, so labels inside nested panels are checked too.
		foreach (Control child in control.Controls)
		{
			// Hidden controls are skipped. ButtonBase also covers check boxes and radio buttons.
			if (child.Visible && (child is Label || child is ButtonBase))
			{
				if (child.Name.Length > 0 && !child.Name.StartsWith("lblNumber"))
				{
					Assert.True(child.Text.Length > 0, task + ": " + child.Name + " has no text");
				}
			}
			AssertNoEmptyLabel(child, task);
		}
	}

	[Fact]
	public void HelpAboutShowsTheVersion()
	{
		string version = null;
		// The About form opened by the click is found in the next step, and its Version is read by
		// reflection. The form is then closed so the shell can close after the steps.
		ShellHost.Run(
			delegate(ShellHost h) { h.Click("&About Sitekeeper"); },
			delegate(ShellHost h)
			{
				Form about = h.OpenForm("AboutMessage");
				version = (string)about.GetType().GetProperty("Version").GetValue(about, null);
				about.Close();
			});
		Assert.Equal("Version " + typeof(SKApp).Assembly.GetName().Version, version);
	}

	[Fact]
	public void FileExitClosesTheShell()
	{
		// After Exit the shell is disposed, and the stepper skips ticks on a disposed shell, so
		// the failing second step never runs.
		ShellHost host = ShellHost.Run(
			delegate(ShellHost h) { h.Click("E&xit"); },
			delegate(ShellHost h) { Assert.True(false, "the shell is still open"); });
		Assert.True(host.Shell.IsDisposed);
		Assert.True(host.RunEnded);
	}

	[Fact]
	public void LaunchUuiAppByNameAndUnknownNamesChangeNothing()
	{
		ShellHost.Run(delegate(ShellHost h)
		{
			UuiShell shell = h.Shell;
			// Launching SKApp sets the shell's title to its AppName.
			UuiApp skApp = shell.LaunchUuiApp("SKApp");
			Assert.Equal(skApp.AppName, shell.Text);

			UuiApp configure = shell.LaunchUuiApp("ConfigureApp");
			Assert.Same(App(shell, "ConfigureApp"), configure);
			Assert.Same(configure, FrontApp(shell));
			Assert.Same(configure.LinkedButton, shell.SelectedToolBarButton);
			// a common app leaves the title as it was
			Assert.Equal(skApp.AppName, shell.Text);

			// An unknown name gives null and leaves the front app, the selected button and the
			// title as they were.
			Assert.Null(shell.LaunchUuiApp("NoSuchApp"));
			Assert.Same(configure, FrontApp(shell));
			Assert.Same(configure.LinkedButton, shell.SelectedToolBarButton);
			Assert.Equal(skApp.AppName, shell.Text);
		});
	}

	[Fact]
	public void SecondStartShowsAlreadyRunning()
	{
		MethodInfo main = typeof(UuiShell).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
		// Holding the named mutex makes Main find another instance running. It is released in
		// finally on this same thread, which owns it.
		Mutex firstInstance = new Mutex(true, "UuiShellInstance");
		try
		{
			// Main runs on a UI thread of its own, so its message box is closed by the host and
			// its text is kept.
			ShellHost host = ShellHost.RunOnUiThread(delegate
			{
				main.Invoke(null, new object[] { new string[0] });
				// No form is left open, so Main returned without showing the shell.
				Assert.Empty(Application.OpenForms);
			});
			Assert.Equal(new string[] { "Sitekeeper is already running." }, host.Messages.ToArray());
		}
		finally
		{
			firstInstance.ReleaseMutex();
		}
	}

	[Fact]
	public void AdminCheckPassesForRoot()
	{
		MethodInfo verify = typeof(UuiShell).GetMethod("VerifyAdminRights", BindingFlags.NonPublic | BindingFlags.Static);
		// The check is expected to pass exactly when the user name is root.
		Assert.Equal(Environment.UserName == "root", (bool)verify.Invoke(null, null));
	}
}

using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BELMEDOR.UI.UuiShell;

/// <summary>
/// Runs the console as Main does (Application.Run of a UuiShell) on its own UI thread. Once the
/// shell has finished loading (its work area is shown) the steps run one per timer tick; message
/// boxes are closed as they come up and their texts kept.
/// </summary>
public class ShellHost
{
	public UuiShell Shell;
	public System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
	public bool SplashShownAtStart;
	public bool RunEnded;
	private Exception _failure;

	public static ShellHost Run(params Action<ShellHost>[] steps)
	{
		ShellHost host = new ShellHost();
		Thread ui = new Thread(delegate() { host.RunShell(steps); });
		ui.SetApartmentState(ApartmentState.STA);
		ui.Start();
		if (!ui.Join(120000))
		{
			throw new TimeoutException("the shell did not finish its steps");
		}
		if (host._failure != null)
		{
			throw new Exception("step failed", host._failure);
		}
		return host;
	}

	/// <summary>Runs code on a UI thread of its own while message boxes are closed and kept.</summary>
	public static ShellHost RunOnUiThread(Action code)
	{
		ShellHost host = new ShellHost();
		Thread ui = new Thread(delegate()
		{
			System.Windows.Forms.Timer closer = host.StartMessageCloser();
			try { code(); }
			catch (Exception e) { host._failure = e; }
			closer.Stop();
		});
		ui.SetApartmentState(ApartmentState.STA);
		ui.Start();
		Assert(ui.Join(60000), "the UI thread did not end");
		if (host._failure != null)
		{
			throw new Exception("UI code failed", host._failure);
		}
		return host;
	}

	private void RunShell(Action<ShellHost>[] steps)
	{
		StartMessageCloser();
		try
		{
			Shell = new UuiShell("");
			Form splash = (Form)Field(Shell, "_splashScreen");
			SplashShownAtStart = splash.Visible && splash.BackgroundImage != null;

			int next = 0;
			System.Windows.Forms.Timer stepper = new System.Windows.Forms.Timer();
			stepper.Interval = 300;
			stepper.Tick += delegate
			{
				if (_failure != null || Shell.IsDisposed || !((Control)Field(Shell, "shellWorkArea")).Visible)
				{
					return;
				}
				try
				{
					if (next < steps.Length)
					{
						steps[next++](this);
					}
					else
					{
						stepper.Stop();
						Shell.Close();
					}
				}
				catch (Exception e)
				{
					_failure = e;
					stepper.Stop();
					Shell.Close();
				}
			};
			stepper.Start();
			Application.Run(Shell);
			stepper.Stop();
			RunEnded = true;
		}
		catch (Exception e)
		{
			_failure = e;
		}
	}

	private System.Windows.Forms.Timer StartMessageCloser()
	{
		System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
		closer.Interval = 200;
		closer.Tick += delegate
		{
			foreach (Form form in new ArrayList(Application.OpenForms))
			{
				if (form.GetType().Name == "MessageBoxForm")
				{
					Messages.Add((string)Field(form, "msgbox_text"));
					form.Close();
				}
			}
		};
		closer.Start();
		return closer;
	}

	/// <summary>Clicks a menu item or tool bar button of the shell once the current step is over.</summary>
	public void Click(string text)
	{
		ToolStripItem item = Item(text);
		Assert(item != null, "no item " + text);
		Shell.BeginInvoke((MethodInvoker)delegate { item.PerformClick(); });
	}

	/// <summary>A menu item (top level or in a menu) or tool bar button of the shell, by its text.</summary>
	public ToolStripItem Item(string text)
	{
		foreach (Control control in Shell.Controls)
		{
			ToolStrip strip = control as ToolStrip;
			if (strip == null)
			{
				continue;
			}
			foreach (ToolStripItem item in strip.Items)
			{
				if (item.Text == text)
				{
					return item;
				}
				ToolStripMenuItem menu = item as ToolStripMenuItem;
				if (menu != null)
				{
					foreach (ToolStripItem subItem in menu.DropDownItems)
					{
						if (subItem.Text == text)
						{
							return subItem;
						}
					}
				}
			}
		}
		return null;
	}

	public Form OpenForm(string typeName)
	{
		foreach (Form form in Application.OpenForms)
		{
			if (form.GetType().Name == typeName)
			{
				return form;
			}
		}
		return null;
	}

	public static object Field(object target, string name)
	{
		Type type = target.GetType();
		while (type != null)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (field != null)
			{
				return field.GetValue(target);
			}
			type = type.BaseType;
		}
		throw new MissingFieldException(target.GetType().Name, name);
	}

	private static void Assert(bool condition, string message)
	{
		if (!condition)
		{
			throw new Exception(message);
		}
	}
}

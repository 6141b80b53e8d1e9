using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BELMEDOR.UI.Common;
using BELMEDOR.UI.Common.Controls;
using LORRITOR.Sitekeeper.UI.Configure;
using Xunit;

namespace SKUI.Tests
{
	/// <summary>
	/// The Configure pages of SKApp that act on licensed computers, loaded in a window as the shell
	/// loads them.
	/// </summary>
	[Collection("console")]
	public class ConfigurePageTests
	{
		[DllImport("libX11.so.6")]
		private static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11.so.6")]
		private static extern int XCloseDisplay(IntPtr display);
		[DllImport("libX11.so.6")]
		private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);

		[Fact]
		public void RemoveLicensedAndManageAgentComputersShowTheirCheckBoxTree()
		{
			IntPtr display = XOpenDisplay(IntPtr.Zero);
			foreach (UuiAppPage page in new UuiAppPage[] { new ManageLicensedComputersPage(), new ManageAgentComputersPage() })
			{
				Form form = new Form();
				page.Dock = DockStyle.Fill;
				// The shell adds a page to its work area once that is shown.
				form.Show();
				form.Controls.Add(page);
				page.LoadPage();
				Application.DoEvents();
				// The tree whose window is stacked highest is the one a user sees: a tree's Handle is
				// the client window inside that window, and XQueryTree lists children bottom up.
				Control panel = FindTree(page).Parent;
				IntPtr root, window, children, unused;
				int count, none;
				XQueryTree(display, panel.Handle, out root, out window, out children, out count);
				ComputerTreeView shown = null;
				for (int i = 0; i < count; i++)
				{
					foreach (Control tree in panel.Controls)
					{
						XQueryTree(display, tree.Handle, out root, out window, out unused, out none);
						if (window == Marshal.ReadIntPtr(children, i * IntPtr.Size))
						{
							shown = tree as ComputerTreeView;
						}
					}
				}
				Assert.True(shown.CheckBoxes, page.GetType().Name + " shows the tree without check boxes");
				form.Close();
			}
			XCloseDisplay(display);
		}

		private static ComputerTreeView FindTree(Control control)
		{
			foreach (Control child in control.Controls)
			{
				ComputerTreeView tree = child as ComputerTreeView;
				if (tree == null)
				{
					tree = FindTree(child);
				}
				if (tree != null)
				{
					return tree;
				}
			}
			return null;
		}
	}
}

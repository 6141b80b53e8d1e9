/*
 * Builds the console's menu bar, navigation toolbar, tab control and IP address boxes and checks
 * them through the standard Windows Forms controls they produce. Their protected event handlers
 * are called through reflection. The bar test finds the MenuStrip and ToolStrip that the bar
 * manager adds to the form and clicks through them. The tab test clicks at a computed tab position
 * and moves a page to another tab control. The IP tests feed characters one at a time to the
 * masked edit boxes and compare the formatted text with the address the control reports.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BELMEDOR.UI.Common.Controls;
using BELMEDOR.UI.Common.Controls.AppPageComponents;
using Syncfusion.Windows.Forms.Tools.XPMenus;
using Xunit;

namespace Syncfusion.Tests
{
	/// <summary>
	/// The Syncfusion stand-in's Tools and XPMenus types, driven through the console's own classes
	/// (BELMEDOR.UI.Common) the way the shell and its pages drive them.
	/// </summary>
	public class ToolsTests
	{
		private static void Invoke(Control control, string method, EventArgs e)
		{
			// GetMethod with NonPublic also finds inherited protected methods. A missing method
			// makes the call throw NullReferenceException, and a name with several overloads makes
			// it throw AmbiguousMatchException.
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}

		private static T FindControl<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				// Matches the exact runtime type, not subclasses, so FindControl<ToolStrip> skips
				// the MenuStrip (a ToolStrip subclass) and returns the plain toolbar.
				if (c.GetType() == typeof(T))
				{
					return (T)c;
				}
			}
			return null;
		}

		[Fact]
		public void NavToolBarButtonInsertedFirstReachesItsHandlerThroughTheBar()
		{
			// As UuiShell.InitializeComponent and CreateAppNavButton do.
			using (Form form = new Form())
			{
				MainFrameBarManager manager = new MainFrameBarManager(new System.ComponentModel.Container(), form);
				Bar menuBar = new Bar(manager, "MainMenuBar");
				Bar navBar = new Bar(manager, "NavToolBar");
				ParentBarItem fileMenu = new ParentBarItem();
				BarItem exitItem = new BarItem();
				NavToolBarButton configureButton = new NavToolBarButton();
				((System.ComponentModel.ISupportInitialize)manager).BeginInit();
				manager.Bars.Add(menuBar);
				manager.Bars.Add(navBar);
				menuBar.Items.AddRange(new BarItem[] { fileMenu });
				fileMenu.Items.AddRange(new BarItem[] { exitItem });
				navBar.Items.AddRange(new BarItem[] { configureButton });
				((System.ComponentModel.ISupportInitialize)manager).EndInit();
				fileMenu.Text = "File";
				exitItem.Text = "Exit";
				configureButton.Text = "Configure";

				object app = new object();
				NavToolBarButton appButton = new NavToolBarButton();
				appButton.Text = "Sitekeeper";
				appButton.Tooltip = "Sitekeeper tasks";
				appButton.LinkedObject = app;
				object clicked = null;
				appButton.Click += delegate(object sender, EventArgs e) { clicked = ((NavToolBarButton)sender).LinkedObject; };
				// The button is registered with the manager and inserted at index 0 after
				// initialisation, so it comes before Configure on the toolbar.
				manager.Items.Add(appButton);
				navBar.Items.Insert(0, appButton);
				appButton.Checked = true;

				MenuStrip menu = FindControl<MenuStrip>(form);
				ToolStrip nav = FindControl<ToolStrip>(form);
				// The manager's menu bar becomes the form's MainMenuStrip.
				Assert.Same(menu, form.MainMenuStrip);
				Assert.Equal("Exit", ((ToolStripMenuItem)menu.Items[0]).DropDownItems[0].Text);
				Assert.Equal(new string[] { "Sitekeeper", "Configure" }, new string[] { nav.Items[0].Text, nav.Items[1].Text });
				Assert.Equal("Sitekeeper tasks", nav.Items[0].ToolTipText);
				Assert.True(((ToolStripButton)nav.Items[0]).Checked);

				// PerformClick on the ToolStripButton raises the NavToolBarButton's Click with
				// that button as sender, so the handler gets back its linked object.
				nav.Items[0].PerformClick();
				Assert.Same(app, clicked);
			}
		}

		[Fact]
		public void TabControlSwitchesPagesOnATabClickAndWhenAPageMovesAway()
		{
			using (Form form = new Form())
			{
				BELMEDOR.UI.Common.Controls.TabControl tabControl = new BELMEDOR.UI.Common.Controls.TabControl();
				tabControl.Dock = DockStyle.Fill;
				form.Controls.Add(tabControl);
				BELMEDOR.UI.Common.Controls.TabPage first = new BELMEDOR.UI.Common.Controls.TabPage();
				BELMEDOR.UI.Common.Controls.TabPage second = new BELMEDOR.UI.Common.Controls.TabPage();
				first.Text = "First";
				second.Text = "Second";
				tabControl.TabPages.Add(first);
				tabControl.TabPages.Add(second);
				form.Show();
				Assert.Same(first, tabControl.SelectedTab);

				// A click on the second tab, just right of the first one.
				int x = 2 + TextRenderer.MeasureText("First", tabControl.Font).Width + 16 + 4;
				Invoke(tabControl, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, 8, 0));
				Assert.Same(second, tabControl.SelectedTab);
				Assert.True(second.Visible);
				Assert.False(first.Visible);

				// Unpin: the selected page goes to another tab control, the first shows again.
				BELMEDOR.UI.Common.Controls.TabControl other = new BELMEDOR.UI.Common.Controls.TabControl();
				form.Controls.Add(other);
				// Adding the page to another tab control removes it from the first one, which then
				// selects and shows its remaining page.
				other.TabPages.Add(second);
				Assert.Equal(1, tabControl.TabCount);
				Assert.Same(first, tabControl.SelectedTab);
				Assert.True(first.Visible);
				Assert.Same(second, other.SelectedTab);
			}
		}

		[Fact]
		public void IPAddressMaskRejectsAnOctetOver255()
		{
			using (AddIPAddressControl control = new AddIPAddressControl(null, 0))
			{
				Syncfusion.Windows.Forms.Tools.MaskedEditBox box = control.StartIPEditBox;
				// An empty box shows prompt spaces for the twelve digit positions around the three
				// fixed dots.
				Assert.Equal("   .   .   .   ", box.FormattedText);
				foreach (char c in "256.10.")
				{
					Invoke(box, "OnKeyPress", new KeyPressEventArgs(c));
				}
				// The 6 made 256 and was refused; the dot moved on to the next octet.
				Assert.Equal("25 .10 .   .   ", box.FormattedText);
				// StartIPAddress drops the prompt spaces, giving 25, 10 and two empty octets.
				Assert.Equal("25.10..", control.StartIPAddress);
			}
		}

		[Fact]
		public void IPAddressTypedWithDotsOrAsDigitsAloneGivesThatAddress()
		{
			using (AddIPAddressControl control = new AddIPAddressControl(null, 0))
			{
				foreach (char c in "127.0.0.1")
				{
					Invoke(control.StartIPEditBox, "OnKeyPress", new KeyPressEventArgs(c));
				}
				// A click has left the caret inside the empty first octet.
				control.EndIPEditBox.SelectionStart = 2;
				// Twelve digits with no dots; each octet takes three digits, and then input moves
				// to the next octet.
				foreach (char c in "127000000003")
				{
					Invoke(control.EndIPEditBox, "OnKeyPress", new KeyPressEventArgs(c));
				}
				// A dot closes the octet, leaving prompt spaces; a fourth digit goes on into the next octet.
				Assert.Equal("127.0  .0  .1  ", control.StartIPEditBox.FormattedText);
				Assert.Equal("127.0.0.1", control.StartIPAddress);
				// Digits typed without dots keep their leading zeros.
				Assert.Equal("127.000.000.003", control.EndIPAddress);
			}
		}
	}
}

using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BELMEDOR.UI.Base.Grid;
using BELMEDOR.UI.Base.Print;
using BELMEDOR.UI.Common.Controls.DataGrids;
using Xunit;

namespace Syncfusion.Tests
{
	/// <summary>
	/// A report grid printed as the report pages' Print task prints it (BELMEDOR.UI.Base PrintManager on the grid's
	/// SyncfusionGridPrintable) on the default printer, the PDF printer of stubs/printer/start.sh, which
	/// writes each job as a PDF file into ~/PDF.
	/// </summary>
	public class PrintTests
	{
		[Fact]
		public void PrintingAReportGridWritesAPdfFile()
		{
			string folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			DateTime start = DateTime.Now.AddSeconds(-1);
			ArrayList confirmed = new ArrayList();
			using (Form form = new Form())
			using (System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer())
			{
				SoftwareInventoryByComputerReportGrid grid = new SoftwareInventoryByComputerReportGrid();
				form.Controls.Add(grid);
				grid.PopulateGridData("<Report><M><dn>LAB</dn><mn>PC-PRINT</mn>" +
					"<P><id>31</id><pb>Zeta Soft</pb><pn>Editor</pn><v>2.0</v></P>" +
					"<P><id>32</id><pb>Alpha Inc</pb><pn>Viewer</pn><v>3.5</v></P></M></Report>", true);
				// Each dialog shown is confirmed as a user confirms it (its OK button): the print dialog,
				// and no message in between.
				ok.Interval = 200;
				ok.Tick += delegate
				{
					foreach (Form open in new ArrayList(Application.OpenForms))
					{
						if (open.Visible && open.AcceptButton != null)
						{
							confirmed.Add(open.Text);
							open.AcceptButton.PerformClick();
						}
					}
				};
				ok.Start();
				new PrintManager(new SyncfusionGridPrintable(grid)).Print();
			}
			Assert.Equal(new object[] { "Print" }, confirmed.ToArray());

			string pdf = null;
			for (int i = 0; i < 150 && pdf == null; i++)
			{
				Thread.Sleep(200);
				foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0])
				{
					if (File.GetLastWriteTime(file) >= start && new FileInfo(file).Length > 0)
					{
						pdf = file;
					}
				}
			}
			Assert.NotNull(pdf);
			string head = File.ReadAllText(pdf).Substring(0, 4);
			File.Delete(pdf);
			Assert.Equal("%PDF", head);
		}
	}
}

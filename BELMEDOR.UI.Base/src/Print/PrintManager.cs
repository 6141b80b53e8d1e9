using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace BELMEDOR.UI.Base.Print
{
	/// <summary>
	/// Prints or previews an IPrintable through a PrintDocument, one page per PrintPage event.
	/// </summary>
	public class PrintManager
	{
		private IPrintable _printable;
		private PrintDocument _printDocument;
		private bool _fitted;

		public PrintManager(IPrintable printable)
		{
			_printable = printable;
			_printDocument = new PrintDocument();
			_printDocument.BeginPrint += new PrintEventHandler(OnBeginPrint);
			_printDocument.PrintPage += new PrintPageEventHandler(OnPrintPage);
		}

		/// <summary>
		/// Shows the print dialog (with the page range of the printable) and prints.
		/// </summary>
		public void Print()
		{
			PrintDialog printDialog = new PrintDialog();
			printDialog.Document = _printDocument;
			printDialog.AllowSomePages = true;
			int pageCount = _printable.GetPageCount(_printDocument.DefaultPageSettings.Bounds);
			_printDocument.PrinterSettings.MinimumPage = 1;
			_printDocument.PrinterSettings.MaximumPage = pageCount;
			_printDocument.PrinterSettings.FromPage = 1;
			_printDocument.PrinterSettings.ToPage = pageCount;
			if (printDialog.ShowDialog() == DialogResult.OK)
			{
				if (_printDocument.PrinterSettings.PrintRange == PrintRange.SomePages)
				{
					_printable.SetPrintStartPage(_printDocument.PrinterSettings.FromPage);
					_printable.SetPrintEndPage(_printDocument.PrinterSettings.ToPage);
				}
				_printDocument.Print();
			}
		}

		/// <summary>
		/// Shows the print preview dialog.
		/// </summary>
		public void PrintPreview()
		{
			PrintPreviewDialog previewDialog = new PrintPreviewDialog();
			previewDialog.Document = _printDocument;
			previewDialog.ShowDialog();
		}

		private void OnBeginPrint(object sender, PrintEventArgs e)
		{
			_fitted = false;
		}

		/// <summary>
		/// Before the first page of each run the printable measures its rows on the printer's graphics
		/// (FitToPrint) and finds where its pages start (GetPageCount).
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			if (!_fitted)
			{
				_fitted = _printable.FitToPrint(e.Graphics, e.MarginBounds);
				_printable.GetPageCount(e.MarginBounds);
			}
			e.HasMorePages = _printable.Print(e.Graphics, e.MarginBounds);
		}
	}
}

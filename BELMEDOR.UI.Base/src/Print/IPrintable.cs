using System.Drawing;

namespace BELMEDOR.UI.Base.Print
{
	/// <summary>
	/// Interface to be implemented by those displaying controls that can be printed
	/// </summary>
	public interface IPrintable
	{
		/// <summary>
		/// Prints a control
		/// </summary>
		/// <param name="g">The graphics of the control to be printed</param>
		/// <param name="PrintRect">The rectangle to be printed in pixels</param>
		/// <returns>returns True when complete print has occurred</returns>
		bool Print(Graphics g, Rectangle PrintRect);
		/// <summary>
		/// Prints a control ensuring everything fits in the print rectangle
		/// </summary>
		/// <param name="g">The graphics of the control to be printed</param>
		/// <param name="PrintRect">The rectangle to be printed in pixels</param>
		/// <returns>returns True when complete print has occurred</returns>
		bool FitToPrint(Graphics g, Rectangle PrintRect);

		/// <summary>
		/// Determines the number of pages required to print the control
		/// </summary>
		/// <param name="PrintRect">The rectangle to be printed in pixels</param>
		/// <returns>The number of pages required</returns>
		int GetPageCount(Rectangle PrintRect);

		/// <summary>
		/// Sets the page on which printing should start
		/// </summary>
		/// <param name="StartPage">The page number to start printing</param>
		void SetPrintStartPage(int StartPage);

		/// <summary>
		/// Sets the page on which printing should end
		/// </summary>
		/// <param name="EndPage">The page number on which printing should end</param>
		void SetPrintEndPage(int EndPage);

		/// <summary>
		/// Sets the current print column hide mask
		/// </summary>
		/// <param name="HideMask">The nthCol set points to hide</param>
		void SetColumnHideMask(int HideMask);
	}
}

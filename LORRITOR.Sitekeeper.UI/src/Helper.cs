using System;
using System.Diagnostics;

using LORRITOR.Sitekeeper.ManagedInterface;

namespace LORRITOR.Sitekeeper.UI
{
	/// <summary>
	/// Try-and-buy state for the console: the purchase URL, the days left in the evaluation and the
	/// banner text, all read from the server's licence information through the session's
	/// LicenseManager.
	/// </summary>
	public class Helper
	{
		private const string LicenseConfigName = "Sitekeeper";

		private Helper()
		{
		}

		/// <summary>
		/// Text shown under the try-and-buy banner: the purchase URL, or "" when there is no
		/// session or no URL.
		/// </summary>
		public static string GetBannerText()
		{
			string url = "";
			GetBuyURL(ref url);
			return url;
		}

		/// <summary>
		/// Fills the purchase URL. Returns true while the product runs as an evaluation
		/// (try-and-buy).
		/// </summary>
		public static bool GetBuyURL(ref string url)
		{
			int evalHours = 0;
			return GetBuyURL(ref url, ref evalHours, false);
		}

		/// <summary>
		/// Fills the purchase URL and the time left in the evaluation, in days (a started day counts
		/// as one) when inDays is true, else in hours. Returns true while the product runs as an
		/// evaluation; without a session it returns false and leaves the arguments as they are.
		/// </summary>
		public static bool GetBuyURL(ref string url, ref int evalTime, bool inDays)
		{
			if(SKApp.SKSession == null)
				return false;

			LicenseManager licenseManager = SKApp.SKSession.NewLicenseManager(LicenseConfigName);
			try
			{
				// BuyURL is read first: it refreshes TryAndBuy and RemainingTrialHours.
				url = licenseManager.BuyURL;
				int hours = licenseManager.RemainingTrialHours;
				evalTime = inDays ? (hours + 23) / 24 : hours;
				return licenseManager.TryAndBuy;
			}
			finally
			{
				SKApp.SKSession.DeleteObject(licenseManager);
			}
		}

		/// <summary>
		/// Opens the purchase URL in the browser; nothing happens when there is no URL.
		/// </summary>
		public static void LaunchBuyUrl()
		{
			string url = "";
			GetBuyURL(ref url);
			if(url == null || url.Length == 0)
				return;

			try
			{
				Process.Start(url);
			}
			catch(Exception)
			{
			}
		}
	}
}

/*
 * Calls the licensing client and LicenseManager with no licence installed. Each test opens its own
 * client or manager, and the constructor first points the settings store at this run's folder.
 */
using System;
using LORRITOR.TALBEZO.Licensing;
using LORRITOR.Sitekeeper.ManagedInterface;
using Xunit;

namespace Native.Tests
{
	/// <summary>
	/// The licence server stand-in (lsapi) through LORRITOR.TALBEZO.Licensing LsmClient, and what SKCore reports of it
	/// through LORRITOR.Sitekeeper.ManagedInterface LicenseManager: every licence is refused and the trial is over.
	/// </summary>
	public class LicensingTests
	{
		public LicensingTests()
		{
			NativeStore.Use();
		}

		[Fact]
		public void InsertingALicenceIsRefusedWithTheServersCode()
		{
			// The third argument comes back as ProductCode from GetLicenseInfo; each test closes
			// its client at the end.
			LsmClient client = new LsmClient(null, 31052U, 2U);
			byte[] licence = new byte[] { 1, 2, 3, 4 };
			// Only this call checks the server's error code; the two after it only check that the
			// same exception type is thrown.
			LorritorLicensingException refused = Assert.Throws<LorritorLicensingException>(delegate { client.InsertLicense(1, (uint)licence.Length, licence); });
			Assert.Equal(LorritorLicensingException.Error.LS_SLF_INVALID_LICENSEID, refused.ErrorCode);
			Assert.Throws<LorritorLicensingException>(delegate { client.InsertLMF(1, (uint)licence.Length, licence); });
			Assert.Throws<LorritorLicensingException>(delegate { client.AddOrRemoveLicense(); });
			client.Close();
		}

		[Fact]
		public void NoFeatureIsEnabledAndTheTrialIsOver()
		{
			LsmClient client = new LsmClient(null, 31052U, 2U);
			Assert.False(client.IsFeatureEnabled(1));
			Assert.False(client.IsFeatureEnabled(2));
			// The feature number asked for is echoed in FeatureNumber.
			LsmLicenseInfo info = client.GetLicenseInfo(1);
			Assert.Equal(0u, info.NumberOfLicenses);
			Assert.Equal(0u, info.RemainingTrailPeriod);
			Assert.True(info.TryBuyMode);
			Assert.True(info.TryBuyExpired);
			Assert.Equal(2u, info.ProductCode);
			Assert.Equal(1u, info.FeatureNumber);
			// The licence XML carries an empty available-licence element.
			Assert.Contains("<AvilableLicense/>", client.LicenseInfoXML);
			client.Close();
		}

		[Fact]
		public void TheConsoleSeesTryAndBuyWithNoHoursLeft()
		{
			// CreateKeys makes the RegKey.Sitekeeper key, so OpenSubKey with write access finds
			// it; the BuyURL written next is the one LicenseManager must report back.
			Assert.Equal(0u, SKHelper.CreateKeys());
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(LORRITOR.Sitekeeper.SKDefs.RegKey.Sitekeeper, true);
			key.SetValue("BuyURL", "http://localhost/sitekeeper/buy");
			key.Close();

			LicenseManager manager = new LicenseManager("tester", null);
			Assert.Equal("http://localhost/sitekeeper/buy", manager.BuyURL);
			Assert.True(manager.TryAndBuy);
			Assert.Equal(0, manager.RemainingTrialHours);
		}
	}
}

using System;
using System.Threading;
using System.Windows.Forms;
using LORRITOR.Sitekeeper.LSProv;
using LORRITOR.TALBEZO.Licensing;
using Xunit;

public class LicenceProviderTests
{
	static LorritorLicensingException.Error Refusal(ThreadStart verify)
	{
		return Assert.Throws<LorritorLicensingException>(delegate { verify(); }).ErrorCode;
	}

	// Licence files of product 2 with licence id 0 or 2 pass; others are refused with their reason.
	[Fact]
	public void VerifiesLicenceHeaders()
	{
		LSProv provider = new LSProv();
		provider.VerifySLF(2, 2, 2, 1);
		provider.VerifySLF(2, 0, 2, 1);
		provider.VerifyLMF(2, 0, 1);
		Assert.Equal(LorritorLicensingException.Error.LS_SLF_INVALID_LICENSEID, Refusal(delegate { provider.VerifySLF(2, 1, 2, 1); }));
		Assert.Equal(LorritorLicensingException.Error.LS_SLF_INVALID_PRODTYPE, Refusal(delegate { provider.VerifySLF(2, 2, 1, 1); }));
		Assert.Equal(LorritorLicensingException.Error.LS_SLF_INVALID_PRODCODE, Refusal(delegate { provider.VerifySLF(3, 2, 2, 1); }));
		Assert.Equal(LorritorLicensingException.Error.LS_SLF_INVALID_LICENSEID, Refusal(delegate { provider.VerifyLMF(2, 3, 1); }));
		Assert.Equal(LorritorLicensingException.Error.LS_SLF_INVALID_PRODCODE, Refusal(delegate { provider.VerifyLMF(1, 2, 1); }));
	}

	// The dialog a trial message shows, closed as soon as it is up; null when none is shown.
	static string Shown(uint messageType, uint remainingHours)
	{
		string shown = null;
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		timer.Interval = 100;
		timer.Tick += delegate
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form is TryandBuy)
				{
					shown = "";
					foreach (Control control in form.Controls)
						shown += control.Text + "|";
					form.Close();
					break;
				}
			}
		};
		timer.Start();
		TrialMessageHandler handler = new TrialMessageHandler();
		handler.Initialize(2, 720, remainingHours);
		handler.DisplayMessage(messageType, false);
		timer.Stop();
		return shown;
	}

	// A trial warning shows only on the marked hours before expiry; welcome and stop always show.
	[Fact]
	public void TrialMessageFollowsHoursLeft()
	{
		Assert.Contains("Your trial expires in 2 days.", Shown(2, 48));
		Assert.Null(Shown(2, 50));
		Assert.Contains("remain", Shown(1, 50));
		Assert.Contains("Your 30-day trial has expired.", Shown(3, 0));
	}
}

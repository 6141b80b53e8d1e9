/*
 * Shows trial and try-and-buy prompts in a TryandBuy dialog. Initialize stores the total and
 * remaining trial periods and loads the string resources. DisplayMessage then picks a localized
 * message for the requested type and decides whether the dialog must appear. It rounds the stored
 * periods up to whole units of 24, fills the dialog, and fetches buy and update links from native
 * code before showing it.
 */
using System;
using System.Text;
using System.Resources;
using LORRITOR.Sitekeeper.SKDefs;
using MessageType = LORRITOR.Sitekeeper.SKDefs.Licensing.MessageType;
using LORRITOR.TALBEZO.Licensing;



namespace LORRITOR.Sitekeeper.LSProv
{
    // ************************************************************
    public class TrialMessageHandler : ITrialMessageHandler
    {
        /// <summary>
        /// Static, so any instance's Initialize sets it for all; while it is null every message
        /// stays empty, but the dialog can still be shown.
        /// </summary>
        protected static System.Resources.ResourceManager _resources = null;
        protected static Type _type  = typeof(TryandBuy);

        private UInt32 _productCode = 0;
        private UInt32 _defaultTrail = 0;
        private UInt32 _remainingTrailPeriod = 0;
        private UInt32 _featureCount = 0;

        private ILsmFeatureInfo _info = null;

        public TrialMessageHandler()
        {
        }

        // ************************************************************
        public void Initialize(UInt32 productCode, UInt32 defaultTrail, UInt32 remainingTrailPeriod)
        {
            _productCode = productCode;
            _defaultTrail = defaultTrail;
            _remainingTrailPeriod = remainingTrailPeriod;
            // The base name is TryandBuy's namespace plus ".SKLSProv", looked up in TryandBuy's
            // assembly; a missing resource set only surfaces when GetString is called.
            _resources = new System.Resources.ResourceManager(_type.Namespace  + ".SKLSProv", _type.Assembly);
        }

        // ************************************************************
        public void SetFeatureInfo(UInt32 featureCount, ILsmFeatureInfo info)
        {
            _featureCount = featureCount;
            _info = info;
        }

        // ************************************************************
        public void DisplayMessage(UInt32 msgType, bool bForceDisplay)
        {
            MessageType type = (MessageType)msgType;
            string message = "";
            bool trialPeriod = false;
            bool bshowWarning = false;
            bool bTrynBay = false;


            // The warning is forced only when the remaining period exactly equals one of these
            // values, e.g. 48 forces it but 47 or 49 do not.
            UInt32 [] pWarningPeriod = {24, 48, 72, 120, 240, 480};
            // Under unsigned arithmetic this equals _remainingTrailPeriod even when the inner
            // subtraction wraps; the match uses the value before the rounding below.
            UInt32 remainingDays = _defaultTrail - (_defaultTrail - _remainingTrailPeriod);
            for (UInt32 i = 0; i < pWarningPeriod.Length; i++)
            {
                if (remainingDays == pWarningPeriod[i])
                {
                    bshowWarning = true;
                }
            }

            // Rounds both fields up to whole units of 24 in place, e.g. 25 becomes 2, 48 becomes 2
            // and 0 stays 0; the fields keep these rounded values after the call.
            _remainingTrailPeriod = (_remainingTrailPeriod + 23)/ 24;
            _defaultTrail = (_defaultTrail + 23) / 24;


            // Most types force the dialog; the two warning types force it only on a threshold
            // match and otherwise keep the caller's bForceDisplay, and an unknown type leaves
            // message empty.
            switch (type)
            {
                case MessageType.TrialWelcome:
                    bForceDisplay = true;

                    if (_resources != null)
                    {
                        message = System.String.Format(_resources.GetString("String.MSG_TRIAL_WELCOME"), Licensing.ProductName, _defaultTrail, _remainingTrailPeriod);
                    }

                    break;

                case MessageType.TrialWarning:

                    if (bshowWarning)
                    {
                        bForceDisplay = true;
                    }

                    if (_resources != null)
                    {
                        message = System.String.Format(_resources.GetString("String.MSG_TRIAL_WARNING"), _remainingTrailPeriod);
                    }

                    break;

                case MessageType.TrialStop:
                    bForceDisplay = true;
                    if (_resources != null)
                    {
                        message = System.String.Format(_resources.GetString("String.MSG_TRIAL_STOP"), _defaultTrail);
                        // Cleared only when resources are loaded; this call's dialog does not read
                        // it, because bTrynBay skips the period fields.
                        _remainingTrailPeriod = 0;
                    }

                    bTrynBay = true;
                    break;

                case MessageType.TrialStopWarning:
                    bForceDisplay = true;
                    if(_resources != null)
                    {
                        message = _resources.GetString("String.MSG_TRIAL_STOP_WARNING");
                    }

                    bTrynBay = true;
                    break;

                case MessageType.TryBuyWelcome:
                    bForceDisplay = true;

                    if (_resources != null)
                    {
                        message = System.String.Format(_resources.GetString("String.MSG_TRYBUY_WELCOME"), Licensing.ProductName);
                    }

                    break;

                case MessageType.TryBuyWarning:

                    if (bshowWarning)
                    {
                        bForceDisplay = true;
                    }

                    if (_resources != null)
                    {
                        message = System.String.Format(_resources.GetString("String.MSG_TRYBUY_WARNING"), _remainingTrailPeriod);
                    }

                    break;

                case MessageType.TryBuyStop:
                    bForceDisplay = true;
                    if (_resources != null)
                    {

                        message = System.String.Format(_resources.GetString("String.MSG_TRYBUY_STOP"), _defaultTrail);
                        _remainingTrailPeriod = 0;
                    }

                    bTrynBay = true;

                    break;

                case MessageType.TryBuyPartialBuy:
                    bForceDisplay = true;
                    if (_resources != null)
                    {
                        message = _resources.GetString("String.MSG_TRYBUY_PARTIAL_BUY");
                    }

                    bTrynBay = true;
                    trialPeriod = true;

                    break;

                case MessageType.TryBuyBuy:
                    bForceDisplay = true;
                    if (_resources != null)
                    {
                        message = _resources.GetString("String.MSG_TRYBUY_BUY");
                    }

                    bTrynBay = true;
                    trialPeriod = false;

                    break;

                default:
                    break;

            }

            if (bForceDisplay)
            {
                TryandBuy trynBuy = new TryandBuy();
                trynBuy.Message = message;
                // Stop and buy prompts leave TrialPeriod and ExpiryPeriodRemaining unset; other
                // prompts show the rounded values, e.g. 720 total and 47 remaining give 30 and 2.
                if (bTrynBay == false)
                {
                    trynBuy.TrialPeriod = (int)_defaultTrail;
                    trynBuy.ExpiryPeriodRemaining = (int)_remainingTrailPeriod;
                }

                // Holds up to 2048 characters from native code and is reused for the update link;
                // whatever GetBuyURL leaves in btbFlag is passed on to GetUpdateURL.
                StringBuilder urlBuy = new StringBuilder(2048);
                int btbFlag = 0;
                SKCore.GetBuyURL( ref btbFlag, urlBuy);
                trynBuy.BuyURL = urlBuy.ToString();

                SKCore.GetUpdateURL(ref btbFlag, urlBuy);
                trynBuy.UpdateURL = urlBuy.ToString();

                trynBuy.ShowDialog();
            }
        }

    }
}

/*
 * Fills an LSSInitParam with product details, provider details and a port, then passes it to
 * StartLicenseServer in lscore.dll; Stop calls StopLicenseServer. The calls must run as
 * constructor, then InitProvideInfo, then Start. Any non-zero native result is thrown as a
 * LorritorLicensingException carrying that code.
 */
using System;
using LORRITOR.TALBEZO.Licensing.LsmApiInterop;

namespace LORRITOR.TALBEZO.Licensing
{
    /// <summary>
    /// This class starts and stops a license server described by the LSSInitParam interop struct.
    /// </summary>
    public class LsmServer
    {
        #region Private operations
        private LsmServer (uint productCode, string productName, string regKeyName, string logFileName)
        {
            _initParam = new LSSInitParam();
            _initParam.ProductCode = productCode;
            _initParam.ProductName = productName;
            _initParam.RegKeyName = regKeyName;
            _initParam.LogFileName = logFileName;
        }

        //initialize provider info within init parameter
        void InitProvideInfo(ProviderType type, string providerPath, string providerType)
        {
            _initParam.ProviderType = (uint)type;
            _initParam.ProviderPath = providerPath;
            _initParam.ProviderType = 1;
            _initParam.ProviderTypeName = providerType;

            // Start refuses to run until this flag is set, and nothing clears it afterwards.
            _setProvider = true;
        }

        //start licnese service
        void Start(uint portNum, bool bNoneBlocking)
        {
            // The port is written before the provider check, so a rejected Start still leaves it
            // in _initParam.
            _initParam.PortNumber = portNum;

            if (!_setProvider)
                throw new ArgumentException("Provider must be set first");

            uint hRes = Internal_LSMAPI.StartLicenseServer(_initParam, bNoneBlocking);
            if (0 != hRes)
                throw new LorritorLicensingException((LorritorLicensingException.Error)hRes, "Licensing error occred");
        }

        //Stop license service
        void Stop()
        {
            // No handle or parameter is passed, so nothing in this instance selects which server
            // stops.
            uint hRes = Internal_LSMAPI.StopLicenseServer();
            if (0 != hRes)
                throw new LorritorLicensingException((LorritorLicensingException.Error)hRes, "Licensing error occred"); 
        }

        #endregion

        #region Private Fields
        private LSSInitParam _initParam;
        private bool _setProvider = false;
        #endregion
    }
}

using System;
using LORRITOR.TALBEZO.Licensing.LsmApiInterop;

namespace LORRITOR.TALBEZO.Licensing
{
    /// <summary>
    /// This class provides managed wrapper for lsapi API
    /// Type of the instances of this class is MarshalByRefObject.
    /// </summary>
    public class LsmClient : MarshalByRefObject
    {
        #region Constructors
        /// <summary>
        /// Constructor, the connection shall later be inited through Init()
        /// </summary>
        public LsmClient()
        {
            // Until Init succeeds, the handle is zero and Close and the finalizer do nothing.
            _opened = false;
        }
        /// <summary>
        /// Construtor which make connection to lic server.
        /// </summary>
        /// <param name="serverName">This null to use default (local) server, or specify remote server name</param>
        /// <param name="port">license server's port</param>
        /// <param name="productCode">the product code</param>
        public LsmClient(string serverName, uint port, uint productCode)
        {
            // If the connection fails, CheckError throws out of the constructor and _opened stays
            // false, so the finalizer does not close a handle that was never opened.
            Init(serverName, port, productCode);
        }

        /// <summary>
        /// destructor
        /// </summary>
        ~LsmClient()
        {
            // Runs on the finalizer thread, so a connection never closed by the caller is released
            // here.
            if (_opened)
                Close();
        }
        #endregion

        #region Public operations

        /// <summary>
        /// This method inits the connection to lic server.
        /// </summary>
        /// <param name="serverName">This null to use default (local) server, or specify remote server name</param>
        /// <param name="port">license server's port</param>
        /// <param name="productCode">the product code</param>
        public void Init(string serverName, uint port, uint productCode)
        {
            this._uProductCode = productCode;
            this._serverName = serverName;
            // The product code and server name are stored before the call, so they keep the new
            // values even when the connection fails.
            uint hRes = Internal_LSMAPI.InitLsConnection(out _hConnection, port, serverName);
            CheckError(hRes);
            // Set only after CheckError passes, so a failed Init leaves no handle marked for
            // closing.
            _opened = true;
        }

        /// <summary>
        /// This method closes a establised connection to a Licensing Server. 
        /// This shall be call at end of use
        /// </summary>
        public void Close()
        {
            // The guard makes repeated Close calls harmless; the handle is passed by ref so the
            // native side can update it.
            if (_opened)
                Internal_LSMAPI.CloseLsConnection(ref _hConnection);
            _opened = false;
        }

        /// <summary>
        /// This method adds or removes a product license according to the product's registry key.
        /// </summary>
        public void AddOrRemoveLicense()
        {
            uint hRes = Internal_LSMAPI.LsAddOrRemoveLicense(_hConnection, _uProductCode);
            CheckError(hRes);
        }

        /// <summary>
        /// This method determines whether a feature is enabled.
        /// </summary>
        public bool IsFeatureEnabled(uint uFeatureNumber)
        {
            bool enabled = false;
            uint hRes = Internal_LSMAPI.LsIsFeatureEnabled(_hConnection, _uProductCode, uFeatureNumber, out enabled);
            CheckError(hRes);
            return enabled;
        }

        /// <summary>
        /// This method requests the licensing information on a specific feature.
        /// </summary>
        public LsmLicenseInfo GetLicenseInfo(uint uFeatureNumber)
        {
            LicenseInfo li = new LicenseInfo();
            // The native call is told the struct size in both the size argument and mySize, so
            // both must stay equal to the marshalled size of LicenseInfo.
            int size = System.Runtime.InteropServices.Marshal.SizeOf(li);
            uint infoSize = (uint)size;
            li.mySize = (uint)size;
            uint uLicenseInfo = infoSize;
            uint hRes = Internal_LSMAPI.LsGetLicenseInfo(_hConnection, _uProductCode, uFeatureNumber, uLicenseInfo, ref li);
            CheckError(hRes);
            LsmLicenseInfo lmli = new LsmLicenseInfo(li);
            return lmli;
        }

        /// <summary>
        /// This method increments the usage (current usage + 1) of a feature.
        /// </summary>
        public void IncrementFeatureUsage(uint uFeatureNumber)
        {
            uint hRes = Internal_LSMAPI.LsIncrementFeatureUsage(_hConnection, _uProductCode, uFeatureNumber);
            CheckError(hRes);
        }

        /// <summary>
        /// This method installs an LMF into a Time-Locked Licensing database.
        /// </summary>
        public void InsertLMF(string fileName, uint bNoErrorUi)
        {
            uint uLmfLen = 0;
            byte[] pLmf = null;

            //Get contents of the file
            if (!System.IO.File.Exists(fileName))
                throw new System.IO.FileNotFoundException();

            // The file is read whole into memory; files of 2 GB or more do not fit the int length
            // used by ReadBytes.
            System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            uLmfLen = (uint)stream.Length;
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            pLmf = reader.ReadBytes((int)stream.Length);

            // Passes the byte count taken from the stream length, which equals pLmf.Length for a
            // file read in full.
            InsertLMF(bNoErrorUi, uLmfLen, pLmf);
        }
        /// <summary>
        /// This method installs an LMF into a Time-Locked Licensing database.
        /// </summary>
        public void InsertLMF(uint bNoErrorUi, uint uLmfLen, byte[] pLmf)
        {
            uint hRes = Internal_LSMAPI.LsInsertLMF(_hConnection, _uProductCode, bNoErrorUi, uLmfLen, pLmf);
            CheckError(hRes);
        }
        /// <summary>
        /// This method installs an SLF into the Time-Locked Licensing database.
        /// </summary>
        public void InsertLicense(uint bNoErrorUi, string fileName)
        {
            uint uSlfLen = 0;
            byte[] pSlf = null;

            //Get contents of the file
            if (!System.IO.File.Exists(fileName))
                throw new System.IO.FileNotFoundException();
            System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            uSlfLen = (uint)stream.Length;
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            pSlf = reader.ReadBytes((int)stream.Length);

            // Same pattern as InsertLMF: the whole file is read and its length is passed alongside
            // the bytes.
            InsertLicense(bNoErrorUi, uSlfLen, pSlf);
        }
        /// <summary>
        /// This method installs an SLF into the Time-Locked Licensing database.
        /// </summary>
        public void InsertLicense(uint bNoErrorUi, uint uSlfLen, byte[] pSlf)
        {

            uint hRes = Internal_LSMAPI.LsInsertLicense(_hConnection, _uProductCode, bNoErrorUi, uSlfLen, pSlf);
            CheckError(hRes);
        }
        /// <summary>
        /// This method installs features to the device licensing database or the Software Licensing database.
        /// </summary>
        public void InstallFeatures(uint featureNumber, ref uint deviceCount, uint inputDataLen, byte[] inputData, ref uint userParam)
        {
            // deviceCount is passed to the native call by value, so the ref argument comes back
            // unchanged; only userParam can be updated.
            uint hRes = Internal_LSMAPI.LsInstallFeatures(_hConnection, _uProductCode, featureNumber, deviceCount, inputDataLen, inputData, ref userParam);
            CheckError(hRes);
        }
        /// <summary>
        /// This method uninstalls features from the device licensing database or the Software Licensing database.
        /// </summary>
        public void UninstallFeatures(uint featureNumber, uint deviceCount, uint inputDataLen, byte[] inputData, ref uint userParam)
        {
            uint hRes = Internal_LSMAPI.LsUninstallFeatures(_hConnection, _uProductCode, featureNumber, deviceCount, inputDataLen, inputData, ref userParam);
            CheckError(hRes);
        }

        /// <summary>
        /// This method removes an SLF from the Time-Locked Licensing database.
        /// </summary>
        public void RemoveLicense(string licenseId)
        {
            uint hRes = Internal_LSMAPI.LsDeleteLicense(_hConnection, _uProductCode, licenseId);
            CheckError(hRes);
        }
        /// <summary>
        /// This method sends a health packet of a server module to the library.
        /// </summary>
        public void SendHealthPacket()
        {
            uint hRes = Internal_LSMAPI.LsSendHealthPacket(_hConnection, _uProductCode);
            CheckError(hRes);
        }

        /// <summary>
        /// This method revokes or restores a specific feature.
        /// </summary>
        public void SetFeatureState(uint featureNumber, uint stateType, uint state)
        {
            uint uRes = Internal_LSMAPI.LsSetFeatureState(_hConnection, _uProductCode, featureNumber, stateType, state);
            CheckError(uRes);
        }
        /// <summary>
        /// This method shows a license information of the product.
        /// </summary>
        public void ShowStatus(uint featureNumber, bool trialEndMsg)
        {
            uint uRes = Internal_LSMAPI.LsShowStatus(_hConnection, _uProductCode, featureNumber, trialEndMsg);
            CheckError(uRes);
        }
        /// <summary>
        /// This method locks the Software Licensing database to prevent any other request from processing tasks simultaneously.
        /// </summary>
        public void LockServer(uint timeOut, ref uint waitStatus)
        {
            // waitStatus is passed by value, so the ref argument is not written by this call. A
            // zero handle means the lock was not taken.
            _lockSvr = Internal_LSMAPI.LsLockServer(_uProductCode, timeOut, waitStatus);
            if (_lockSvr == (System.IntPtr)0)
                throw new LorritorLicensingException(LorritorLicensingException.Error.E_ERROR_UNKNOWN, "Licensing error occred");
        }
        /// <summary>
        /// This method releases an exclusive lock of the Software Licensing database.
        /// </summary>
        public void ReleaseServer()
        {
            // Uses the handle saved by the last LockServer, so each lock must be released before
            // another is taken on this client.
            uint uRes = Internal_LSMAPI.LsReleaseServer(_uProductCode, _lockSvr);
            CheckError(uRes);
        }

        #endregion

        #region Public Properties

        public uint ProductCode
        {
            get { return _uProductCode; }
        }

        public string LicenseInfoXML
        {
            get
            {
                string szLicenseInfo = null;
                UInt64 memID = 0;
                // Native memory is freed before the error check, so it is released even when the
                // call fails.
                uint uRes = Internal_LSMAPI.LsGetLicenseInfoXMLEx(_hConnection, _uProductCode, ref szLicenseInfo, out memID);
                if (0 != memID)
                    Internal_LSMAPI.LsFreeMemory(memID);

                CheckError(uRes);
                // Throws NullReferenceException if the call succeeds but returns no string.
                return szLicenseInfo.ToString();
            }
        }

        public uint ProviderVersion
        {
            get
            {
                uint uVersion;
                uint hRes = Internal_LSMAPI.LsGetProviderVersion(_hConnection, _uProductCode, out uVersion);
                CheckError(hRes);
                return uVersion;
            }
        }

        public uint Version
        {
            get
            {
                uint uVersion;
                uint hRes = Internal_LSMAPI.LsGetVersion(_hConnection, out uVersion);
                CheckError(hRes);
                return uVersion;
            }
        }

        #endregion

        #region Private helpers
        private void CheckError(uint errorCode)
        {
            // Zero is success; any other code is cast straight to the exception's Error enum,
            // including codes it does not name.
            if (0 != errorCode)
                throw new LorritorLicensingException((LorritorLicensingException.Error)errorCode, "Licensing error occred");
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Zero stands for no connection and is what the native calls receive before Init.
        /// </summary>
        private System.IntPtr _hConnection = (System.IntPtr)0;
        private uint _uProductCode = 0;
        private string _serverName = null;
        private bool _opened = false;
        private System.IntPtr _lockSvr = (System.IntPtr)0;
        #endregion
    }
}

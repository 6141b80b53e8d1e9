/*
 * Adapts a group-licensing library to the license manager's provider interface. Init stores the
 * product code and creates the GroupLicensing object that every feature call reuses, so Init must
 * run first. Each feature query or change opens its own SQL connection, points the licensing
 * object at it, makes one library call and closes the connection in a finally block. The Verify
 * methods reject license files whose IDs differ from the fixed values GetProviderInfo reports.
 */
using System;
using System.Data.SqlClient;
using LORRITOR.Sitekeeper;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.ManagedInterface;
using LORRITOR.TALBEZO.Licensing;
using BELMEDOR.Grouping.Licensing;


namespace LORRITOR.Sitekeeper.LSProv
{
    // ************************************************************
    // Sitekeeper License Provider
    public class LSProv : ILsmProvider
    {
        /// <summary>
        /// Set only by Init; GetProviderInfo reports it as ProductCode, so it reads 0 until Init
        /// runs.
        /// </summary>
        private UInt32 _productCode = 0;
        private UInt32 _lsVersion = 0;
        /// <summary>
        /// Created by Init; the four database-backed feature methods dereference it, so calling any
        /// of them before Init throws NullReferenceException.
        /// </summary>
        private GroupLicensing _licensing = null;
    
        public LSProv()
        {
        }

        // ************************************************************
        public void Init(UInt32 productCode, UInt32 lsVersion)
        {

            _productCode = productCode;
            _lsVersion = lsVersion;

            _licensing = new GroupLicensing();

        }

        public void Load(string assemblyFile, string assemblyTypeName)
        {
        }


        // ************************************************************
        public void GetProviderInfo(out ILsmProviderInfo info)
        {
            // ProductType and LicenseID are both set to 2, which is the only product type and one
            // of the two license IDs (with 0) that VerifySLF and VerifyLMF accept.
            info = new LsmProviderInfo();

            info.StructVersion = 2; // V2 needs Version, Product type and Slf Id as well
            info.ProductName = Licensing.ProductName;
            info.ProductCode = _productCode;
            info.SLFDialogCaption = "Manage Sitekeeper Licenses";
            info.Version = 177;
            info.ProductType = 0x02; // All Machine ( 1 => User )
            info.LicenseID = 0x02;
        }


        // ************************************************************
        public void GetMesssageHandler(out ITrialMessageHandler handler)
        {
            handler = new TrialMessageHandler();
        }

        // ************************************************************
        public void RevokeFeature(UInt32 featureNumber, UInt32 count)
        {
            SqlConnection cnn;

            SKDBSettings dbSetting;
            // Each call builds settings and a new connection; Open sits outside the try, so if it
            // throws there is nothing to close and the licensing call is skipped.
            dbSetting = new SKDBSettings("", true);
            cnn = dbSetting.GetSqlConnection();
            cnn.Open();

            try
            {
                // Rebinds the shared licensing object to this call's connection, since any
                // connection it held from an earlier call was already closed.
                _licensing.SetDataSource(cnn, LORRITOR.Sitekeeper.SKDefs.Grouping.MachineChangeEventName);
                // The unsigned arguments are cast unchecked, so a value above Int32.MaxValue
                // reaches the library as a negative number, e.g. 4294967295 becomes -1.
                _licensing.RevokeFeatures((int)featureNumber, (int)count);
            }
            finally
            {
                cnn.Close();
            }

        }

        // ************************************************************
        public void RestoreRevokedFeature(UInt32 featureNumber, UInt32 count)
        {
            SqlConnection cnn;

            SKDBSettings dbSetting;
            dbSetting = new SKDBSettings("", true);
            cnn = dbSetting.GetSqlConnection();
            cnn.Open();

            try
            {
                _licensing.SetDataSource(cnn, LORRITOR.Sitekeeper.SKDefs.Grouping.MachineChangeEventName);
                _licensing.RestoreRevokedFeatures((int)featureNumber, (int)count);
            }
            finally
            {
                cnn.Close();
            }
        }


        // ************************************************************
        public UInt32 GetRevokedFeatureCount(UInt32 featureNumber)
        {
            SqlConnection cnn;

            SKDBSettings dbSetting;
            dbSetting = new SKDBSettings("", true);
            cnn = dbSetting.GetSqlConnection();
            cnn.Open();

            try
            {
                int revokeCount = 0;
                _licensing.SetDataSource(cnn, LORRITOR.Sitekeeper.SKDefs.Grouping.MachineChangeEventName);
                revokeCount = _licensing.GetRevokedFeatureCount((int)featureNumber);
                // Returning inside the try still runs the finally; a negative count from the
                // library wraps to a large unsigned value, e.g. -1 becomes 4294967295.
                return (UInt32)revokeCount;

            }
            finally
            {
                cnn.Close();
            }

        }
        // ************************************************************
        public UInt32 GetFeatureUsage(UInt32 featureNumber)
        {
            SqlConnection cnn;
            int usageCount = 0;

            SKDBSettings dbSetting;
            dbSetting = new SKDBSettings("", true);
            cnn = dbSetting.GetSqlConnection();
            cnn.Open();

            try
            {

                _licensing.SetDataSource(cnn, LORRITOR.Sitekeeper.SKDefs.Grouping.MachineChangeEventName);
                usageCount = _licensing.GetFeatureUsageCount((int)featureNumber);
            }
            finally
            {

                cnn.Close();
            }


            return (UInt32)usageCount;
        }

        public void InstallFeatures(UInt32 fatureUsage, ref UInt32 deviceCount, UInt32 inputDataLen, byte [] inputData, bool installAsrevoked ,ref UInt32 userParam)
        {

        }
         
        public void UninstallFeatures(UInt32 featureNumber, UInt32 deviceCount, UInt32 inputDataLen, byte[] inputData, ref UInt32 userParam)
        {
        }


        // ************************************************************
        public void VerifySLF(UInt32 productCode, UInt32 licenseID, UInt32 ProductType, UInt32 SLFVersion)
        {
            // Checks run in order and the first mismatch throws, e.g. licenseID 1 with ProductType
            // 3 reports the license ID error, not the product type error.
            if( (2 != licenseID) &&
                (0 != licenseID) )
            {
                throw new LorritorLicensingException(LorritorLicensingException.Error.LS_SLF_INVALID_LICENSEID, "License Error");
            }

            if (2 != ProductType)
            { 
                throw new LorritorLicensingException(LorritorLicensingException.Error.LS_SLF_INVALID_PRODTYPE, "License Error");
            }


            // Compared with the constant 2, not with the code stored by Init.
            if (2 != productCode)
            {
                throw new LorritorLicensingException(LorritorLicensingException.Error.LS_SLF_INVALID_PRODCODE, "License Error");
            }
        
        }

        // ************************************************************
        public void VerifyLMF(UInt32 productCode, UInt32 licenseID, UInt32 LMFVersion)
        {
            // Same license ID and product code rules as VerifySLF but with no product type check;
            // a bad license ID raises the same error code used for an SLF.
            if (2 != licenseID &&
                0 != licenseID)
            {
                throw new LorritorLicensingException(LorritorLicensingException.Error.LS_SLF_INVALID_LICENSEID, "License Error");
            }

            if (2 != productCode)
            {
                throw new LorritorLicensingException(LorritorLicensingException.Error.LS_SLF_INVALID_PRODCODE, "License Error");
            }
        }
    }
}

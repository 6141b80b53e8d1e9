/*
 * Keeps the diagnostic popup setting as an integer value under the Sitekeeper registry key in
 * HKEY_LOCAL_MACHINE. The owner name is ignored, so the setting is shared by every user of the
 * machine. A missing value reads as on.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.Share;

namespace LORRITOR.Sitekeeper.ManagedInterface
{
	public class SKUserConfig : MarshalByRefObject // Remoting
    {
        private const string SK_DIAG_PROPERTY  = "ShowDiagPopup";

        public SKUserConfig(string ownerName) {
		}

        public bool ShowDiagnosticPopup {
            get{
                // Defaults to 1, so the popup shows when the value is missing; any nonzero stored
                // value also reads as true.
                int status = 1;
                object val = this.ReadProperty(SK_DIAG_PROPERTY);
                if(val != null) {
                    // The unboxing cast requires the stored value to be a 32-bit integer.
                    status = (int) val;
                }
                return (status == 0) ? false : true;
            }
            set {
                int val = (value) ? 1 : 0;
                this.WriteProperty(SK_DIAG_PROPERTY, val);
            }
        }

        private object ReadProperty(
            string key
            )
        {
            RegistryKey reg = null;

            try {
                reg = Registry.LocalMachine.OpenSubKey(RegKey.Sitekeeper, false);
                return reg.GetValue(key);
            } finally {
                if(reg != null) {
                    reg.Close();
                }
            }
        }

        private void WriteProperty(
            string key,
            object val
            ) 
        {
            RegistryKey reg = null;

            try {
                // Opened writable, so the caller needs write access to the key.
                reg = Registry.LocalMachine.OpenSubKey(RegKey.Sitekeeper, true);
                reg.SetValue(key, val);
            } finally {
                if(reg != null) {
                    reg.Close();
                }
            }
        }

    }
}

/*
 * Holds one owner's stored credential for one domain. Load reads the user name and type flags from
 * the database row matched by this machine's server id, the owner logon and the domain, and marks
 * the credential saved when that user name is not blank. The setters record which fields changed,
 * and Save chooses its path from those flags. A set password sends the whole credential through
 * SKDB.AddDomainCredentialForUser; otherwise a changed type or user name is written in place, but
 * only after a successful Load. Validate checks the current values through SKDB.VerifyPassword
 * without storing anything.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.Share;
using Microsoft.Win32;

namespace LORRITOR.Sitekeeper.ManagedInterface
{
    /// <summary>
    /// Remoted callers get a proxy, so every member call runs in the hosting domain against this
    /// single instance's fields.
    /// </summary>
    public class Credential : MarshalByRefObject  // Remoting
    {
        private string _ownerLogonName;
        private string _domainName;
        private string _userName;
        private string _password;
        private CredentialType _type;
        /// <summary>
        /// True only after Load finds a row with a non-blank user name; it drives HasPermissionSet
        /// and allows the in-place update in Save.
        /// </summary>
        private bool _saved;
        /// <summary>
        /// Set only by the Password setter; while true, Save takes the full write path instead of
        /// the in-place update.
        /// </summary>
        private bool _dirty;                    // password changed
        private bool _typeChanged;              // type changed
        private bool _userNameChanged;          // userName changed

        /// <summary>
        /// Starts empty and Personal, with no flags set, until Load or the setters fill it.
        /// </summary>
        public Credential(string ownerName, string domainName)
        {
            _ownerLogonName = ownerName;
            _domainName = domainName;
            _userName = "";
            _password = "";
            _type = CredentialType.Personal;
        }
        public string DomainName
        {
            get
            {
                return _domainName;
            }
        }
        public string UserName 
        {
            get
            { 
                return _userName;
            }
            set
            { 
                _userName = value;
                _userNameChanged = true;
            }
        }
        public CredentialType Type
        {
            get
            { 
                return _type;
            }
            set
            { 
                _typeChanged = true;
                _type = value;
            }
        }

        /// <summary>
        /// Write-only, so the password is never read back from this object or from the database by
        /// Load.
        /// </summary>
        public string Password
        {
            set
            { 
                _dirty = true;
                _password = value;
            }
        }

        /// <summary>
        /// Adds a typed, length-limited parameter so caller values are sent as data rather than as
        /// SQL text.
        /// </summary>
        private void AddParameter(
            SqlCommand cmd,     // sql command
            string param,               // param name
            SqlDbType type,             // param data type
            int size,                   // param size
            object val                  // param value
            )
        {
            SqlParameter prm = cmd.Parameters.Add(param, type, size);
            prm.Value = val;
        }

        public bool HasPermissionSet() 
        {
            return _saved;
        }
        /// <summary>
        /// Only the values are emptied; the change flags and _saved are left as they are, so a
        /// later Save still follows them.
        /// </summary>
        public void Clear() 
        {
            _userName = "";
            _password = "";
        }

        /// <summary>
        /// save a valid credential
        /// </summary>
        public void Save() 
        {
            // if password dirty
            if(_dirty) 
            {
                // A nonzero return code is treated as failure, and _dirty then stays true so the
                // next Save tries the full write again.
                uint rc = SKDB.AddDomainCredentialForUser(
                    _ownerLogonName,
                    _domainName,
                    _userName,
                    _password,
                    (uint) _type);
                if(rc != 0) 
                {
                    throw new SKException(SKException.Error.AddDomainCredentialFailed);
                }
                // saved
                _dirty = false;
            } 
            else 
            {
                // With no new password, only an existing row can be updated; before Load finds a
                // row, a type or name change is not written.
                if (_typeChanged || _userNameChanged) {
                    if (_saved) {
                        UpdateCredentialType();
                    }
                }
            }
        }
        /// <summary>
        /// verify the credential
        /// </summary>
        /// <returns>error code</returns>
        public uint Validate()
        {
            // validate with selected type
            return SKDB.VerifyPassword(
                _domainName,
                _userName,
                _password,
                (uint) _type);
        }

        /// <summary>
        /// Fills the user name and type from the database and sets _saved; Save relies on this to
        /// decide whether it can update in place.
        /// </summary>
        internal void Load() 
        {
            SqlConnection db = null;
            SqlDataReader dr = null;

            try {
                string stmt = 
                    "SELECT  c.UserName,  c.Flags " +
                    "FROM  Credential as c,  SKUser as u " +
                    "WHERE  u.ServerID = " + GetServerId().ToString() + 
                    " AND  u.LogonName = @ownerLogonName " +
                    " AND  u.UserID = c.UserID " +
                    " AND  c.DomainName = @domainName "
                    ;
                
                // get user logon session's local database connection
                SKDBSettings db_settings = new SKDBSettings(_ownerLogonName, null);
                db = db_settings.GetSqlConnection();
                db.Open();
                SqlCommand cmd = new SqlCommand(stmt, db);

                this.AddParameter(cmd, "@ownerLogonName", SqlDbType.NVarChar, 83, this._ownerLogonName);
                this.AddParameter(cmd, "@domainName", SqlDbType.NVarChar, 41, this._domainName);

                dr = cmd.ExecuteReader();

                // Reset before reading, so a missing row leaves the credential reported as not
                // saved.
                _saved = false;
                
                if(dr.Read()) {
                    _userName = dr.GetString(0);
                    // Trimmed so a value holding only spaces counts as empty in the check below.
                    _userName = _userName.Trim();
                    // The Flags column is read as the credential type; Save and
                    // UpdateCredentialType write it back as the same number.
                    _type = (CredentialType) dr.GetInt32(1);
                    if(_userName.Length != 0) {
                        _saved = true;
                    }
                }
            } catch (SqlException) {
                throw new SKException(
                    SKException.Error.LoadDomainCredentailByUserNameFailed);
            } finally {
                if(dr != null) {
                    dr.Close();
                }
                if(db != null) {
                    db.Close();
                }
            }
        }

        private void UpdateCredentialType() 
        {
            SqlConnection db = null;

            try {
                // Builds the SET list from the change flags: with both set and a Type that casts
                // to 1, it becomes " Flags =1,  UserName = @userName ".
                string fields = "";
                if (_typeChanged) {
                    fields += " Flags =" + (uint) Type;
                }
                if (_userNameChanged) {
                    if (fields.Length != 0){
                        fields += ", ";
                    }
                    fields  += " UserName = @userName ";
                }
                
                // The row is matched on domain name and owner logon, so only this owner's row
                // for that domain is changed.
                string stmt = 
                    "update credential set " +
                    fields +
                    " where DomainName = @domainName " +
                    " AND UserID IN (SELECT u.UserID FROM SKUser as u " +
                    " WHERE u.ServerID = " + GetServerId().ToString() +
                    " AND u.LogonName = @ownerLogonName) ";
                SKDBSettings db_settings = new SKDBSettings(_ownerLogonName, null);
                db = db_settings.GetSqlConnection();
                db.Open();
                SqlCommand cmd = new SqlCommand(stmt, db);
                // The @userName parameter is added only when its placeholder is in the statement.
                if (_userNameChanged) {
                    this.AddParameter(cmd, "@userName", SqlDbType.NVarChar, 41, this._userName);
                }
                this.AddParameter(cmd, "@domainName", SqlDbType.NVarChar, 41, this._domainName);
                this.AddParameter(cmd, "@ownerLogonName", SqlDbType.NVarChar, 83, this._ownerLogonName);
                cmd.ExecuteNonQuery();
                // The flags are cleared only after the update runs without error, so a failed
                // update keeps them for the next Save.
                _userNameChanged = false;
                _typeChanged = false;
            } catch (SqlException) {
                throw new SKException(
                    SKException.Error.LoadDomainCredentailByUserNameFailed);
            } finally {
                if(db != null) {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Reads ServerID from the Sitekeeper key under HKEY_LOCAL_MACHINE; the unboxing cast needs
        /// the value stored as a 32-bit integer.
        /// </summary>
        private uint GetServerId()
        {
            RegistryKey reg = null;
            try {
                reg = Registry.LocalMachine.OpenSubKey(RegKey.Sitekeeper, false);
                int id = (int) reg.GetValue(RegKey.ServerID);
                return (uint)id;
            } finally {
                if(reg != null) {
                    reg.Close();
                }
            }
        }
    }
}

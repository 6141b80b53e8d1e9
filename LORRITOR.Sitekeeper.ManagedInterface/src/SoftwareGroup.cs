/*
 * Represents one software group row, found by its id in the database chosen by the owner and
 * configuration names. Load reads the name and publisher for the current id. Save passes the id,
 * publisher and name to the procSWGroupUpdate stored procedure, then keeps whatever id comes back
 * in the input/output parameter. Delete first uses CanDelete on the same connection to check that
 * no software row still refers to the group, and removes the group only when that count is zero.
 * Callers set SoftwareGroupID before calling Load or Delete.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.Share;
using Microsoft.Win32;

namespace LORRITOR.Sitekeeper.ManagedInterface
{
    public class SoftwareGroup : MarshalByRefObject    // Remoting
    {
        private const int NEW_SOFTWARE_ID = -1;
        /// <summary>
        /// Starts at -1 until a caller sets it or Save reads back an id from the procedure.
        /// </summary>
        private int			_softwareGroupId = -1;
		private string		_publisherName   = null;
        private string		_productName	 = null;
		private string		_ownerName       = null;
		private string		_configName		 = null;


        public SoftwareGroup(
            string ownerName,
            string configName
            ) 
        {
            _ownerName = ownerName;
            _configName = configName;
        }

        /// <summary>
        /// the software id
        /// </summary>
        public int SoftwareGroupID
        {
            set
            {
                _softwareGroupId = value;
            }
            get
            {
                return _softwareGroupId;
            }
        }

        /// <summary>
        /// the software product name
        /// </summary>
        public string Name
        {
            set
            {
                _productName = value;
            }
            get
            {
                return _productName;
            }
        }

        /// <summary>
        /// the software company ID
        /// </summary>
        public string Publisher
        {
            set
            {
                _publisherName = value;
            }
            get
            {
                return _publisherName;
            }
        }

        
        public void Load() 
        {
            SqlConnection db = null;
            SqlDataReader dr = null;

            try {
                // The owner and configuration names choose which database connection is used.
                SKDBSettings db_settings = new SKDBSettings(_ownerName, _configName);
                db = db_settings.GetSqlConnection();
                db.Open();
                string stmt =
                    "select name, publisher from softwaregroup where softwaregroupid = " + _softwareGroupId.ToString();
                SqlCommand cmd = new SqlCommand(stmt, db);
                dr = cmd.ExecuteReader();
                // With no matching row the name and publisher stay as they were; SQL errors
                // are passed on to the caller.
                if(dr.Read()) 
                {
                    _productName = dr.GetString(0);
                    _publisherName = dr.GetString(1);
                }
            } finally {
                if(dr != null) {dr.Close();}
                if(db != null) {db.Close();}
            }
        }

        public void Delete() 
        {
            SqlConnection db = null;
            try 
            {
                SKDBSettings db_settings = new SKDBSettings(_ownerName, _configName);
                db = db_settings.GetSqlConnection();
                db.Open();
                if (CanDelete(db))
                {
                    string stmt = "delete from softwaregroup where softwaregroupid = " + _softwareGroupId.ToString();
                    SqlCommand cmd = new SqlCommand(stmt, db);
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    // This SKException is not caught by the SqlException handler below, so the
                    // caller receives it with its message.
                    throw new SKException(SKException.Error.SoftwareGroupDeletionFailed,  "Not allowed to delete none empty group");
                }
            } catch (SqlException) {
                // SQL failures from the check or the delete are turned into a deletion error with
                // no message.
                throw new SKException(
                    SKException.Error.SoftwareGroupDeletionFailed);
            } finally {
                if(db != null) {db.Close();}
            }
        }
        /// <summary>
        /// save the softwaregroup
        /// </summary>
        public void Save() 
        {
            SqlConnection db = null;
            try {
                SKDBSettings db_settings = new SKDBSettings(_ownerName, _configName);
                db = db_settings.GetSqlConnection();
                db.Open();
                SqlCommand cmd = new SqlCommand("procSWGroupUpdate", db);
                cmd.CommandType = CommandType.StoredProcedure;
                // Declared InputOutput so the procedure can both receive the current id and return
                // one; the value is read back once the procedure has run.
                SqlParameter idPrm = cmd.Parameters.Add(new SqlParameter("@id", SqlDbType.Int, 0,
                    ParameterDirection.InputOutput, false,
                    ((System.Byte)(0)), ((System.Byte)(0)), "SoftwareGroupID",
                    DataRowVersion.Current, null));
                SqlParameter pubPrm =cmd.Parameters.Add("@publisher", SqlDbType.NVarChar, 256);
                SqlParameter namePrm =cmd.Parameters.Add("@name", SqlDbType.NVarChar, 256);
                idPrm.Value = _softwareGroupId;
                pubPrm.Value = _publisherName;
                namePrm.Value = _productName;
                cmd.ExecuteNonQuery();
                // Replaces the local id with the procedure's output, so later Load or Delete calls
                // use that id.
                _softwareGroupId = (int) idPrm.Value;

            } catch (SqlException) {
                throw new SKException(
                    SKException.Error.SoftwareGroupDeletionFailed);
            } finally {
                if(db != null) {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Runs on the caller's open connection and returns true only when no software row refers
        /// to this group id.
        /// </summary>
        private bool CanDelete(SqlConnection cnDb)
        {
            string stmt = "select count(*) from software where softwaregroupid = " + _softwareGroupId.ToString();
            SqlCommand cmd = new SqlCommand(stmt, cnDb);
            // ExecuteScalar returns the single count value, which is unboxed here as an int.
            int count = (int)cmd.ExecuteScalar();
            return (count == 0);
        }
    }
}

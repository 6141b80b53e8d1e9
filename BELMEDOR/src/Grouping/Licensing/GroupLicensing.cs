/*
 * Keeps per-machine feature licences as bit flags in a Machine table: it revokes or restores one
 * feature on a limited number of machines and counts machines by that feature's state.
 * SetDataSource must be called first, with an already open connection, because updates begin a
 * transaction on it directly. Every update goes through ExecuteUpdate, which runs it in a
 * ReadCommitted transaction and pulses the named SystemEvent when rows changed. With no connection
 * set, updates and counts return 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using BELMEDOR.Share.Data;
using BELMEDOR.Grouping.Share.Threading;

namespace BELMEDOR.Grouping.Licensing
{
	/// <summary>
	/// Summary description for GroupLicensing.
	/// </summary>
	public class GroupLicensing : MarshalByRefObject, IDisposable
	{
		private const string GROUP_DATASTORE_CHANGED_EVENT_NAME = "LORRITOR.Grouping.GroupDataStoreChanged";

		private SystemEvent _systemMachineDataStoreChangeEvent = null;
		private SqlConnection _sqlConn = null;
		/// <summary>
		/// When a derived class sets this to false, SetDataSource creates no SystemEvent.
		/// </summary>
		protected bool _enableInterProcessDataChangedEvent = true;
		private string _machineSystemChangedEventName = string.Empty;

		public GroupLicensing ()
		{
		}

        public void SetDataSource(SqlConnection conn, string machineChangedEventName)
		{
			_sqlConn = conn;
			if (machineChangedEventName == null)
			{
				// A null name falls back to one built from the server and database, so instances
				// on the same data store derive the same event name.
				machineChangedEventName = "MachineChangedEventName~" + GetDataStoreName(conn);
			}

			if (_enableInterProcessDataChangedEvent)
			{
				InitSystemDataChangedEvent(machineChangedEventName);
			}
		}

		/// <summary>
		/// Feature n maps to bit n-1, so feature 3 gives mask 4 and EnabledFeatures is ANDed with
		/// ~4, which is -5. Only the newest machines, up to count, that have the bit both
		/// associated and enabled lose it. A feature of 0 or less changes nothing.
		/// </summary>
		public int RevokeFeatures(int feature, int count)
        {
			if (feature <= 0) return 0;
			
			int revokedFeature = 1 << (feature - 1);
			
			string sqlText = "update Machine set EnabledFeatures = EnabledFeatures & " + (~revokedFeature) +
				", UpdatedTime = current_timestamp" +
				" where MachineID in (select top " + count + " MachineID from Machine where (EnabledFeatures & AssociatedFeatures & " +
				revokedFeature + ") = " + revokedFeature + " order by CreatedTime desc, MachineID desc)";
			return ExecuteUpdate(sqlText);
		}
		
		/// <summary>
		/// Works as the reverse of RevokeFeatures: it sets the bit again on up to count of the
		/// oldest machines whose feature is associated but disabled, so the earliest machines
		/// regain it first.
		/// </summary>
		public int RestoreRevokedFeatures(int feature, int count)
        {
			if (feature <= 0) return 0;

			int revokedFeature = 1 << (feature - 1);
			
			string sqlText = "update Machine set EnabledFeatures = EnabledFeatures | " + revokedFeature +
				", UpdatedTime = current_timestamp" +
				" where MachineID in (select top " + count + " MachineID from Machine where (AssociatedFeatures & " +
				revokedFeature + ") = " + revokedFeature + " and (EnabledFeatures & AssociatedFeatures & " +
				revokedFeature + ") = " + 0 + " order by CreatedTime asc, MachineID asc)";
			return ExecuteUpdate(sqlText);
		}

		/// <summary>
		/// Counts machines that have the feature's bit set in both AssociatedFeatures and
		/// EnabledFeatures.
		/// </summary>
		public int GetFeatureUsageCount(int feature)
        {
			int revokedFeature = 1 << (feature - 1);
			
			string sqlText = "select count(*) from machine where (associatedfeatures & enabledfeatures & " +
				revokedFeature + ") = " + revokedFeature;
			return GetSqlCount(sqlText);
		}
		
		/// <summary>
		/// Counts machines with the feature associated but its enabled bit cleared, which is the
		/// set RestoreRevokedFeatures draws from.
		/// </summary>
		public int GetRevokedFeatureCount(int feature)
        {
			int revokedFeature = 1 << (feature - 1);
			
			string sqlText = "select count(*) from machine where (associatedfeatures & " +
				revokedFeature + ") = " + revokedFeature + " and (associatedfeatures & enabledfeatures & " +
				revokedFeature + ") = 0";
			return GetSqlCount(sqlText);
		}

		protected int GetSqlCount(string sql)
		{
			if (_sqlConn == null) return 0;
			return SqlHelper.GetSqlInt(new SqlCommand(sql, _sqlConn));
		}
		
		protected string GetDataStoreName(SqlConnection conn)
		{
			string serverName = SqlHelper.GetServerName(conn.ConnectionString);
			string dbName = SqlHelper.GetDatabaseName(conn.ConnectionString);
			// Yields "server:database", the database alone when no server name is found, or
			// "Undefined" when neither is found.
			string dataStoreName = ((serverName != null) && (dbName != null)) ? (serverName + ":" + dbName) : (dbName!=null?(dbName):("Undefined"));
			return dataStoreName;
		}

		private void InitSystemDataChangedEvent(string machineChangedEventName)
        {
			if (_systemMachineDataStoreChangeEvent != null)
			{
				// With the same name the existing event is kept; otherwise the old event is
				// disposed before its replacement is created.
				if (_machineSystemChangedEventName.Equals(machineChangedEventName)) return;
				_systemMachineDataStoreChangeEvent.Dispose();
				_systemMachineDataStoreChangeEvent = null;
			}

			_machineSystemChangedEventName = machineChangedEventName;
			_systemMachineDataStoreChangeEvent = new SystemEvent(machineChangedEventName, false);
			_systemMachineDataStoreChangeEvent.Create();
		}

		private int ExecuteUpdate(string sql)
		{
			if (_sqlConn == null) return 0;

			SqlTransaction tran = _sqlConn.BeginTransaction(IsolationLevel.ReadCommitted);						
			SqlCommand cmd = new SqlCommand(sql, _sqlConn, tran);

			int count = 0;			
			try
			{
				count = cmd.ExecuteNonQuery();
				
				tran.Commit();
			}
			catch (System.Exception e)
			{
				// Rolls back so a failed statement leaves no partial change, then rethrows to the
				// caller.
				tran.Rollback();
				throw e;
			}
			
			// Only an update that touched rows signals the event; a zero-row update stays silent.
			if (count > 0)
			{
				this._systemMachineDataStoreChangeEvent.Pulse(); // for interprocess synchronization between multiple instances of services
			}
            
			return count;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

        /// <summary>
        /// Releases the event and clears its name; the SQL connection is left to the caller that
        /// supplied it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_systemMachineDataStoreChangeEvent != null)
                {
                    _systemMachineDataStoreChangeEvent.Dispose();
                }
                _machineSystemChangedEventName = null;
                _systemMachineDataStoreChangeEvent = null;
            }
        }
    }
}

/*
 * Reports the state of the Sitekeeper database and engine through read-only properties. Each
 * property recomputes its answer on every get, with no caching. The database checks use settings
 * built from an empty owner name and true: they read the registry settings, open a connection, or
 * hand off to SKDBConfig. EngineActive counts ScheduleTask rows whose status is Running. A
 * SqlException makes DatabaseAccessible and EngineActive return false, and other exceptions reach
 * the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LORRITOR.Sitekeeper.SKDefs;
using LORRITOR.Sitekeeper.Share;
using Microsoft.Win32;

namespace LORRITOR.Sitekeeper.ManagedInterface
{
    public class SKSystemStatus : MarshalByRefObject // Remoting
    {
        public SKSystemStatus()
        {
        }

        /// <summary>
        /// Is the database configured
        /// </summary>
        public bool DatabaseConfigured
        {
            get
            {
                SKDBSettings db_settings = new SKDBSettings("", true);
                return db_settings.LoadFromRegistry();
            }
        }// DatabaseConfigured

        /// <summary>
        /// Is the database accessible
        /// </summary>
        public bool DatabaseAccessible
        {
            get
            {
                bool status = false;
                SqlConnection db = null;

                try {
                    SKDBSettings db_settings = new SKDBSettings("", true);
                    db = db_settings.GetSqlConnection();
                    db.Open();
                    // Reachable is not enough: a server whose version string lacks this prefix is
                    // also reported as not accessible.
                    status = db.ServerVersion.ToString().StartsWith("08.00");
                    db.Close();
                } catch (SqlException) {
                    status = false;
                } finally {
                    // Runs after the Close in the try as well; closing an already closed
                    // SqlConnection does nothing.
                    if(db != null) {db.Close();}
                }
                return status;
            }
        }

        /// <summary>
        /// If the database is the default Sitekeeper database
        /// </summary>
        public bool SitekeeperDatabase
        {
            get
            {
                SKDBConfig db_config_tool = new SKDBConfig();
                return db_config_tool.IsMyDatabase(null);
            }
        }

        /// <summary>
        /// If the database needs to be migrated
        /// </summary>
        public bool MigrationRequired
        {
            get
            {
                SKDBConfig db_config_tool = new SKDBConfig();
                return db_config_tool.MigrationRequired(null);
            }
        }
        /// <summary>
        /// Is the Sitekeeper Engine active
        /// </summary>
        public bool EngineActive
        {
            get
            {
                bool engineUp = false;
                SqlConnection db = null;
                SqlDataReader dr = null;
                try {
                    SKDBSettings db_settings = new SKDBSettings("", true);
                    db = db_settings.GetSqlConnection();
                    db.Open();
                    string stmt = "select count(*) from ScheduleTask where TaskStatus = " + ((int)TaskStatus.Running);
                    SqlCommand cmd = new SqlCommand(stmt, db);
                    dr = cmd.ExecuteReader();
                    // If the query returns no row, this nonzero start value stays and the engine
                    // is reported active.
                    int count = 100;
                    if(dr.Read()) {
                        count = dr.GetInt32(0);
                    }
                    // One or more running tasks counts as active; a SqlException skips this line
                    // and leaves engineUp false.
                    engineUp = (count == 0) ? false : true;
                } catch (SqlException) {
                } finally {
                    if(dr != null) {dr.Close();}
                    if(db != null) {db.Close();}
                }
                return engineUp;
            }
        }

    }
}

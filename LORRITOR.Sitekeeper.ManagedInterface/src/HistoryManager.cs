/*
 * Deletes one history record for the owner and configuration given at construction, through the
 * procDeleteHistory stored procedure on a connection from SKDBSettings. SQL errors are rethrown as
 * SKException with InvalidInput and the full exception text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LORRITOR.Sitekeeper.Share;

namespace LORRITOR.Sitekeeper.ManagedInterface
{
	public class HistoryManager:MarshalByRefObject
	{
		string _ownerName;
		string _configName;
		public HistoryManager(string ownerName,string configName)
		{
			_ownerName=ownerName;
			_configName=configName;
		}

	
		public void DeleteHistory(int historyID)
		{
			SqlConnection _conn=null;
			try
			{
				// Only zero is refused, and it is refused before any connection is made; other
				// ids, negative ones included, reach the procedure.
				if(0==historyID)
					throw new SKException(SKException.Error.InvalidInput,"Invalid paramater");
				SKDBSettings dbconf=new SKDBSettings(_ownerName,_configName);
				_conn=dbconf.GetSqlConnection();
				SqlCommand sqlcmd=new SqlCommand("procDeleteHistory",_conn);
				sqlcmd.CommandType = CommandType.StoredProcedure;
				SqlParameter inparam=sqlcmd.Parameters.Add("@historyID",SqlDbType.Int);
				inparam.Value=historyID;
				_conn.Open();

				sqlcmd.ExecuteNonQuery();
			}
			catch(SqlException ex)
			{
				string message=ex.ToString();
				throw new SKException(SKException.Error.InvalidInput,message);
			}
			finally
			{
				if(null!=_conn)
				{
					_conn.Close();
				}
			}

		}

	}
}

/*
 * Loads and stores a login's full name and company name in the userinfo table. Rows are keyed by
 * the user ID found in skuser for the owner's logon name. The constructor calls Refresh at once,
 * which fills _ownerId along with both names. Save relies on that ID and chooses insert or update
 * by counting the existing userinfo rows for it. Each call opens and closes its own connection
 * from SKDBSettings.
 */
using System;
using LORRITOR.Sitekeeper.Share;
using System.Data.SqlClient;

namespace LORRITOR.Sitekeeper.ManagedInterface
{
	public class UserInfo : MarshalByRefObject
	{
		private string _ownerName;
		private int _ownerId;
		private string _configName;

		private string _firstName;
		private string _lastName;

		private string _fullName;
		private string _companyName;

		public string FullName
		{
			get
			{
				return _fullName;
			}
			set
			{
				_fullName = value;
			}
		}

		public string CompanyName
		{
			
			get
			{
				return _companyName;
			}
			set
			{
				_companyName = value;
			}
		}

		/// <summary>
		/// Construction already queries the database; a SqlException surfaces as SKException with
		/// E_FAIL.
		/// </summary>
		public UserInfo(string ownerName, string configName)
		{
			_ownerName =  ownerName;
			_configName = configName;
			Refresh();
		}

		private string FirstName
		{
			get
			{
				return _firstName;
			}
			set
			{
				_firstName = value;
			}
		}

		private string LastName
		{
			get
			{
				return _lastName;
			}
			set
			{
				_lastName = value;
			}
		}

		public void Save()
		{
			SqlConnection cnDb = null;
			SqlDataReader reader = null;
			try
			{
				SKDBSettings dbSettings = new SKDBSettings(_ownerName, _configName);
				cnDb = dbSettings.GetSqlConnection();
				cnDb.Open();

				// Zero rows for this user ID means a first save, so a row is inserted; otherwise
				// the existing row is updated.
				int rows = GetRowCount(cnDb);
				string query;
				if(rows == 0)
				{
					query = " insert into userinfo " + 
						" ( UserId, FullName, CompanyName ) " +
						" values ( " + _ownerId.ToString() + " , @fullName , @companyName ) ";
				}
				else
				{
					query = " update userinfo " +
						" set FullName = @fullName" +
						",  CompanyName = @companyName" +
						"  where UserId = " + _ownerId.ToString();
				}

				SqlCommand cmd = new SqlCommand(query, cnDb);
				// Null names are stored as empty strings rather than NULL.
				cmd.Parameters.AddWithValue("@fullName", _fullName ?? "");
				cmd.Parameters.AddWithValue("@companyName", _companyName ?? "");
				rows = cmd.ExecuteNonQuery();

			}
			catch(SqlException ex)
			{
				throw new SKException(SKException.Error.E_FAIL, ex.Message);
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
				if(cnDb != null)
				{
					cnDb.Close();
				}
			}

		}

		public void Refresh()
		{
			SqlConnection cnDb = null;
			SqlDataReader reader = null;
			try
			{
				// The left join keeps users with no userinfo row, and their null columns become
				// empty strings below; if no skuser row matches, all fields keep their values.
				string startQuery = " select skuser.UserID, userinfo.FullName, userinfo.CompanyName " +
					" from skuser " +
					" left join userinfo " +
					" on skuser.userid = userinfo.userid " +
					" where skuser.LogonName = @ownerName";

				SKDBSettings dbSettings = new SKDBSettings(_ownerName, _configName);
				cnDb = dbSettings.GetSqlConnection();
				cnDb.Open();

				SqlCommand cmd = new SqlCommand(startQuery, cnDb);
				cmd.Parameters.AddWithValue("@ownerName", _ownerName ?? "");
				reader = cmd.ExecuteReader();
				if(reader.Read())
				{
					_ownerId = reader.GetInt32(0);
					_fullName = !reader.IsDBNull(1) ? reader.GetString(1) : "";
					_companyName = !reader.IsDBNull(2) ? reader.GetString(2) : "";
				}
			}
			catch(SqlException ex)
			{
				throw new SKException(SKException.Error.E_FAIL, ex.Message);
			}
			finally
			{
				if(reader != null)
				{
					reader.Close();
				}
				if(cnDb != null)
				{
					cnDb.Close();
				}

			}		
			
		}

		/// <summary>
		/// Counts userinfo rows for _ownerId on the caller's open connection and closes its reader,
		/// so the caller can run the next command on that same connection.
		/// </summary>
		private int GetRowCount(SqlConnection cnDb)
		{

			SqlDataReader reader = null;

			int count = 0;
			try
			{
				string startQuery = "select count(*) from userinfo where userinfo.UserID = " + _ownerId.ToString() ;

				SqlCommand cmd = new SqlCommand(startQuery, cnDb);
				reader = cmd.ExecuteReader();
				if(reader.Read())
				{

					count = reader.GetInt32(0);

				}

			}
			finally
			{
				if(reader != null)
					reader.Close();
			}

			return count;
		}
	}
}

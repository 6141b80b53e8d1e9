/*
 * Holds one license record in memory and stores it in SQL Server, while the URL properties ask the
 * native SKCore library for trial and purchase details. Callers set the properties, then Save
 * sends them all to procSaveLicenseInfo and takes back the id the procedure leaves in @licenseId,
 * so a later Delete removes that row. Reading BuyURL or UpdateURL refreshes the try-and-buy flag
 * as a side effect, and BuyURL also refreshes the remaining trial hours. TryAndBuy and
 * RemainingTrialHours report whatever the last of those reads set, or false and 0 before any read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LORRITOR.Sitekeeper.Share;

namespace LORRITOR.Sitekeeper.ManagedInterface
{
	public class LicenseManager:MarshalByRefObject
	{
		int _licesnseId=-1;
		int _remainingHours=0;
		int _softwareGroupId=0;
		int _numberOfLicenses=0;
		string _licensee="";
		string _reseller="";
		DateTime _purchaseDate=DateTime.Now;
		DateTime _expireDate=DateTime.Now;
		string _serialNumber="";
		string _licenseType="";
		string _notes="";
		bool _tryBuy=false;
		string _ownerName;
		string _configName;

		public int LicenseId{get{return _licesnseId;}
							set{_licesnseId=value;}}
		public int SoftwareGroupId{get{return _softwareGroupId;}
									set{_softwareGroupId=value;}}
		public int NumberOfLicenses{get{return _numberOfLicenses;}
									set{_numberOfLicenses=value;}}
		public string Licensee{get{return _licensee;}
									set{_licensee=value;}}
		public string Reseller{get{return _reseller;}
									set{_reseller=value;}}
		public DateTime PurchaseDate	{get{return _purchaseDate;}
									set{_purchaseDate=value;}}
		public DateTime ExpireDate	{get{return _expireDate;}
									set{_expireDate=value;}}
		public string SerialNumber	{get{return _serialNumber;}
									set{_serialNumber=value;}}
		public string LicenseType	{get{return _licenseType;}
									set{_licenseType=value;}}
		public string Notes	{get{return _notes;}
									set{_notes=value;}}

		public LicenseManager(string ownerName,string configName)
		{
			_ownerName=ownerName;
			_configName=configName;
			_licesnseId=-1;
			_softwareGroupId=0;
			_numberOfLicenses=0;
			_licensee="";
			_reseller="";
			_purchaseDate=DateTime.Now;
			_expireDate=DateTime.Now;
			_serialNumber="";
			_licenseType="";
			_notes="";
		}

	
		public void Save()
		{
			SqlConnection _conn=null;
			try
			{
				SKDBSettings dbconf=new SKDBSettings(_ownerName,_configName);
				_conn=dbconf.GetSqlConnection();
				SqlCommand sqlcmd=new SqlCommand("procSaveLicenseInfo",_conn);
				sqlcmd.CommandType = CommandType.StoredProcedure;
				// @licenseId is InputOutput, so the current id goes in and whatever value the
				// procedure writes into it is copied back into _licesnseId after execution.
				SqlParameter outparam=sqlcmd.Parameters.Add(new SqlParameter("@licenseId",SqlDbType.Int,0,ParameterDirection.InputOutput,false,0,0,"LicenseId",DataRowVersion.Default,null));
				outparam.Value=this.LicenseId;
				SqlParameter inparam1=sqlcmd.Parameters.Add("@softwareGroupID",SqlDbType.Int);
				inparam1.Value=this.SoftwareGroupId;
				SqlParameter inparam2=sqlcmd.Parameters.Add("@numberOfLicense",SqlDbType.Int);
				inparam2.Value=this.NumberOfLicenses;
				SqlParameter inparam3=sqlcmd.Parameters.Add("@licensee",SqlDbType.NVarChar,128);
				inparam3.Value=this.Licensee;
				SqlParameter inparam4=sqlcmd.Parameters.Add("@reseller",SqlDbType.NVarChar,128);
				inparam4.Value=this.Reseller;
				SqlParameter inparam5=sqlcmd.Parameters.Add("@purchaseDate",SqlDbType.DateTime);
				inparam5.Value=this.PurchaseDate;
				SqlParameter inparam6=sqlcmd.Parameters.Add("@expireDate",SqlDbType.DateTime);
				inparam6.Value=this.ExpireDate;
				SqlParameter inparam7=sqlcmd.Parameters.Add("@serialNumber",SqlDbType.NVarChar,128);
				inparam7.Value=this.SerialNumber;
				// Each text parameter has a fixed size: 128 characters for licensee, reseller and
				// serial, 32 for the type as fixed-length NChar, and 256 for the notes.
				SqlParameter inparam8=sqlcmd.Parameters.Add("@licenseType",SqlDbType.NChar,32);
				inparam8.Value=this.LicenseType;
				SqlParameter inparam9=sqlcmd.Parameters.Add("@notes",SqlDbType.NVarChar,256);
				inparam9.Value=this.Notes;
				_conn.Open();

				sqlcmd.ExecuteNonQuery();
				_licesnseId=(int)outparam.Value;
			}
			catch(SqlException ex)
			{
				string message=ex.ToString();
				throw new SKException(SKException.Error.SaveLicenseError,message);
			}
			finally
			{
				if(null!=_conn)
				{
					_conn.Close();
				}
			}
		}
		public void Delete()
		{
			SqlConnection _conn=null;
			try
			{
				SKDBSettings dbconf=new SKDBSettings(_ownerName,_configName);
				_conn=dbconf.GetSqlConnection();
				_conn.Open();

				// This check runs after the connection is opened, so even an unsaved license (-1)
				// needs a reachable database before InvalidInput is thrown; finally closes the
				// connection in both cases.
				if(_licesnseId==-1)
					throw new SKException(SKException.Error.InvalidInput);

				string sql="delete from licenses where licenseid = @licenseId";
				SqlCommand sqlcmd = new SqlCommand(sql, _conn);
				sqlcmd.Parameters.Add("@licenseId",SqlDbType.Int).Value=_licesnseId;
				sqlcmd.ExecuteNonQuery();
			}
			catch(SqlException)
			{
				// Any SQL failure becomes InvalidInput, and the original message is not kept.
				throw new SKException(SKException.Error.InvalidInput);
			}
			finally
			{
				if(null!=_conn)
				{
					_conn.Close();
				}
			}
		}

		public string BuyURL{
			get{
				// GetLSInfo writes the URL into this 2048-character buffer and is given no
				// separate length, so the capacity is the only limit it sees.
				StringBuilder builder=new StringBuilder(2048);
				int bTryAndBuy=0;
				SKCore.GetLSInfo(ref bTryAndBuy,ref _remainingHours,builder);
				// Any value other than 1 counts as false.
				_tryBuy=bTryAndBuy==1?true:false;
				return builder.ToString();
			}
		}
		public string UpdateURL
		{
			get
			{
				StringBuilder builder=new StringBuilder(2048);
				int bTryAndBuy=0;
				SKCore.GetUpdateURL(ref bTryAndBuy,builder);
				_tryBuy=bTryAndBuy==1?true:false;
				return builder.ToString();
			}
		}

		public bool TryAndBuy{
			get{
				return _tryBuy;
			}
		}
		public int RemainingTrialHours{
			get{
				return _remainingHours;
			}
		}
	}
}

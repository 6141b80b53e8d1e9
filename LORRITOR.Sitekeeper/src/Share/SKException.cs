/*
 * Defines an exception type for the Sitekeeper code that hands its base class a message, a numeric
 * error code and that code's enum name, all taken from the nested Error enum; it can also carry an
 * inner exception and be restored through serialization.
 */
namespace LORRITOR.Sitekeeper.Share {
	#region
	using System;
	using System.Runtime.Serialization;
	#endregion

	[Serializable()]
	public class SKException : BELMEDOR.Share.Exception.BaseException {
		#region nested class defined...
		public enum Error : int
		{
			/// <summary>
			/// The codes start at 0x02000000, and each following member without an explicit value
			/// counts up by one, so LOAD_SETTING_FAILED is 0x02000001.
			/// </summary>
			SITEKEEPER_ERROR = unchecked((int)0x02000000),            //基底錯誤
			LOAD_SETTING_FAILED,				//讀取當前資料所有系統參數失敗
			SAVE_SETTING_FAILED,				//儲存當前系統參數原則的所有系統參數失敗
			SQL_LOAD_DBLIST_FAILED,			//取得可用的資料庫清單
			SERVICES_BROWSE_FAILED,			//瀏覽此主機的SQLSERVER服務
			CREATE_DB_FAILED,				//建立新資料庫
			MIGRATE_DB_FAILED,				//轉移資料庫
			SQL_LOAD_MULTIDB_FAILED,			//讀取 資料庫多重群組
			SQL_SAVE_MULTIDB_FAILED,			//儲存 資料庫多重群組
			REG_LOAD_DBSETTING_FAILED,			//在登錄檔的連線設定中取得資料
			PERMISSION_LOAD_FAILED,			//讀取當次登入之使用者權限
			PERMISSION_ADD_FAILED,			//新增使用者權限
			LICESNSE_SAVE_FAILED,				//儲存使用者授權
			SOFTWAREINFO_SAVE_FAILED,			//儲存產品資訊
			SOFTWAREINFO_DELETE_FAILED,		//刪除產品資訊
			UNKNOWN,							//未知原因的錯誤
			InvalidInput,
			SoftwareGroupDeletionFailed,
			// Names the server objects use for the codes above.
			ErrorUpdateRegistry						= SAVE_SETTING_FAILED,
			ErrorCannotBrowserDB					= SQL_LOAD_DBLIST_FAILED,
			ErrorMSDENotInstalled					= SERVICES_BROWSE_FAILED,
			ErrorFailCreateDB						= CREATE_DB_FAILED,
			ErrorCannotMigrateDatabase				= MIGRATE_DB_FAILED,
			ErrorUnableLoadFromRegistry				= SQL_LOAD_MULTIDB_FAILED,
			ErrorUnableSaveToRegistry				= SQL_SAVE_MULTIDB_FAILED,
			ErrorDBSettingsNotLoaded				= REG_LOAD_DBSETTING_FAILED,
			ErrorCannotLogonToDB					= PERMISSION_LOAD_FAILED,
			/// <summary>
			/// Two names here share PERMISSION_LOAD_FAILED's value, so catching code cannot tell
			/// them apart by number.
			/// </summary>
			LoadDomainCredentailByUserNameFailed	= PERMISSION_LOAD_FAILED,
			AddDomainCredentialFailed				= PERMISSION_ADD_FAILED,
			SaveLicenseError						= LICESNSE_SAVE_FAILED,
			E_DB_FAILED								= SOFTWAREINFO_SAVE_FAILED,
			E_INTERNAL_ERROR						= SOFTWAREINFO_DELETE_FAILED,
			E_FAIL									= UNKNOWN,
		}
		#endregion
		/// <summary>
		/// When several enum names share one value, ToString may return any of those names, so the
		/// stored name may not be the alias passed in.
		/// </summary>
		public					SKException(Error error, string message) : base( message, (int)error, error.ToString() ) { }			
		public					SKException(Error error, string message, Exception inner) :	base( message,inner, (int)error, error.ToString() ) { }
		public					SKException(Error error) : base( "**Unspecified error**", (int)error, error.ToString() ) { }
		/// <summary>
		/// Without an Error argument, the code falls back to the base SITEKEEPER_ERROR value.
		/// </summary>
		public					SKException(string message) : base( message, (int)Error.SITEKEEPER_ERROR, Error.SITEKEEPER_ERROR.ToString() ) { }
		/// <summary>
		/// Deserialization calls this constructor and hands the saved state to the base class.
		/// </summary>
		public					SKException(SerializationInfo info, StreamingContext context) :base(info, context) { }
	}
}

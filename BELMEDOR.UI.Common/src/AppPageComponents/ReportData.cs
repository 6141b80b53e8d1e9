/*
 * Holds a report's group id, live-data flag and descriptive text in a mutable object whose
 * properties read and write their backing fields directly, with no checks.
 */
namespace BELMEDOR.UI.Common.AppPageComponents
{
	public class ReportData
	{
		#region Private Card Definitions


		/// <summary>
		/// Protected, so subclasses can set these fields without the properties; the id starts at 0
		/// and the strings at null until assigned.
		/// </summary>
		protected int				_groupId;
		protected string			_reportName					= null;
		protected string			_historyName				= null;
		protected string			_reportTypeName				= null;
		protected string			_reportTypeDisplayName		= null;
		protected string			_reportDescription			= null;
		protected string			_preparedBy					= null;
		protected string			_companyName				= null;

		#endregion
		/// <summary>
		/// Starts as true, so a new instance uses live data unless a caller sets UseLiveData to
		/// false.
		/// </summary>
		protected bool				_useLiveData				= true;

		/// <summary>
		/// Does no work; all starting values come from the field initializers above.
		/// </summary>
		public ReportData()
		{

		}


		#region Public Card Definitions


		public int GroupId
		{
			get
			{
				return _groupId;
			}
			set
			{
				_groupId = value;
			}
		}
		public bool UseLiveData
		{
			get
			{
				return _useLiveData;
			}
			set
			{
				_useLiveData = value;
			}
		}
		/// <summary>
		/// Like the other string properties, keeps whatever it is given, null or empty included.
		/// </summary>
		public string ReportName
		{
			get
			{
				return _reportName;
			}
			set
			{
				_reportName = value;
			}
		}


		public string HistoryName
		{
			get
			{
				return _historyName;
			}
			set
			{
				_historyName = value;
			}
		}


		public string ReportTypeName
		{
			get
			{
				return _reportTypeName;
			}
			set
			{
				_reportTypeName = value;
			}
		}


		public string ReportTypeDisplayName
		{
			get
			{
				return _reportTypeDisplayName;
			}
			set
			{
				_reportTypeDisplayName = value;
			}
		}


		public string ReportDescription
		{
			get
			{
				return _reportDescription;
			}
			set
			{
				_reportDescription = value;
			}
		}


		public string PreparedBy
		{
			get
			{
				return _preparedBy;
			}
			set
			{
				_preparedBy = value;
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


		#endregion
	}
}

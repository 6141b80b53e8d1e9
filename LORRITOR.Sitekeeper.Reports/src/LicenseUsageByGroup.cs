/*
 * Lists, for each software group, the summed license usage of its inventory and each license
 * recorded for it. A two-part union query returns a 'U' usage row per group and 'L' rows for its
 * licenses, sorted so that a group's U row comes before its L rows. WriteXmlElementData writes
 * group elements from either kind of row and license elements from L rows only. The constructor
 * builds an optional hidden and legacy filter from the flags and appends it to both selects before
 * calling base.InitQuery.
 */
using System;
using System.Text;
using System.Xml;
using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.Reports
{
	/// <summary>
	/// Summary description for LicenseUsageByGroup.
	/// </summary>
	/// 
	public class LicenseUsageByGroup : AbstractXmlReport
	{
		[Flags]
		public enum ReportTypeEnum
		{
			HIDDEN_NO		= 0x0001,
			HIDDEN_YES		= 0x0002,
			HIDDEN_ALL		= HIDDEN_NO | HIDDEN_YES,
			LEGACY_NO		= 0x0004,
			LEGACY_YES		= 0x0008,
			LEGACY_ALL		= LEGACY_NO | LEGACY_YES,
		}

		/// <summary>
		/// Both selects return 12 columns read by position. A U row carries the group name at 3 and
		/// the usage at 4, so SoftwareGroupName and UsageCount alias Licensee and LicenseID on
		/// those ordinals.
		/// </summary>
		private enum ColumnEnum
		{
			Sequence = 0,
			SourceType,
			SoftwareGroupID,
			Licensee,
			LicenseID,
			NumberOfLicenses,
			Reseller,
			PurchaseDate,
			ExpireDate,
			SerialNumber,
			LicenseType,
			Notes,
			
			SoftwareGroupName = (int) Licensee,
			UsageCount = (int) LicenseID
		}

		private const uint LEGACY_APPLICATION = 4;
		private const int NODE_DATA_SIZE = 256;

		//
		// Used to build the XMLReportData tag that shows in the XslData node.
		//
		//		Name				AttributeName			AttributeType
		//		data				root					node
		//		data/				group					node
		//		data/				license					node
		//
		private static readonly object [,] XmlConfigInfo =
			{
				{
					"G", // node name					       row
					null, // parent name					row        col
					ColumnEnum.SoftwareGroupID, // key index		col
					null
				},
				{
					"L", // node name
					"G", // parent name
					ColumnEnum.SourceType, // key index
					"L" // Key character
				},
				{
					"le", // node name
					"L", // parent name
					ColumnEnum.LicenseID, // key index
					null
				}
			};

		/// <summary>
		/// Summary description for LicenseUsageByGroup.
		/// </summary>
		public LicenseUsageByGroup( int flags, string user, string configName )
			: base( XmlConfigInfo )
		{
			_dataNodeSize = NODE_DATA_SIZE;

			StringBuilder sb = new StringBuilder( 160 );

			//
			// Set up the filter condition based on the configuration
			//

			if ( (flags & (int)(ReportTypeEnum.HIDDEN_YES | ReportTypeEnum.HIDDEN_NO)) != (int)ReportTypeEnum.HIDDEN_ALL )
			{
				if ( ( flags & (int)ReportTypeEnum.HIDDEN_YES ) > 0 )
				{
					sb.Append( "and s.ExclusionState = 1" );
				} // if
				else if ( ( flags & (int)ReportTypeEnum.HIDDEN_NO ) > 0)
				{
					sb.Append( "and s.ExclusionState = 0" );
				} // else if
			} // if

			// With both legacy bits or neither, the clause stays empty. A single bit yields a test
			// of LEGACY_APPLICATION in s.Flags.
			if ( (flags & (int)(ReportTypeEnum.LEGACY_YES | ReportTypeEnum.LEGACY_NO)) != (int)ReportTypeEnum.LEGACY_ALL )
			{
				if ( (flags & (int)ReportTypeEnum.LEGACY_YES) > 0 )
				{
					sb.Append( "and s.Flags & " ).Append( LEGACY_APPLICATION ).Append( " > 0" );
				} // if
				else if ( (flags & (int)ReportTypeEnum.LEGACY_NO) > 0 )
				{
					sb.Append( "and s.Flags & " ).Append( LEGACY_APPLICATION ).Append( " = 0" );
				} // else if
			} // if

			// The U select inner-joins software and inventory, so a group appears only when some
			// software in it that passes the filter has inventory rows. It sums LicenseUsage over
			// all of those rows with no HistoryID condition. Ordering by group ID, Seq and column
			// 4 puts a group's U row before its L rows, and the L rows are sorted by licensee.
			string queryStr = "select 1 Seq, 'U' SourceType, sg.SoftwareGroupID, sg.Name, sum(si.LicenseUsage) UsageCount, "
				+ "null, null, null, null, null, null, null "
				+ "from SoftwareGroup sg, Software as s, Sinventory as si "
				+ "where s.SoftwareGroupID = sg.SoftwareGroupID and si.SoftwareID = s.SoftwareID "
				+ sb.ToString()
				+ " group by sg.SoftwareGroupID, sg.Name "

				+ "union "

				+ "select all 2, 'L' SourceType, sg.SoftwareGroupID, l.Licensee, l.LicenseID, l.NumberOfLicenses, "
				+ "l.Reseller, l.PurchaseDate, l.ExpireDate, l.SerialNumber, l.LicenseType, l.Notes "
				+ "from Licenses as l, SoftwareGroup as sg, Software as s, Sinventory as si "
				+ "where sg.SoftwareGroupID = s.SoftwareGroupID and l.SoftwareGroupID = sg.SoftwareGroupID "
				+ sb.ToString()
				+ " order by 3, 1, 4";

			base.InitQuery( queryStr, user, configName );
		}

		protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
		{
			char sourceType = _sqlReader.GetString( (int)ColumnEnum.SourceType )[0];

			// Both U and L rows write the group elements here. An L row supplies an empty name and
			// usage "0", because its columns 3 and 4 hold license data.
			if ( colNo == (int)ColumnEnum.SoftwareGroupID )
			{
				xmlw.WriteElementString( "id",	_sqlReader.GetInt32( (int)ColumnEnum.SoftwareGroupID ).ToString() );
				xmlw.WriteElementString( "n", (sourceType == 'U') ? GetString((int)ColumnEnum.SoftwareGroupName) : String.Empty);
				xmlw.WriteElementString( "lu", (sourceType == 'U') ? _sqlReader.GetInt32((int)ColumnEnum.UsageCount).ToString() : "0");
			} // if
			else if ( (sourceType == 'L') && (colNo == (int)ColumnEnum.LicenseID ) )
			{
				// License elements are written once, at the LicenseID column of an L row. Notes
				// goes out under the tag "n".
				xmlw.WriteElementString( "id", _sqlReader.GetInt32( (int)ColumnEnum.LicenseID ).ToString() );
				xmlw.WriteElementString( "nl", GetInt32String((int)ColumnEnum.NumberOfLicenses));
				xmlw.WriteElementString( "li", GetString((int)ColumnEnum.Licensee ) );
				xmlw.WriteElementString( "re", GetString((int)ColumnEnum.Reseller ) );
				xmlw.WriteElementString( "pd", GetSqlDateTimeString((int)ColumnEnum.PurchaseDate));
				xmlw.WriteElementString( "ed", GetSqlDateTimeString((int)ColumnEnum.ExpireDate));
				xmlw.WriteElementString( "sn", GetString((int)ColumnEnum.SerialNumber ) );
				xmlw.WriteElementString( "lt", GetString((int)ColumnEnum.LicenseType ) );
				xmlw.WriteElementString( "n", GetString((int)ColumnEnum.Notes ) );
			} // else if
		}
	}
}

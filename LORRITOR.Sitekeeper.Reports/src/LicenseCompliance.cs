/*
 * Builds a license-compliance report for each software group. One SQL query unions three kinds of
 * row: a summary row per group, a row for each of its software entries, and a row for each of its
 * licenses. WriteXmlElementData turns each row into XML elements according to its SourceType
 * letter. The constructor first turns the hidden and legacy flag bits into an extra SQL condition,
 * then passes the finished query to base.InitQuery. The three column enums overlay the same result
 * positions, so the SourceType of a row decides which enum applies, and XmlConfigInfo names the
 * node for each kind and its parent.
 */
using System;
using System.Text;
using System.Xml;
using LORRITOR.Sitekeeper.SKDefs;

// ########################################################################

namespace LORRITOR.Sitekeeper.Reports
{
	// ########################################################################

	public class LicenseCompliance:AbstractXmlReport
	{
		/// <summary>
		/// Callers pass these bits in the int flags argument. For each pair, setting both bits or
		/// neither adds no filter, and setting one bit restricts the software rows to that side.
		/// </summary>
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
		/// Zero-based ordinals of the 'G' summary select. Positions 0 to 4 are shared by all three
		/// selects, so P and L rows also read SourceType and Publisher through this enum.
		/// </summary>
		private enum ColumnEnum
		{
			Sequence = 0,
			SourceType,
			SoftwareGroupID,
			SortCol,
			Publisher,
			SoftwareGroupName,
			UsageCount,
			NumLicenses,
			NumSoftware,
		}

		/// <summary>
		/// Ordinals of the 'P' select from position 5 on. SoftwareID is 6, the column a P row is
		/// written on, and position 8 is a null placeholder.
		/// </summary>
		private enum SoftwareColumnEnum
		{
			DisplayName = 5,
			SoftwareID,
			ExclusionState,
			NotUsed2,
			VersionString,
		}

		/// <summary>
		/// Ordinals of the 'L' select from position 5 on. LicenseID is also 6, and these values
		/// must stay in step with the select list, because every read is by position.
		/// </summary>
		private enum LicensesColumnEnum
		{
			Licensee = 5,
			LicenseID,
			NumLicenses,
			NotUsed,
			Reseller,
			SerialNumber,
			LicenseType,
			Notes,
			PurchaseDate,
			ExpireDate
		}

		/// <summary>
		/// Only inventory rows with this HistoryID count toward UsageCount.
		/// </summary>
		private const uint HISTORY_ID = 0;
		private const uint LEGACY_APPLICATION = 4;
		private const int NODE_DATA_SIZE = 256;

		//
		// Used to build the XMLReportData tag that shows in the XslData node.
		//
		//		Name				AttributeName			AttributeType
		//		data				root					node
		//		data/				group					node
		//		data//software		software				node
		//		data///license		license					node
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
					"P", // node name
					"G", // parent name
					ColumnEnum.SourceType, // key index
					"P" // Key character
				},
				{
					"L", // node name
					"G", // parent name
					ColumnEnum.SourceType, // key index
					"L" // Key character
				},
				{
					"pe", // node name
					"P", // parent name
					SoftwareColumnEnum.SoftwareID, // key index
					null
				}
				,
				{
					"le", // node name
					"L", // parent name
					LicensesColumnEnum.LicenseID, // key index
					null
				}
			};

		// ************************************************************************

		public LicenseCompliance( int flags, string user, string configName )
			: base( XmlConfigInfo )
		{
			_dataNodeSize = NODE_DATA_SIZE;

			StringBuilder sb = new StringBuilder( 160 );

			//
			// Set up the filter condition based on the configuration
			//

			if ( ( flags & (int)(ReportTypeEnum.HIDDEN_YES | ReportTypeEnum.HIDDEN_NO) ) != (int)ReportTypeEnum.HIDDEN_ALL )
			{
				// Reached when exactly one bit of the pair is set, or none. With none set, neither
				// branch matches and no condition is added.
				if ( ( flags & (int)ReportTypeEnum.HIDDEN_YES ) > 0 )
				{
					sb.Append( "and s.ExclusionState = 1" );
				} // if
				else if ( ( flags & (int)ReportTypeEnum.HIDDEN_NO ) > 0)
				{
					sb.Append( "and s.ExclusionState = 0" );
				} // else if
			} // if

			// Same pattern for the legacy bits. With flags = LEGACY_YES (8), the masked value 8
			// differs from 12, so the clause requires bit LEGACY_APPLICATION to be set in s.Flags.
			if ( (flags & (int)ReportTypeEnum.LEGACY_ALL) != (int)ReportTypeEnum.LEGACY_ALL )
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

			// Three selects of 15 columns each are unioned. Every row of a group gets the same
			// SortCol (the publisher, or Inventory.SortString when it is null or empty, then ':'
			// and the group ID), so ordering by SortCol, Seq and name puts the group's G row
			// first, then its P rows, then its L rows. The filter extends the G select's outer
			// join condition, so groups with no matching software still get a row. It is also
			// copied, with 's.' changed to 's2.', into the UsageCount subquery. NumLicenses,
			// NumSoftware and the L select ignore it.
			string queryStr = "select 1 Seq, 'G' SourceType, sg.SoftwareGroupID, "
				+ "isnull(nullif(sg.Publisher, ''), '" + Inventory.SortString + "') + ':' + convert(varchar, sg.SoftwareGroupID) as SortCol, "
				+ "isnull(nullif(sg.Publisher, ''), '" + Inventory.SortString + "') Publisher, sg.Name, "
				+ "isnull( (select sum(si2.LicenseUsage) from Machine m, SoftwareGroup as sg2, Software as s2"
				+ ", Sinventory as si2"
				+ " where sg2.SoftwareGroupID = sg.SoftwareGroupID and s2.SoftwareGroupID = sg2.SoftwareGroupID"
				+ " and si2.SoftwareID = s2.SoftwareID"
				+ " and si2.MachineID = m.MachineID and si2.HistoryID = " + HISTORY_ID
				+ " " + sb.ToString().Replace( "s.", "s2." ) + " ), 0) as UsageCount, "
				+ "isnull( (select sum(l2.NumberOfLicenses) from Licenses l2"
				+ " where l2.SoftwareGroupID = sg.SoftwareGroupID ), 0) as NumLicenses, "
				+ "isnull( (select count(*) from Software as s2"
				+ " where s2.SoftwareGroupID = sg.SoftwareGroupID ), 0) as NumSoftware, "

				// extra columns not referenced in this query
				+ "null, null, null, null, null, null "

				+ "from SoftwareGroup sg left outer join Software as s on sg.SoftwareGroupID = s.SoftwareGroupID "
				+ sb.ToString()
				+ " group by sg.SoftwareGroupID, sg.Publisher, sg.Name "

				+ "union "
				+ "select all 2, 'P' SourceType, sg.SoftwareGroupID, "
				+ "isnull(nullif(sg.Publisher, ''), '" + Inventory.SortString + "') + ':' + convert(varchar, sg.SoftwareGroupID) as SortCol, "
				+ "isnull(nullif(s.Publisher, ''), '" + Inventory.SortString + "') Publisher, s.DisplayName, "
				+ "s.SoftwareID, s.ExclusionState, null, s.VersionString, null, null, null, null, null "
				+ "from SoftwareGroup as sg, Software as s "
				+ "where s.SoftwareGroupID = sg.SoftwareGroupID "
				+ sb.ToString()

				+ " union "
				+ "select all 3, 'L' SourceType, sg.SoftwareGroupID, "
				+ "isnull(nullif(sg.Publisher, ''), '" + Inventory.SortString + "') + ':' + convert(varchar, sg.SoftwareGroupID) as SortCol, "
				+ "isnull(nullif(sg.Publisher, ''), '" + Inventory.SortString + "') Publisher, "
				+ "l.Licensee,  l.LicenseID, l.NumberOfLicenses, null, l.Reseller, l.SerialNumber, l.LicenseType, l.Notes, "
				+ "l.PurchaseDate, l.ExpireDate "
				+ "from SoftwareGroup sg, Licenses l "
				+ "where l.SoftwareGroupID = sg.SoftwareGroupID "
				+ "order by 4, 1, 6";

			base.InitQuery( queryStr, user, configName );
		}

		protected override void WriteXmlElementData(XmlTextWriter xmlw, int colNo, object colData)
		{
			// The first character of SourceType picks which enum's layout the current row follows.
			char sourceType = _sqlReader.GetString( (int)ColumnEnum.SourceType )[0];

			switch ( sourceType )
			{
				case 'G':
					switch ( colNo )
					{
						// A G row writes all group elements at the SoftwareGroupID column. Usage,
						// license and software counts come from subqueries wrapped in isnull, so
						// an empty group yields 0 instead of null.
						case (int)ColumnEnum.SoftwareGroupID:
							xmlw.WriteElementString( "id", _sqlReader.GetInt32( (int)ColumnEnum.SoftwareGroupID ).ToString() );
							xmlw.WriteElementString( "n", GetString((int)ColumnEnum.SoftwareGroupName));
							xmlw.WriteElementString( "lu", _sqlReader.GetInt32((int)ColumnEnum.UsageCount).ToString());
							xmlw.WriteElementString( "nl", GetInt32String((int)ColumnEnum.NumLicenses));
							xmlw.WriteElementString( "ns", GetInt32String((int)ColumnEnum.NumSoftware));
							xmlw.WriteElementString( "pb", GetString((int)ColumnEnum.Publisher));
							break;
					}//End OF switch
					break;

				case 'P':
					// Only the SoftwareID column produces output for a P row; every other colNo
					// writes nothing.
					if (colNo == (int)SoftwareColumnEnum.SoftwareID)
					{
						int exclEnum = GetInt32((int)SoftwareColumnEnum.ExclusionState);

		                // ExclusionState 1 is written as 'H'; 0 or any other value becomes 'N'.
		                char hiddenYesNo = (exclEnum == 1 ? 'H' : 'N');

						xmlw.WriteElementString("id", _sqlReader.GetInt32((int)SoftwareColumnEnum.SoftwareID).ToString());
						xmlw.WriteElementString("pb", _sqlReader.GetString((int)ColumnEnum.Publisher));
						xmlw.WriteElementString("fn", _sqlReader.GetString((int)SoftwareColumnEnum.DisplayName));
						xmlw.WriteElementString("v", _sqlReader.GetString((int)SoftwareColumnEnum.VersionString));
						xmlw.WriteElementString("es", hiddenYesNo.ToString());
					}//End OF if
					break;

				case 'L':
					// LicenseID shares ordinal 6 with SoftwareID, but the SourceType switch keeps
					// the two layouts apart.
					if (colNo == (int)LicensesColumnEnum.LicenseID)
					{
						xmlw.WriteElementString( "id", _sqlReader.GetInt32( (int)LicensesColumnEnum.LicenseID ).ToString() );

						xmlw.WriteElementString( "li", GetString((int)LicensesColumnEnum.Licensee ) );
						xmlw.WriteElementString( "nl", GetInt32((int)LicensesColumnEnum.NumLicenses ).ToString());
						xmlw.WriteElementString( "re", GetString((int)LicensesColumnEnum.Reseller ) );
						xmlw.WriteElementString( "sn", GetString((int)LicensesColumnEnum.SerialNumber ) );
						xmlw.WriteElementString( "lt", GetString((int)LicensesColumnEnum.LicenseType ) );
						xmlw.WriteElementString("nt", GetString((int)LicensesColumnEnum.Notes));
						xmlw.WriteElementString("pd", GetSqlDateTimeString((int)LicensesColumnEnum.PurchaseDate));
						xmlw.WriteElementString("ed", GetSqlDateTimeString((int)LicensesColumnEnum.ExpireDate));
					}//End OF if
					break;
			}//End Of Switch
		}
	}
}

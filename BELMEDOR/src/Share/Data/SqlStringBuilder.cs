using System.Data; 
using System.Text;

namespace BELMEDOR.Share.Data
{
    #region SqlStringBuilder

    /// <summary>
    /// The SqlStringBuilder class has some static methods that are helpful when
    /// generating sql statements from a DataSet or a DataTable.
    /// </summary>
    public class SqlStringBuilder
    {        
        /// <summary>
        /// Builds a SQL select statement using
        /// a DataTable.  Make sure that the table has a complete schema.
        /// </summary>
        /// <param name="table">Data table.  Make sure it has a schema.</param>
        /// <returns></returns>
        public static string BuildSelect(DataTable table)
        {
            return ( BuildSelectBuff ( table, null, null ).ToString() );
        }

        /// <summary>
        /// Builds a SQL select statement using
        /// a DataTable.  Make sure that the table has a complete schema.
        /// </summary>
        /// <param name="table">Data table.  Make sure it has a schema.</param>
        /// <param name="filter">WHERE clause conditions without the WHERE keyword.  
        /// Example: UPPER( negotiation_name ) like 'JUNIT0008%'</param>
        /// <returns></returns>
        public static string BuildSelect(DataTable table, string filter)
        {
            return ( BuildSelectBuff ( table, null, filter ).ToString() );
        }

        /// <summary>
        /// Builds a SQL select statement using
        /// a DataTable.  Make sure that the table has a complete schema.
        /// </summary>
        /// <param name="table">Data table.  Make sure it has a schema.</param>
        /// <param name="tableAlias">Alias for the table.  Use this a tables that are
        /// aliased and when calling a join.</param>
        /// <param name="filter">WHERE clause conditions without the WHERE keyword.  
        /// Example: UPPER( negotiation_name ) like 'JUNIT0008%'</param>
        /// <returns></returns>
        public static string BuildSelect(DataTable table, string tableAlias, string filter)
        {
            return ( BuildSelectBuff ( table, tableAlias, filter ).ToString() );
        }


        private static StringBuilder BuildSelectBuff(DataTable table, string tableAlias, string filter)
        {
            // preallocate for most of what we need
            int filterSize = filter != null ? filter.Length + 10 : 0;
            // The capacity assumes about 25 characters per column, plus the filter and the " WHERE
            // " keyword. It only sizes the buffer and never limits the output.
            StringBuilder strBld = new StringBuilder(
                ( table.Columns.Count * 25 ) + filterSize );

            strBld.Append ( "SELECT " );

            // first the columns
            foreach ( DataColumn col in table.Columns )
            {
                if (tableAlias != null)
                {
                    // Each column is qualified with the alias, and the same alias follows the
                    // table name, so the statement can be used inside joins.
                    strBld.Append(tableAlias).Append('.');
                }
                strBld.Append ( col.ColumnName ).Append(',');
            }
            // This removes the trailing comma. A table with no columns would instead cut off the
            // space after SELECT.
            strBld.Length -= 1;

            // next the table
            strBld.Append ( " FROM " ).Append ( table.TableName );
            if (tableAlias != null)
            {
                strBld.Append(' ').Append(tableAlias);
            }

            // if there is a filter, append it (the where clause)
            if ( filter != null && filter.Length > 0 )
            {
                strBld.Append ( " WHERE " ).Append ( filter );
            }
            return ( strBld );
        }

    }
    #endregion SqlStringBuilder
}

using System;
using System.Data.SqlClient; 


namespace BELMEDOR.Share.Data
{
	/// <summary>
	/// Useful routines for accessing database data.
	/// </summary>
	public class SqlHelper
	{
        /// <summary>
        /// Gets an int value from a sql statement that returns one value.
        /// </summary>
        /// <param name="cmd">Will throw an exception if the query itself is bad.</param>
        /// <returns></returns>
        public static int GetSqlInt(SqlCommand cmd)
        {
            int retVal = 0;
            SqlDataReader reader = null;

            try
            {
                reader = cmd.ExecuteReader();

                if (reader.Read() == true)
                {
                    // The cast only works when the first column is a SQL int. Other numeric types
                    // throw InvalidCastException.
                    retVal = (int) reader[0];
                }
                else
                {
                    // An empty result is an error here and not 0, so callers can tell a missing
                    // row from a zero value.
                    throw new RowNotFoundException(cmd.CommandText);
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close ();
                }
            }
            return (retVal);
        }


        /// <summary>
        /// Gets the server without initial slashes from a SqlConnection.
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static string GetServerName ( SqlConnection conn )
        {
            return ( GetServerName ( conn.ConnectionString ) );
        }

        /// <summary>
        /// Gets the server name from a connection string.
        /// </summary>
        /// <param name="connStr"></param>
        /// <returns></returns>
        public static string GetServerName ( string connStr )
        {
            // The "server" keyword is checked first, and "data source" is used only when it is
            // absent.
            string ret = GetConnectionStringElement ( connStr, "server" );
            if (ret == null)
            {
                ret = GetConnectionStringElement ( connStr, "data source" );
            }

            return ( ret );
        }

        /// <summary>
        /// Gets the database from a SqlConnection.
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static string GetDatabaseName ( SqlConnection conn )
        {
            return ( GetDatabaseName ( conn.ConnectionString ) );
        }

        /// <summary>
        /// Gets the database name from a connection string.
        /// </summary>
        /// <param name="connStr"></param>
        /// <returns></returns>
        public static string GetDatabaseName ( string connStr )
        {
            string ret = GetConnectionStringElement ( connStr, "database" );
            if ( ret == null )
            {
                ret = GetConnectionStringElement ( connStr, "initial catalog" );
            }

            return ( ret );
        }

        #region internal methods

        private static string GetConnectionStringElement ( string connStr, string key )
        {
            string ret = null;

            // The match is case-insensitive and has no word boundaries, so "server=" also matches
            // inside a longer key that ends in "server=". The first match wins.
            int startIdx = connStr.IndexOf( key + "=", StringComparison.OrdinalIgnoreCase );
            if ( startIdx > -1 )
            {
                // The index moves to the '=' and the search for ';' starts there. The extra
                // increment then skips the '=': in "Server=abc;", the value starts at 7 and ends
                // before index 10, giving "abc".
                startIdx += key.Length;
                int endIdx = connStr.IndexOf( ";", startIdx );
                startIdx ++;
                // A key with nothing after '=' at the end of the string gives null. A value is
                // returned with its spaces untouched.
                if (startIdx < connStr.Length )
                {
                    if ( endIdx > -1 )
                    {
                        ret = connStr.Substring( startIdx, endIdx - startIdx );
                    }
                    else
                    {
                        ret = connStr.Substring( startIdx );
                    }
                }
            }
            return ret;
        }

        #endregion internal methods
    }
}

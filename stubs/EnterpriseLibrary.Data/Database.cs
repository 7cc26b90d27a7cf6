// Stand-in for Enterprise Library's Data block: only the members the pages call, handing on to MySqlConnector.
using System.Data;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        /// <summary>
        /// Description   : Database on the given connection string (the caller passes true for that)
        /// </summary>
        public static Database CreateDatabase(string connectionString, bool isConnectionString)
        {
            return new Database(connectionString);
        }
    }

    public class Database
    {
        string connectionString;

        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Description   : Runs the stored procedure with the values in the order given, returns its result
        /// </summary>
        public DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues)
        {
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand command = connection.CreateCommand())
            {
                string[] names = new string[parameterValues.Length];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = "@p" + i;
                    // Binds values by position as @p0, @p1; Enterprise Library instead discovers
                    // the procedure's parameters, which this stub does not.
                    command.Parameters.AddWithValue(names[i], parameterValues[i]);
                }
                command.CommandText = "CALL " + storedProcedureName + "(" + string.Join(", ", names) + ")";
                DataSet dsResult = new DataSet();
                new MySqlDataAdapter(command).Fill(dsResult);
                return dsResult;
            }
        }
    }
}

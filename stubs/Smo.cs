// Stand-in for SMO and SQL Server together, built with -p:Stubs=true:
// a host is a folder, a database the SQLite file of that name in it.
using Microsoft.Data.Sqlite;
using System.IO;

namespace Microsoft.SqlServer.Management.Common
{
    public record ServerConnection(string Host, string User, string Password);
}

namespace Microsoft.SqlServer.Management.Smo
{
    public record Server(Common.ServerConnection Connection)
    {
        public DatabaseCollection Databases => new DatabaseCollection(Connection.Host);
    }

    public record DatabaseCollection(string Folder)
    {
        public Database this[string name] => new Database(Path.Combine(Folder, name));
    }

    public record Database(string FileName);

    public class ScriptingOptions
    {
        public bool WithDependencies, ContinueScriptingOnError, ScriptBatchTerminator, ToFileOnly;
        public string FileName;
    }

    public class Transfer(Database database)
    {
        public bool CopyAllTables, CopyAllUsers, CopyAllSequences, CopySchema, CopyAllXmlSchemaCollections, PreserveLogins, CopyAllUserDefinedDataTypes, CopyAllLogins, CopyData;
        public ScriptingOptions Options = new ScriptingOptions();

        /// <summary>
        /// This stub writes only each SQLite table's CREATE text, honouring just FileName and
        /// ScriptBatchTerminator, and returns nothing. SMO's ScriptTransfer follows all options and
        /// returns a StringCollection.
        /// </summary>
        public void ScriptTransfer()
        {
            using var connection = new SqliteConnection($"Data Source={database.FileName};Mode=ReadOnly");
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = "SELECT sql FROM sqlite_master WHERE type = 'table'";
            using var reader = command.ExecuteReader();
            using var writer = File.CreateText(Options.FileName);
            while (reader.Read())
            {
                writer.WriteLine(reader.GetString(0));
                if (Options.ScriptBatchTerminator)
                {
                    writer.WriteLine("GO");
                }
            }
        }
    }
}

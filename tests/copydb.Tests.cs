/*
 * Builds a SQLite file named db in a temporary folder, holding one table whose two columns carry
 * different collations. It then runs the copydb program's entry point with that folder as host, a
 * user, a password, the database name and an output path, and checks the script written there.
 */
#:package xunit.v3@3.2.2
#:project ../src/VELTENEXDataToDwConvert/Source/Entity/externalScript

using Microsoft.Data.Sqlite;
using System.Reflection;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void ScriptsTablesKeepingOnlyDatabaseDefaultCollation()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        using (var connection = new SqliteConnection($"Data Source={Path.Combine(folder, "db")}"))
        {
            connection.Open();
            connection.CreateCollation("database_default", string.CompareOrdinal);
            var command = connection.CreateCommand();
            command.CommandText = "CREATE TABLE t (a TEXT COLLATE NOCASE,\nb TEXT COLLATE database_default)";
            command.ExecuteNonQuery();
        }
        var output = Path.Combine(folder, "out.sql");
        Assembly.Load("copydb").EntryPoint!.Invoke(null, new object[] { new[] { folder, "user", "password", "db", output } });
        // The newline in the CREATE TABLE text yields two script lines. The NOCASE clause is
        // removed but leaves its leading space after TEXT, and database_default stays.
        Assert.Equal(new[] { "CREATE TABLE t (a TEXT ,", "b TEXT COLLATE database_default)", "GO" }, File.ReadAllLines(output));
    }
}

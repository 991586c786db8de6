/*
 * Scripts one SQL Server database's schema through SMO into the file args[4], with no data, users
 * or logins, then rewrites that file to drop COLLATE clauses other than database_default. The same
 * path is both the script target and the rewrite source, so ScriptTransfer must finish before the
 * read.
 */
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace copydb
{
    /// <summary>
    /// args: [host] [user] [password] [database] [output_file]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Group 1 captures the collation name after COLLATE, so it can be compared with
            // database_default.
            var re = new Regex(@"collate\s+(\w+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            Server srv;
            var svrconnect = new ServerConnection(args[0], args[1], args[2]);
            srv = new Server(svrconnect);
            Database dbs;
            dbs = srv.Databases[args[3]];
            Transfer xfr = new Transfer(dbs);
            xfr.CopyAllTables = true;
            xfr.CopyAllUsers = false;
            xfr.CopyAllSequences = false;
            xfr.Options.WithDependencies = true;
            xfr.Options.ContinueScriptingOnError = true;
            xfr.Options.ScriptBatchTerminator = true; //当此属性设置为true时，将向命令语句之间的文件插入 GO 标记；否则，不包括此类标记。

            xfr.Options.ToFileOnly = true;
            xfr.Options.FileName = args[4];

            xfr.CopySchema = true;
            xfr.CopyAllXmlSchemaCollections = true;
            xfr.PreserveLogins = false;
            xfr.CopyAllUserDefinedDataTypes = true;
            xfr.CopyAllLogins = false;
            xfr.CopyAllUsers = false;
            xfr.CopyAllUserDefinedDataTypes = true;
            xfr.CopyData = false;


            xfr.ScriptTransfer();
            var allLines = File.ReadAllLines(args[4]);
            List<string> newLines = new List<string>();
            foreach (var line in allLines)
            {
                var newLine = line;
                var match = re.Match(newLine);
                if (match.Success)
                {
                    // Only a line's first match is checked; if it isn't database_default, every
                    // COLLATE clause on that line is removed, e.g. "nvarchar(50) COLLATE
                    // SQL_Latin1_General_CP1_CI_AS NOT NULL" becomes "nvarchar(50)  NOT NULL".
                    if ("database_default" != match.Groups[1].ToString().ToLower())
                    {
                        newLine = re.Replace(newLine, (Match m) => "");
                    }
                }
                newLines.Add(newLine);
            }
            // The edited lines overwrite the script in place.
            File.WriteAllLines(args[4], newLines);

        }



        
    }
}

/*
 * Checks UpdateTen: without "ora", kusuri is backed up to 点数更新前 under dbf and the backup folder,
 * argument files have '?' replaced by the dbf folder and are run, and the table is rebuilt from
 * the new seed; with "ora", kusuri_dbf is copied into a backup table named with the installer
 * version and dropped, as read back through psql.
 */
using System.Diagnostics;
using Xunit;

namespace Installer.Tests
{
    public class UpdateTenTests
    {
        [Fact]
        public void BacksUpKusuriAndRebuildsItFromTheNewSeed()
        {
            const string strSchema = "KU_CODE C 4\r\nKU_TEN N 5\r\n";
            var drs = new TestDrs("DBF_BACKUP_DIR=bak", "DBUPDATE_TEN_TANE_DBF=ten\\kusuri_new.csv", "DBUPDATE_TEN_ARGUMENTS=ten\\$ten_1.txt|ten\\$ten_2.txt");
            drs.Write("drs\\dbf\\kusuri.dbf", TestDrs.Table(strSchema, "0001 10\r\n"));
            drs.Write("media\\ten\\kusuri_new.csv", "0001 20\r\n0002 30\r\n");
            // This first argument file dumps the current rows to $kusuri_ten.txt, whose contents
            // are checked below.
            drs.Write("media\\ten\\$ten_1.txt", "sp_list ?\\kusuri.dbf ?\\$kusuri_ten.scm ?\\$kusuri_ten.txt\r\nexit\r\n");
            drs.Write("media\\ten\\$ten_2.txt", "build ?\\kusuri.dbf ?\\$kusuri_ten.scm ?\\kusuri_new.csv\r\nexit\r\n");
            drs.Run("UpdateTen");
            Assert.Equal(TestDrs.Table(strSchema, "0001 10\r\n"), drs.Read("drs\\dbf\\bak\\点数更新前\\kusuri.dbf"));
            Assert.Equal(TestDrs.Table(strSchema, "0001 10\r\n"), drs.Read("backup\\dbf\\bak\\点数更新前\\kusuri.dbf"));
            // Each '?' in the second argument file becomes the DRS dbf folder.
            Assert.Equal("build " + drs.strDrs + "\\dbf\\kusuri.dbf " + drs.strDrs + "\\dbf\\$kusuri_ten.scm " + drs.strDrs + "\\dbf\\kusuri_new.csv\r\nexit\r\n", drs.Read("drs\\win3\\$ten_2.txt"));
            Assert.Equal("0001 10\r\n", drs.Read("drs\\dbf\\$kusuri_ten.txt"));
            Assert.Equal(TestDrs.Table(strSchema, "0001 20\r\n0002 30\r\n"), drs.Read("drs\\dbf\\kusuri.dbf"));
        }

        private static string Psql(string strSql)
        {
            // -X skips psqlrc, -q quiets notices, -t drops headers and -A removes alignment,
            // leaving just the value.
            var psi = new ProcessStartInfo("psql", "-X -q -t -A -c \"" + strSql + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (var p = Process.Start(psi))
            {
                // Reads all output before waiting, so a large result cannot fill the pipe and
                // stall psql.
                string strOut = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return strOut;
            }
        }

        [Fact]
        public void WithOraBacksUpAndDropsTheKusuriTable()
        {
            // Starts from a two-row kusuri_dbf and no backup table, so each run begins the same
            // way.
            Psql("drop table if exists kusuri_dbf; drop table if exists backup0605_kusuri_ten; create table kusuri_dbf (ku_code varchar(4), ku_ten numeric); insert into kusuri_dbf values ('0001', 10), ('0002', 20);");
            // INSTALLER_VERSION 0605 is the number inside the backup table's name.
            var drs = new TestDrs("INSTALLER_VERSION=0605", "ORA_CONNECT=drs/drs@DRS", "DBUPDATE_KIGEN_TANE_DBF_NEW_KUSURI=server\\dbf\\new_kusuri.csv",
                "ORA_DBUPDATE_TEN_TANE_DBF=server\\dbf\\kusuri_ten.csv", "ORA_DBUPDATE_TEN_ARGUMENTS=server\\dbf\\$dbupdate_kusuri_1.txt|server\\dbf\\$dbupdate_kusuri_2.txt");
            string strTable = TestDrs.Table("KU_CODE C 4\r\n", "0001\r\n");
            drs.Write("drs\\dbf\\kusuri.dbf", strTable);
            drs.Write("media\\server\\dbf\\new_kusuri.csv", "0001 20\r\n0002 30\r\n");
            drs.Write("media\\server\\dbf\\kusuri_ten.csv", "0001 20\r\n");
            drs.Write("media\\server\\dbf\\$dbupdate_kusuri_1.txt", "exit\r\n");
            drs.Write("media\\server\\dbf\\$dbupdate_kusuri_2.txt", "exit\r\n");
            drs.Run("UpdateTen", "ora");
            // PostgreSQL folds the unquoted upper-case name to lower case, so this reads
            // backup0605_kusuri_ten.
            Assert.Equal("0001 10|0002 20", Psql("select string_agg(ku_code || ' ' || ku_ten, '|' order by ku_code) from BACKUP0605_KUSURI_TEN"));
            Assert.Equal("0", Psql("select count(*) from pg_tables where tablename = 'kusuri_dbf'"));
            Assert.Equal("0001 20\r\n0002 30\r\n", drs.Read("drs\\dbf\\new_kusuri.csv"));
            // The new seed reaches the local dbf folder while the local kusuri.dbf is left
            // unchanged.
            Assert.Equal(strTable, drs.Read("drs\\dbf\\kusuri.dbf"));
        }
    }
}

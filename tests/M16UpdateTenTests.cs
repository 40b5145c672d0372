/*
 * Checks M16UpdateTen, which applies several point seeds to kusuri in turn, pairing the nth seed
 * with the nth argument file, backing kusuri up before each applied seed into a numbered folder
 * under dbf and the backup folder, and rebuilding its index; a missing seed is logged as SKIP.
 */
using Xunit;

namespace Installer.Tests
{
    public class M16UpdateTenTests
    {
        [Fact]
        public void BacksUpKusuriAndRunsEachPairAndSkipsAMissingSeed()
        {
            const string strSchema = "KU_CODE C 4\r\nKU_TEN N 5\r\n";
            var drs = new TestDrs("DBF_BACKUP_DIR=bak", "YNDXMAK_KUSURI=new\\$yndxmak_kusuri.bat",
                "DBUPDATE_TEN_TANE_DBF=ten\\ten1.csv|ten\\ten2.csv|ten\\ten3.csv", "DBUPDATE_TEN_ARGUMENTS=ten\\$ten1.txt|ten\\$ten2.txt|ten\\$ten3.txt");
            drs.Write("drs\\dbf\\kusuri.dbf", TestDrs.Table(strSchema, "0001 10\r\n"));
            drs.Write("media\\new\\$yndxmak_kusuri.bat", "#\\yndxmak %\\kusuri.dbf %\\kusuri.ndx ku_code\r\nexit\r\n");
            for (int i = 1; i <= 3; i++)
            {
                drs.Write("media\\ten\\$ten" + i + ".txt", "sp_list kusuri.dbf $ten.scm -s\r\nbuild kusuri.dbf $ten.scm ten" + i + ".csv\r\nexit\r\n");
            }
            drs.Write("media\\ten\\ten1.csv", "0001 20\r\n");
            drs.Write("media\\ten\\ten2.csv", "0001 30\r\n0002 40\r\n");
            drs.Run("M16UpdateTen");
            // _1 holds the table before seed one (points 10) and _2 before seed two (points 20).
            foreach (var strBackup in new[] { "drs\\dbf", "backup\\dbf" })
            {
                Assert.Equal(TestDrs.Table(strSchema, "0001 10\r\n"), drs.Read(strBackup + "\\bak\\点数更新前_1\\kusuri.dbf"));
                Assert.Equal(TestDrs.Table(strSchema, "0001 20\r\n"), drs.Read(strBackup + "\\bak\\点数更新前_2\\kusuri.dbf"));
            }
            // The final data equals seed two, the last seed present.
            Assert.Equal(TestDrs.Table(strSchema, "0001 30\r\n0002 40\r\n"), drs.Read("drs\\dbf\\kusuri.dbf"));
            Assert.EndsWith("/dbf/kusuri.dbf ku_code\n", drs.Read("drs\\dbf\\kusuri.ndx"));
            Assert.Contains("M16UpdateTen() = SKIP (" + drs.strMedia + "\\ten\\ten3.csv なしのため)", drs.Read("drs\\Installer.log"));
        }
    }
}

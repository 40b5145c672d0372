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
            drs.Write("media\\ten\\$ten_1.txt", "sp_list ?\\kusuri.dbf ?\\$kusuri_ten.scm ?\\$kusuri_ten.txt\r\nexit\r\n");
            drs.Write("media\\ten\\$ten_2.txt", "build ?\\kusuri.dbf ?\\$kusuri_ten.scm ?\\kusuri_new.csv\r\nexit\r\n");
            drs.Run("UpdateTen");
            Assert.Equal(TestDrs.Table(strSchema, "0001 10\r\n"), drs.Read("drs\\dbf\\bak\\点数更新前\\kusuri.dbf"));
            Assert.Equal(TestDrs.Table(strSchema, "0001 10\r\n"), drs.Read("backup\\dbf\\bak\\点数更新前\\kusuri.dbf"));
            Assert.Equal("build " + drs.strDrs + "\\dbf\\kusuri.dbf " + drs.strDrs + "\\dbf\\$kusuri_ten.scm " + drs.strDrs + "\\dbf\\kusuri_new.csv\r\nexit\r\n", drs.Read("drs\\win3\\$ten_2.txt"));
            Assert.Equal("0001 10\r\n", drs.Read("drs\\dbf\\$kusuri_ten.txt"));
            Assert.Equal(TestDrs.Table(strSchema, "0001 20\r\n0002 30\r\n"), drs.Read("drs\\dbf\\kusuri.dbf"));
        }
    }
}

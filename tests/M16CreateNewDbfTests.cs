/*
 * Checks M16CreateNewDbf: the table and index files listed in Installer.xml are copied from the
 * media into the local dbf folder, or the server one with "ora"; the index batch file is rewritten
 * for DRS paths into win3 and run to rebuild the first index.
 */
using Xunit;

namespace Installer.Tests
{
    public class M16CreateNewDbfTests
    {
        [Theory]
        [InlineData(false, "drs")]
        [InlineData(true, "server")]
        public void CopiesTheTableAndItsIndexesAndRemakesTheIndex(bool isOra, string strDrs)
        {
            // Settings are keyed by the upper-case target, and several index files are joined with
            // '|'.
            var drs = new TestDrs("BUILD_NEW_LOGIC_DBF=new\\logic.dbf", "BUILD_NEW_LOGIC_NDX=new\\logic.ndx|new\\logic2.ndx", "YNDXMAK_LOGIC=new\\$yndxmak_logic.bat");
            drs.Write("media\\new\\logic.dbf", TestDrs.Table("LO_CODE C 4\r\n", "0001\r\n0002\r\n"));
            drs.Write("media\\new\\logic.ndx", "old\r\n");
            drs.Write("media\\new\\logic2.ndx", "old2\r\n");
            // In the batch file '#' stands for the DRS exe folder and '%' for the target dbf
            // folder, as the rewritten copy shows.
            drs.Write("media\\new\\$yndxmak_logic.bat", "#\\yndxmak %\\logic.dbf %\\logic.ndx lo_code\r\nexit\r\n");
            if (isOra)
            {
                drs.Run("M16CreateNewDbf", "logic", "ora");
            }
            else
            {
                drs.Run("M16CreateNewDbf", "logic");
            }
            Assert.Equal(drs.Read("media\\new\\logic.dbf"), drs.Read(strDrs + "\\dbf\\logic.dbf"));
            // The second index keeps its media contents because only the first is rebuilt.
            Assert.Equal("old2\r\n", drs.Read(strDrs + "\\dbf\\logic2.ndx"));
            string strDbf = drs.strRoot + "\\" + strDrs + "\\dbf";
            // The rewritten batch goes to the local win3 folder in both cases, even when the
            // tables go to the server.
            Assert.Equal(drs.strDrs + "\\exe\\yndxmak " + strDbf + "\\logic.dbf " + strDbf + "\\logic.ndx lo_code\r\nexit\r\n", drs.Read("drs\\win3\\$yndxmak_logic.bat"));
            Assert.EndsWith(strDrs + "/dbf/logic.dbf lo_code\n", drs.Read(strDrs + "\\dbf\\logic.ndx"));
        }

        [Fact]
        public void ForKusuriRemakesTheIndexThatItsBatchFileNames()
        {
            var drs = new TestDrs("BUILD_NEW_KUSURI_DBF=new\\kusuri.dbf", "BUILD_NEW_KUSURI_NDX=new\\kusuri.ndx", "YNDXMAK_KUSURI=new\\$yndxmak_kusuri.bat");
            drs.Write("media\\new\\kusuri.dbf", TestDrs.Table("KU_CODE C 4\r\n", "0001\r\n"));
            drs.Write("media\\new\\kusuri.ndx", "old\r\n");
            drs.Write("media\\new\\$yndxmak_kusuri.bat", "#\\yndxmak %\\kusuri.dbf %\\kusuri.ndx ku_code\r\nexit\r\n");
            drs.Run("M16CreateNewDbf", "kusuri");
            Assert.EndsWith("/dbf/kusuri.dbf ku_code\n", drs.Read("drs\\dbf\\kusuri.ndx"));
        }

        [Fact]
        public void ATargetWithNoTableFileConfiguredChangesNothing()
        {
            // Index and batch settings exist but no table setting, so not even the index or batch
            // is copied.
            var drs = new TestDrs("BUILD_NEW_KUMEX_NDX=new\\kum_ex.ndx", "YNDXMAK_KUMEX=new\\$yndxmak_kum_ex.bat");
            drs.Write("media\\new\\kum_ex.ndx", "old\r\n");
            drs.Write("media\\new\\$yndxmak_kum_ex.bat", "#\\yndxmak %\\kum_ex.dbf %\\kum_ex.ndx ke_code\r\nexit\r\n");
            drs.Run("M16CreateNewDbf", "kum_ex");
            Assert.Empty(drs.Files("drs\\dbf"));
            Assert.Empty(drs.Files("drs\\win3"));
        }
    }
}

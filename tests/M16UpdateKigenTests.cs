/*
 * Checks M16UpdateKigen, which refills one table from a seed CSV on the media: the seed and an
 * argument file are copied, the file's '#', '%' and '?' are replaced by the exe folder, the dbf
 * folder and the table number, and the tools run against the rewritten file.
 */
using Xunit;

namespace Installer.Tests
{
    public class M16UpdateKigenTests
    {
        private const string strSchema = "KM_CODE C 4\r\nKM_KIGEN D 8\r\n";

        private static TestDrs KuMast()
        {
            // NUMBER_KUMAST=3 gives the number that replaces '?', so the table handled is
            // ku_mast3.
            var drs = new TestDrs("NUMBER_KUMAST=3", "DBUPDATE_KIGEN_TANE_DBF_KUMAST=kigen\\ku_mast.csv", "DBUPDATE_KIGEN_ARGUMENTS_KUMAST=kigen\\$kigen_ku_mast.txt");
            drs.Write("media\\kigen\\ku_mast.csv", "0001 20270331\r\n0002 20271231\r\n");
            drs.Write("media\\kigen\\$kigen_ku_mast.txt", "#\\sp_list %\\ku_mast?.dbf %\\$ku_mast.scm -s\r\nbuild %\\ku_mast?.dbf %\\$ku_mast.scm %\\ku_mast.csv\r\nyndxmak %\\ku_mast?.dbf %\\ku_mast?.ndx km_code\r\nexit\r\n");
            return drs;
        }

        [Fact]
        public void RebuildsTheNumberedTableFromTheSeed()
        {
            var drs = KuMast();
            drs.Write("drs\\dbf\\ku_mast3.dbf", TestDrs.Table(strSchema, "0001 20260331\r\n"));
            drs.Run("M16UpdateKigen", "ku_mast");
            string strDbf = drs.strDrs + "\\dbf";
            // Traces the substitution: '#' becomes the DRS exe folder, '%' the DRS dbf folder and
            // '?' the digit 3.
            Assert.Equal(drs.strDrs + "\\exe\\sp_list " + strDbf + "\\ku_mast3.dbf " + strDbf + "\\$ku_mast.scm -s\r\nbuild " + strDbf + "\\ku_mast3.dbf " + strDbf + "\\$ku_mast.scm " + strDbf + "\\ku_mast.csv\r\nyndxmak " + strDbf + "\\ku_mast3.dbf " + strDbf + "\\ku_mast3.ndx km_code\r\nexit\r\n", drs.Read("drs\\win3\\$kigen_ku_mast.txt"));
            // The table's data now equals the seed rows, and the old date 20260331 is gone.
            Assert.Equal(TestDrs.Table(strSchema, "0001 20270331\r\n0002 20271231\r\n"), drs.Read("drs\\dbf\\ku_mast3.dbf"));
        }

        [Fact]
        public void WithOraUpdatesTheServerTableAndLeavesNoLocalCopy()
        {
            var drs = KuMast();
            drs.Write("server\\dbf\\ku_mast3.dbf", TestDrs.Table(strSchema, "0001 20260331\r\n"));
            drs.Write("server\\dbf\\ku_mast3.ndx", "old\r\n");
            // With "ora" the server's numbered table and index are rebuilt, and neither remains in
            // the local dbf folder.
            drs.Run("M16UpdateKigen", "ku_mast", "ora");
            Assert.Equal(TestDrs.Table(strSchema, "0001 20270331\r\n0002 20271231\r\n"), drs.Read("server\\dbf\\ku_mast3.dbf"));
            Assert.EndsWith("/dbf/ku_mast3.dbf km_code\n", drs.Read("server\\dbf\\ku_mast3.ndx"));
            Assert.False(drs.Exists("drs\\dbf\\ku_mast3.dbf"));
            Assert.False(drs.Exists("drs\\dbf\\ku_mast3.ndx"));
        }

        [Fact]
        public void AKusuriTableEndingWithKuZoroIsBuiltFromTheZSeed()
        {
            var drs = new TestDrs("DBUPDATE_KIGEN_TANE_DBF_KUSURI=kigen\\kusuri.csv", "DBUPDATE_KIGEN_ARGUMENTS_KUSURI=kigen\\$kigen_kusuri.txt");
            // The schema ends with KU_ZORO, which makes the job use kusuri_z.csv from the same
            // media folder.
            drs.Write("drs\\dbf\\kusuri.dbf", TestDrs.Table("KU_CODE C 4\r\nKU_ZORO C 1\r\n", "0001 0\r\n"));
            drs.Write("media\\kigen\\kusuri.csv", "0001\r\n0002\r\n");
            drs.Write("media\\kigen\\kusuri_z.csv", "0001 1\r\n0002 0\r\n");
            drs.Write("media\\kigen\\$kigen_kusuri.txt", "sp_list %\\kusuri.dbf %\\$kusuri_k.scm -s\r\nbuild %\\kusuri.dbf %\\$kusuri_k.scm %\\kusuri.csv\r\nexit\r\n");
            drs.Run("M16UpdateKigen", "kusuri");
            // The switch rewrites the argument file on the media itself, changing only the seed
            // name in the build line.
            Assert.Equal("sp_list %\\kusuri.dbf %\\$kusuri_k.scm -s\r\nbuild %\\kusuri.dbf %\\$kusuri_k.scm %\\kusuri_z.csv\r\nexit\r\n", drs.Read("media\\kigen\\$kigen_kusuri.txt"));
            Assert.Equal(TestDrs.Table("KU_CODE C 4\r\nKU_ZORO C 1\r\n", "0001 1\r\n0002 0\r\n"), drs.Read("drs\\dbf\\kusuri.dbf"));
        }

        [Fact]
        public void ASeedMissingFromTheMediaCopiesNothing()
        {
            var drs = KuMast();
            drs.Write("drs\\dbf\\ku_mast3.dbf", TestDrs.Table(strSchema, "0001 20260331\r\n"));
            // Without the seed, dbf keeps only the existing table and win3 stays empty, so nothing
            // else is copied.
            System.IO.File.Delete(drs.strMedia + "\\kigen\\ku_mast.csv");
            drs.Run("M16UpdateKigen", "ku_mast");
            Assert.Single(drs.Files("drs\\dbf"));
            Assert.Empty(drs.Files("drs\\win3"));
        }
    }
}

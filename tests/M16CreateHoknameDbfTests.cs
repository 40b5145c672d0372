using Xunit;

namespace Installer.Tests
{
    public class M16CreateHoknameDbfTests
    {
        [Fact]
        public void AddsTheTwoFieldsOnceAndRemakesTheIndex()
        {
            var drs = new TestDrs();
            string strTable = TestDrs.Table("HO_KANNO C 8\r\nHO_SEQ N 2\r\n", "00000001  1\r\n00000002  2\r\n");
            drs.Write("drs\\dbf\\hokname.dbf", strTable);
            // Both spellings are written so each exists on a case-sensitive file system: the
            // lower-case table is edited and the upper-case one backed up.
            drs.Write("drs\\dbf\\HOKNAME.DBF", strTable);
            drs.Write("drs\\dbf\\HOKNAME.NDX", "old\r\n");
            drs.Run("M16CreateHoknameDbf");
            string strNew = TestDrs.Table("HO_KANNO C 8\r\nHO_SEQ N 2\r\n2 2  HO_JIKORI2    I  1\r\n2 2  HO_JIKOGE2    I  3\r\n", "00000001  1\r\n00000002  2\r\n");
            // Two integer fields are appended after the existing schema, and the data lines are
            // unchanged.
            Assert.Equal(strNew, drs.Read("drs\\dbf\\hokname.dbf"));
            Assert.Equal(strTable, drs.Read("backup\\dbf\\HOKNAME.DBF"));
            Assert.Equal("old\r\n", drs.Read("backup\\dbf\\HOKNAME.NDX"));
            Assert.EndsWith("/dbf/hokname.dbf ho_kanno ho_seq\n", drs.Read("drs\\dbf\\HOKNAME.NDX"));
            Assert.Contains("HOKNAME.DBFスキーマ追加 = OK", drs.Read("drs\\Installer.log"));
            Assert.Equal("", mdlCom.gstrErr);

            drs.Run("M16CreateHoknameDbf");
            Assert.Equal(strNew, drs.Read("drs\\dbf\\hokname.dbf"));
            Assert.Contains("HOKNAME.DBFスキーマ追加 = SKIP", drs.Read("drs\\Installer.log"));
        }
    }
}

/*
 * Checks the drug comparison job: an old fixed-width dump is compared with the current kusuri.dbf,
 * rows are matched by key rather than by position, and only changed rows are written to a CSV.
 * Rows are built byte by byte in Shift-JIS so each field lands at an exact byte position.
 */
using System;
using System.Linq;
using Xunit;

namespace Installer.Tests
{
    public class M16CompareKusuriTests
    {
        // A fixed-width row: each value at its 1-based byte position in the Shift-JIS line.
        private static string Row(params object[] objFields)
        {
            // Starts from 350 spaces, so unset fields are blank and every row has the same length.
            byte[] bytRow = Enumerable.Repeat((byte)' ', 350).ToArray();
            for (int i = 0; i < objFields.Length; i += 2)
            {
                byte[] bytValue = TestDrs.encSjis.GetBytes((string)objFields[i + 1]);
                // Positions are 1-based, so a field at 14 starts at byte index 13; a double-byte
                // name takes two bytes per character.
                Array.Copy(bytValue, 0, bytRow, (int)objFields[i] - 1, bytValue.Length);
            }
            return TestDrs.encSjis.GetString(bytRow) + "\r\n";
        }

        private static string OldRow(string strSeq, string strName, string strTen)
        {
            // Old layout: ID at 2, NCODE at 7, name at 14, points at 89, expiry at 214 and SEQ at
            // 227.
            return Row(2, "00001", 7, "1234567", 14, strName, 89, strTen, 214, "20270331", 227, strSeq);
        }

        private static string NewRow(string strSeq, string strName, string strTen)
        {
            // The new layout puts expiry and SEQ 12 bytes later, at 226 and 239.
            return Row(2, "00001", 7, "1234567", 14, strName, 89, strTen, 226, "20270331", 239, strSeq);
        }

        private static TestDrs Drs(string strNewRows)
        {
            var drs = new TestDrs();
            drs.Write("drs\\dbf\\$kusuri_old.txt", OldRow("1", "アスピリン錠", "10.5") + OldRow("2", "ロキソニン錠", "20") + OldRow("3", "ガスター錠", "30"));
            drs.Write("drs\\dbf\\kusuri.dbf", TestDrs.Table("KU_ID C 5\r\n", strNewRows));
            return drs;
        }

        [Fact]
        public void WritesTheChangedRowsPairedByKey()
        {
            // Rows 1 and 3 change and row 2 does not, so the CSV holds a header and two lines, in
            // SEQ order 1 then 3 even though 3 is listed first.
            var drs = Drs(NewRow("3", "ガスター錠", "35") + NewRow("2", "ロキソニン錠", "20") + NewRow("1", "アスピリン錠１００", "10.5"));
            drs.Run("M16CompareKusuri");
            string[] strLines = drs.Read("drs\\kusuri比較表.csv").Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, strLines.Length);
            Assert.StartsWith("\"ID\",\"NCODE\",\"SEQ\",\"旧KU_NAME\",\"新KU_NAME\",", strLines[0]);
            Assert.Equal("00001,1234567,1,\"アスピリン錠\",\"アスピリン錠１００\",,,10.5,10.5,,,,,20270331,20270331,,,,", strLines[1]);
            Assert.Equal("00001,1234567,3,\"ガスター錠\",\"ガスター錠\",,,30,35,,,,,20270331,20270331,,,,", strLines[2]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PairsTheRowsByKeyWhenARowWasRemovedOrAdded(bool blnAdded)
        {
            // Row 2 is either missing or joined by a new SEQ 15; only row 3's points change either
            // way, so pairing by key yields exactly one data line.
            string strRows = blnAdded ? NewRow("15", "バファリン錠", "15") + NewRow("2", "ロキソニン錠", "20") : "";
            var drs = Drs(NewRow("1", "アスピリン錠", "10.5") + strRows + NewRow("3", "ガスター錠", "35"));
            drs.Run("M16CompareKusuri");
            string[] strLines = drs.Read("drs\\kusuri比較表.csv").Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, strLines.Length);
            Assert.Equal("00001,1234567,3,\"ガスター錠\",\"ガスター錠\",,,30,35,,,,,20270331,20270331,,,,", strLines[1]);
        }

        [Fact]
        public void WritesNoCsvWhenNoRowChanged()
        {
            var drs = Drs(NewRow("1", "アスピリン錠", "10.5") + NewRow("2", "ロキソニン錠", "20") + NewRow("3", "ガスター錠", "30"));
            drs.Run("M16CompareKusuri");
            // The new dump is still written when nothing differs; only the CSV is left out.
            Assert.True(drs.Exists("drs\\dbf\\$kusuri.txt"));
            Assert.False(drs.Exists("drs\\kusuri比較表.csv"));
        }

        [Fact]
        public void DumpsNothingWithoutTheOldDump()
        {
            var drs = Drs(NewRow("1", "アスピリン錠", "10.5"));
            System.IO.File.Delete(drs.strDrs + "\\dbf\\$kusuri_old.txt");
            drs.Run("M16CompareKusuri");
            Assert.False(drs.Exists("drs\\dbf\\$kusuri.txt"));
            Assert.False(drs.Exists("drs\\kusuri比較表.csv"));
        }
    }
}

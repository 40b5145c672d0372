/*
 * Holds the folder paths and error text shared by every class as static fields, plus a byte-based
 * substring over Shift-JIS and a timestamp formatter.
 */
using System;
using System.Text;
using Microsoft.VisualBasic;

namespace Installer
{
    public static class mdlCom
    {
        public static string gstrDrsDir = "";
        public static string gServerDrsDir = "";
        public static string gstrCdDrive = "";
        public static string gstrBackupDir = "";
        public static string gstrErr = "";

        // --------------------------------------------------
        // 関数名  ： MidB
        // 内容    ： Shift-JISのバイト位置で文字列を切り出す。(開始位置は1から)
        // --------------------------------------------------
        public static string MidB(string strText, int intStart, int intLength)
        {
            var enc = Encoding.GetEncoding("shift_jis");
            byte[] bytText = enc.GetBytes(strText);
            if (intStart > bytText.Length)
            {
                return "";
            }
            // Clips the length to the bytes left: for a 10-byte text, start 8 and length 5 give
            // 10-8+1=3 bytes, 8 through 10.
            intLength = Math.Min(intLength, bytText.Length - intStart + 1);
            return enc.GetString(bytText, intStart - 1, intLength);
        }

        public static string NowDateTime()
        {
            return " " + Strings.Format(DateTime.Now, "yyyy/MM/dd HH:mm:ss");
        }
    }
}

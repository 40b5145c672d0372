/*
 * Appends each message as one Shift-JIS line to Installer.log in the DRS folder, so gstrDrsDir
 * must already be set.
 */
using System.IO;
using System.Text;

namespace Installer
{
    public static class Log
    {
        public static void Write(string strMsg)
        {
            using (var sw = new StreamWriter(mdlCom.gstrDrsDir + "\\Installer.log", true, Encoding.GetEncoding("shift_jis")))
            {
                sw.WriteLine(strMsg);
            }
        }
    }
}

/*
 * Wraps file copies, existence checks and the running of external tools; both tool runners build a
 * ProcessStartInfo from paths in the DRS folder and pass it to Exec, which blocks until the child
 * ends.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Installer
{
    public class clsIO
    {
        public void FileCopy(string strSrc, string strDst, string strMsg, bool blnOverwrite)
        {
            // The copy comes before logging, so a failed copy throws and writes no log line; an
            // empty message copies silently.
            File.Copy(strSrc, strDst, blnOverwrite);
            if (strMsg != "")
            {
                Log.Write(strMsg + " : " + strSrc + " → " + strDst);
            }
        }

        // intType ： 0=ファイル、1=フォルダ
        public bool Exists(string strPath, int intType = 0)
        {
            if (intType == 1)
            {
                return Directory.Exists(strPath);
            }
            return File.Exists(strPath);
        }

        // strFile ： DRSフォルダからの相対パス
        public void ExecBatFile(string strFile, string strArg = "", int intStyle = 0)
        {
            string strPath = mdlCom.gstrDrsDir + "\\" + strFile;
            // Starts the ComSpec interpreter with only the file name, working in the file's own
            // folder; e.g. "win3\\x.bat" runs /c "x.bat" from DRS\win3.
            var psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("ComSpec"), "/c \"" + Path.GetFileName(strPath) + "\" " + strArg);
            psi.WorkingDirectory = Path.GetDirectoryName(strPath);
            // The number is cast straight to ProcessWindowStyle, so 0 means Normal.
            psi.WindowStyle = (ProcessWindowStyle)intStyle;
            Exec(psi);
        }

        // strFile ： win3フォルダにある引数ファイル名
        public void ExecM16Uti32(string strFile)
        {
            var psi = new ProcessStartInfo(mdlCom.gstrDrsDir + "\\exe\\M16Uti32", strFile);
            psi.WorkingDirectory = mdlCom.gstrDrsDir + "\\win3";
            Exec(psi);
        }

        private void Exec(ProcessStartInfo psi)
        {
            psi.UseShellExecute = false;
            using (var p = Process.Start(psi))
            {
                // Waits with no timeout, so the caller continues only after the tool has exited.
                p.WaitForExit();
            }
        }
    }
}

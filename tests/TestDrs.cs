/*
 * Builds a separate folder tree per test under the temp folder, copies tools from the stubs folder
 * into it, writes Installer.xml pointing at its folders and runs Program.Main in process. Files
 * are read and written as Shift-JIS with paths relative to the root; since tests share mdlCom's
 * static fields and environment variables, parallel runs are switched off.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Installer.Tests
{
    // A media folder, a local and a server DRS folder and a backup folder of one test, and the program's start on them.
    internal class TestDrs
    {
        public static readonly Encoding encSjis = Encoding.GetEncoding("shift_jis");
        public readonly string strRoot = Path.Combine(Path.GetTempPath(), "drs_" + Guid.NewGuid().ToString("N"));
        public string strMedia { get { return strRoot + "\\media"; } }
        public string strDrs { get { return strRoot + "\\drs"; } }
        public string strServer { get { return strRoot + "\\server"; } }
        public string strBackup { get { return strRoot + "\\backup"; } }

        public TestDrs(params string[] strSettings)
        {
            string strStubs = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary's folder to the first one holding stubs; if none has
            // it, GetDirectoryName reaches null and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(strStubs, "stubs")))
            {
                strStubs = Path.GetDirectoryName(strStubs);
            }
            strStubs = Path.Combine(strStubs, "stubs");
            foreach (var strDir in new[] { strMedia, strDrs + "\\exe", strDrs + "\\dbf", strDrs + "\\win3", strServer + "\\dbf" })
            {
                Directory.CreateDirectory(strDir);
            }
            foreach (var strTool in new[] { "M16Uti32", "sp_list", "build", "yndxmak" })
            {
                File.Copy(Path.Combine(strStubs, strTool), strDrs + "\\exe\\" + strTool);
            }
            // ExecBatFile runs whatever ComSpec names, so batch files go through the cmd from
            // stubs.
            Environment.SetEnvironmentVariable("ComSpec", Path.Combine(strStubs, "cmd"));
            // ':' is the Unix PATH separator, putting stubs first for tools started by bare name.
            Environment.SetEnvironmentVariable("PATH", strStubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            string strXml = "<?xml version=\"1.0\" encoding=\"Shift_JIS\"?>\r\n<Installer>\r\n";
            // The three folder settings come first, then the test's KEY=value pairs, each as one
            // child element of the root.
            foreach (var strSetting in new[] { "DRS_DIR=" + strDrs, "SERVER_DRS_DIR=" + strServer, "BACKUP_DIR=" + strBackup }.Concat(strSettings))
            {
                // Splits at the first '=' only, so a value may itself contain '='.
                string[] strKeyValue = strSetting.Split(new[] { '=' }, 2);
                strXml += "<" + strKeyValue[0] + ">" + strKeyValue[1] + "</" + strKeyValue[0] + ">\r\n";
            }
            Write("media\\Installer.xml", strXml + "</Installer>\r\n");
            // Clears the shared error text so an earlier test's error does not carry over.
            mdlCom.gstrErr = "";
        }

        public void Run(params string[] strArgs)
        {
            // The media folder becomes args[0], ahead of the job, target and "ora".
            Program.Main(new[] { strMedia }.Concat(strArgs).ToArray());
        }

        // strPath ： strRootからの相対パス
        public void Write(string strPath, string strText)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(strRoot + "\\" + strPath));
            File.WriteAllText(strRoot + "\\" + strPath, strText, encSjis);
        }

        public string Read(string strPath)
        {
            return File.ReadAllText(strRoot + "\\" + strPath, encSjis);
        }

        public bool Exists(string strPath)
        {
            return File.Exists(strRoot + "\\" + strPath);
        }

        public string[] Files(string strPath)
        {
            // Searches every subfolder, so an empty result means no file anywhere below the path.
            return Directory.GetFiles(strRoot + "\\" + strPath, "*", SearchOption.AllDirectories);
        }

        // A table file: its schema lines, a line "--", then its data lines.
        public static string Table(string strSchema, string strData)
        {
            return strSchema + "--\r\n" + strData;
        }
    }
}

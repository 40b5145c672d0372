/*
 * Rebuilds and updates DBF database files for a fixed set of target names. Seed DBF and NDX files,
 * plus argument files, are copied from the CD drive into the install directories. Placeholder
 * characters in the argument files are replaced with real paths and numbers, and the files are
 * then run through either a batch runner or the M16 utility. The per-target numbers read in the
 * constructor are shared by every method and are used to build file names and fill the '?'
 * placeholder. When isOra is set, the server DRS directory becomes the dbf location. Every public
 * method catches its exceptions and shows them in a message box instead of rethrowing.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
namespace Installer
{
    public partial class clsUpdateServer
    {
        /// <summary>
        /// Helpers shared by all methods: xml reads installer settings, io copies files and runs
        /// programs, and comfn shows error messages.
        /// </summary>
        private clsXml xml = new clsXml();
        private clsIO io = new clsIO();
        private clsComFn comfn = new clsComFn();
        /// <summary>
        /// Per-target numbers filled once by the constructor. M16UpdateKigen uses them to build
        /// numbered file names such as "ku_mast" + 3 + ".dbf" and to replace the '?' placeholder in
        /// argument files.
        /// </summary>
        private int gintNumberKumast;
        private int gintNumberKusuri;
        private int gintNumberLogic;
        private int gintNumberKumexya;
        private int gintNumberKumex;
        private int gintNumberKusexya;
        private int gintNumberKusex;
        private udtKusuri[] mudtKusuriOld;
        private udtKusuri[] mudtKusuriNew;
        private udtKusuriCom[] mudtKusuriCom;

        public clsUpdateServer()
        {
            // Conversion.Val parses the leading numeric part of the setting, so "12abc" gives 12
            // and an empty or non-numeric value gives 0.
            gintNumberKumast = (int)Conversion.Val(xml.ReadInstallerXml("NUMBER_KUMAST"));
            gintNumberKusuri = (int)Conversion.Val(xml.ReadInstallerXml("NUMBER_KUSURI"));
            gintNumberLogic = (int)Conversion.Val(xml.ReadInstallerXml("NUMBER_LOGIC"));
            gintNumberKumexya = (int)Conversion.Val(xml.ReadInstallerXml("NUMBER_KUMEXYA"));
            gintNumberKumex = (int)Conversion.Val(xml.ReadInstallerXml("NUMBER_KUMEX"));
            gintNumberKusexya = (int)Conversion.Val(xml.ReadInstallerXml("NUMBER_KUSEXYA"));
            gintNumberKusex = (int)Conversion.Val(xml.ReadInstallerXml("NUMBER_KUSEX"));
        }

        // --------------------------------------------------
        // 関数名  ： OraExecSqlPlus2
        // 内容    ： win3にSQLファイルを作成し、SQL*Plusで実行する。
        // --------------------------------------------------
        private void OraExecSqlPlus2(string strFile, string strSql)
        {
            // The SQL file is written into win3 in Shift_JIS. sqlplus is started with win3 as its
            // working directory, so the relative "@" + strFile argument points at the file just
            // written.
            string strPath = mdlCom.gstrDrsDir + "\\win3\\" + strFile;
            System.IO.File.WriteAllText(strPath, strSql, Encoding.GetEncoding("shift_jis"));
            var psi = new System.Diagnostics.ProcessStartInfo("sqlplus", xml.ReadInstallerXml("ORA_CONNECT") + " @" + strFile);
            psi.WorkingDirectory = mdlCom.gstrDrsDir + "\\win3";
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            using (var p = System.Diagnostics.Process.Start(psi))
            {
                // Closing standard input gives sqlplus end-of-input. It therefore leaves its
                // prompt once the script finishes instead of waiting for more commands, and
                // WaitForExit can return.
                p.StandardInput.Close();
                // Blocks until sqlplus exits; the exit code and the output are not examined.
                p.WaitForExit();
            }
        }

        /// <summary>
        /// Creates a fresh DBF for one target. The seed DBF and its pipe-separated index files go
        /// into the dbf folder, and the target's index-making argument file goes into the local
        /// win3 folder, where its placeholders are filled and it is run as a batch file. An
        /// unrecognised target leaves strCsv empty, so nothing happens. isOra changes only the dbf
        /// folder; win3 and the '#' exe path always use the local DRS directory.
        /// </summary>
        public void M16CreateNewDbf(string strTarget, bool isOra = false)
        {
            try
            {
                string strDrs = mdlCom.gstrDrsDir;
                if (isOra)
                {
                    strDrs = mdlCom.gServerDrsDir;
                }
                string strCsv = "";
                string[] strNdxs = null;
                switch (strTarget)
                {
                    case "ku_mast":
                        {
                            strCsv = xml.ReadInstallerXml("BUILD_NEW_KUMASTE_DBF");
                            // The NDX setting holds several relative paths joined by '|'. For
                            // example, "a.ndx|b.ndx" gives two files that are copied after the
                            // DBF.
                            strNdxs = xml.ReadInstallerXml("BUILD_NEW_KUMASTE_NDX").Split('|');
                            break;
                        }

                    case "kusuri":
                        {
                            strCsv = xml.ReadInstallerXml("BUILD_NEW_KUSURI_DBF");
                            strNdxs = xml.ReadInstallerXml("BUILD_NEW_KUSURI_NDX").Split('|');
                            break;
                        }

                    case "logic":
                        {
                            strCsv = xml.ReadInstallerXml("BUILD_NEW_LOGIC_DBF");
                            strNdxs = xml.ReadInstallerXml("BUILD_NEW_LOGIC_NDX").Split('|');
                            break;
                        }

                    case "kum_exya":
                        {
                            strCsv = xml.ReadInstallerXml("BUILD_NEW_KUMEXYA_DBF");
                            strNdxs = xml.ReadInstallerXml("BUILD_NEW_KUMEXYA_NDX").Split('|');
                            break;
                        }

                    case "kum_ex":
                        {
                            strCsv = xml.ReadInstallerXml("BUILD_NEW_KUMEX_DBF");
                            strNdxs = xml.ReadInstallerXml("BUILD_NEW_KUMEX_NDX").Split('|');
                            break;
                        }

                    case "kus_exya":
                        {
                            strCsv = xml.ReadInstallerXml("BUILD_NEW_KUSEXYA_DBF");
                            strNdxs = xml.ReadInstallerXml("BUILD_NEW_KUSEXYA_NDX").Split('|');
                            break;
                        }

                    case "kus_ex":
                        {
                            strCsv = xml.ReadInstallerXml("BUILD_NEW_KUSEX_DBF");
                            strNdxs = xml.ReadInstallerXml("BUILD_NEW_KUSEX_NDX").Split('|');
                            break;
                        }
                }
                // ここまで
                if (Operators.CompareString(strCsv, "", false) != 0)
                {
                    // ---------- コピー
                    strCsv = mdlCom.gstrCdDrive + "\\" + strCsv;
                    // A missing seed file ends the method silently: no index is copied and no
                    // batch runs.
                    if (!System.IO.File.Exists(strCsv))
                    {
                        return;
                    }
                    // The copy keeps the seed's file name and is placed under the chosen dbf
                    // folder, so the batch later finds it through the '%' placeholder.
                    string strDbfPath1 = strDrs + "\\dbf\\" + System.IO.Path.GetFileName(strCsv);
                    io.FileCopy(strCsv, strDbfPath1, "", true);
                    foreach (var strNdx in strNdxs)
                    {
                        // Each index is copied from the CD drive into the same dbf folder under
                        // its own file name.
                        io.FileCopy(mdlCom.gstrCdDrive + "\\" + strNdx, strDrs + "\\dbf\\" + System.IO.Path.GetFileName(mdlCom.gstrCdDrive + "\\" + strNdx), "", true);
                    }
                    // ---------- 引数ファイル作成・実行
                    string strArgPath = "";
                    // Picks the index-making argument file for the same target. The targets match
                    // the first switch, so strArgPath is set whenever this branch is reached.
                    switch (strTarget)
                    {
                        case "ku_mast":
                            {
                                strArgPath = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("YNDXMAK_KUMASTE");
                                break;
                            }

                        case "kusuri":
                            {
                                strArgPath = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("YNDXMAK_KUSURI");
                                break;
                            }

                        case "logic":
                            {
                                strArgPath = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("YNDXMAK_LOGIC");
                                break;
                            }

                        case "kum_exya":
                            {
                                strArgPath = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("YNDXMAK_KUMEXYA");
                                break;
                            }

                        case "kum_ex":
                            {
                                strArgPath = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("YNDXMAK_KUMEX");
                                break;
                            }

                        case "kus_exya":
                            {
                                strArgPath = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("YNDXMAK_KUSEXYA");
                                break;
                            }

                        case "kus_ex":
                            {
                                strArgPath = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("YNDXMAK_KUSEX");
                                break;
                            }
                    }
                    // ここまで
                    string strArgPath1 = mdlCom.gstrDrsDir + "\\win3\\" + System.IO.Path.GetFileName(strArgPath);
                    io.FileCopy(strArgPath, strArgPath1, "", true);
                    // The argument file is read and rewritten in Shift-JIS. Every '#' becomes the
                    // local exe folder and every '%' becomes the dbf folder, which is the server
                    // one when isOra is set.
                    var sr = new System.IO.StreamReader(strArgPath1, Encoding.GetEncoding("Shift-JIS"));
                    string sTmp = sr.ReadToEnd();
                    sr.Close();
                    sTmp = sTmp.Replace("#", mdlCom.gstrDrsDir + "\\exe");
                    sTmp = sTmp.Replace("%", strDrs + "\\dbf");
                    var sw = new System.IO.StreamWriter(strArgPath1, false, Encoding.GetEncoding("shift_jis"));
                    sw.Write(sTmp);
                    sw.Close();
                    // The batch is named by a path relative to win3's parent because it was copied
                    // into the local win3 folder.
                    io.ExecBatFile("win3\\" + System.IO.Path.GetFileName(strArgPath1));
                }
            }
            catch (Exception ex)
            {
                // Errors are only displayed, so the caller continues as if the call had succeeded.
                comfn.MessageBoxShow(ex.Message, "M16CreateNewDbf()");
            }
        }
        /// <summary>
        /// Runs the update step for one target, including the new_ targets. It copies the seed DBF
        /// and argument file, fills the '?', '#' and '%' placeholders, and runs the file as a batch
        /// when it ends in .bat and through the M16 utility otherwise. For kusuri targets, the seed
        /// can first be switched to its "_z" variant. In isOra mode with a .txt argument file, the
        /// target's DBF and NDX are staged into the local dbf folder, processed there, and then
        /// copied back.
        /// </summary>
        public void M16UpdateKigen(string strTarget, bool isOra = false)
        {
            try
            {
                string strDrs = mdlCom.gstrDrsDir;
                if (isOra)
                {
                    strDrs = mdlCom.gServerDrsDir;
                }
                string strSrcCsv = "";
                string strDstCsv = "";
                string strSrcArg = "";
                string strDstArg = "";
                // Only the source paths are chosen here; the destinations are built later from the
                // possibly changed strSrcCsv.
                switch (strTarget)
                {
                    case "ku_mast":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_KUMAST");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_KUMAST");
                            break;
                        }

                    case "kusuri":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_KUSURI");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_KUSURI");
                            break;
                        }

                    case "logic":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_LOGIC");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_LOGIC");
                            break;
                        }

                    case "kum_exya":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_KUMEXYA");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_KUMEXYA");
                            break;
                        }

                    case "kum_ex":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_KUMEX");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_KUMEX");
                            break;
                        }

                    case "kus_exya":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_KUSEXYA");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_KUSEXYA");
                            break;
                        }

                    case "kus_ex":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_KUSEX");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_KUSEX");
                            break;
                        }

                    case "new_kusuri":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_NEW_KUSURI");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_NEW_KUSURI");
                            break;
                        }

                    case "new_kum_ex":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_NEW_KUMEX");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_NEW_KUMEX");
                            break;
                        }

                    case "new_kus_ex":
                        {
                            strSrcCsv = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_NEW_KUSEX");
                            strSrcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("DBUPDATE_KIGEN_ARGUMENTS_NEW_KUSEX");
                            break;
                        }
                }
                // trgDbf and trgNdx stay empty unless the isOra .txt branch sets them. Only that
                // same combination copies them back after the utility runs.
                var trgDbf = "";
                var trgNdx = "";
                // ========== サーバ型用の処理
                if (isOra)
                {
                    // Only .txt argument files, which are run by the M16 utility, get the staging
                    // treatment. A .bat argument file in isOra mode works directly on the server
                    // dbf path through '%'.
                    if (System.IO.Path.GetExtension(strSrcArg).ToLower() == ".txt")
                    {
                        // Ora型のDBファイルは参照パスが異なるため、一時的にWinで使われるサーバのDBパスへ変更
                        strDrs = mdlCom.gstrDrsDir;
                        // Numbered targets use the constructor's numbers. With gintNumberKusuri =
                        // 2, for example, the files are kusuri2.dbf and kusuri2.ndx. The new_
                        // targets use unnumbered names.
                        switch (strTarget)
                        {
                            case "ku_mast":
                                {
                                    trgDbf = "ku_mast" + gintNumberKumast.ToString() + ".dbf";
                                    trgNdx = "ku_mast" + gintNumberKumast.ToString() + ".ndx";
                                    break;
                                }

                            case "kusuri":
                                {
                                    trgDbf = "kusuri" + gintNumberKusuri.ToString() + ".dbf";
                                    trgNdx = "kusuri" + gintNumberKusuri.ToString() + ".ndx";
                                    break;
                                }

                            case "logic":
                                {
                                    trgDbf = "logic" + gintNumberLogic.ToString() + ".dbf";
                                    trgNdx = "logic" + gintNumberLogic.ToString() + ".ndx";
                                    break;
                                }

                            case "kum_exya":
                                {
                                    trgDbf = "kum_exya" + gintNumberKumexya.ToString() + ".dbf";
                                    trgNdx = "kum_exya" + gintNumberKumexya.ToString() + ".ndx";
                                    break;
                                }

                            case "kum_ex":
                                {
                                    trgDbf = "kum_ex" + gintNumberKumex.ToString() + ".dbf";
                                    trgNdx = "kum_ex" + gintNumberKumex.ToString() + ".ndx";
                                    break;
                                }

                            case "kus_exya":
                                {
                                    trgDbf = "kus_exya" + gintNumberKusexya.ToString() + ".dbf";
                                    trgNdx = "kus_exya" + gintNumberKusexya.ToString() + ".ndx";
                                    break;
                                }

                            case "kus_ex":
                                {
                                    trgDbf = "kus_ex" + gintNumberKusex.ToString() + ".dbf";
                                    trgNdx = "kus_ex" + gintNumberKusex.ToString() + ".ndx";
                                    break;
                                }

                            case "new_kusuri":
                                {
                                    trgDbf = "kusuri.dbf";
                                    trgNdx = "kusuri.ndx";
                                    break;
                                }

                            case "new_kum_ex":
                                {
                                    trgDbf = "kum_ex.dbf";
                                    trgNdx = "kum_ex.ndx";
                                    break;
                                }

                            case "new_kus_ex":
                                {
                                    trgDbf = "kus_ex.dbf";
                                    trgNdx = "kus_ex.ndx";
                                    break;
                                }
                        }
                        // Oraであれば、一時的にサーバのDBパスでファイルを置換
                        io.FileCopy(mdlCom.gServerDrsDir + "\\dbf\\" + trgDbf, mdlCom.gstrDrsDir + "\\dbf\\" + trgDbf, "", true);
                        io.FileCopy(mdlCom.gServerDrsDir + "\\dbf\\" + trgNdx, mdlCom.gstrDrsDir + "\\dbf\\" + trgNdx, "", true);
                    }
                }
                // ここまで
                if (Operators.CompareString(strTarget, "kusuri", false) == 0 | Operators.CompareString(strTarget, "new_kusuri", false) == 0)
                {
                    // For kusuri targets, a two-line script tells the M16 utility to write the
                    // field list of kusuri.dbf into $kusuri.scm. That file decides whether the
                    // "_z" seed is used.
                    var srcScm = mdlCom.gstrDrsDir + "\\win3\\$kusuri.scm";
                    var srcTxt = mdlCom.gstrDrsDir + "\\win3\\$kusuri_scm.txt";
                    using (var sw = new System.IO.StreamWriter(srcTxt, false, Encoding.GetEncoding("shift_jis")))
                    {
                        sw.WriteLine("sp_list kusuri.dbf " + srcScm + " -s");
                        sw.WriteLine("exit");
                    }
                    // The utility must finish writing $kusuri.scm before the Exists check below.
                    // If it produces no file, the "_z" switch is skipped.
                    io.ExecM16Uti32(System.IO.Path.GetFileName(srcTxt));
                    if (System.IO.File.Exists(srcScm))
                    {
                        string[] dbBuf;
                        using (var sr = new System.IO.StreamReader(srcScm, Encoding.GetEncoding("Shift-JIS")))
                        {
                            // The text is split on '\r' only, so each element after the first
                            // keeps a leading '\n'. A trailing line break leaves a short last
                            // element, which is why both of the last two elements are checked.
                            dbBuf = sr.ReadToEnd().Split('\r');
                        }
                        // The check looks for KU_ZORO, ignoring case, in the final field entries.
                        // The non-short-circuit '|' evaluates both sides.
                        if (dbBuf[dbBuf.Length - 2].ToUpper().Contains("KU_ZORO") | dbBuf[dbBuf.Length - 1].ToUpper().Contains("KU_ZORO"))
                        {
                            Log.Write("KU_ZOROが最後にあるのでパラメータ置換処理実行");
                            // Builds the "_z" seed path in the same folder. For example,
                            // X:\dir\tane.dbf becomes X:\dir\tane_z.dbf.
                            string oldPath = System.IO.Path.GetDirectoryName(strSrcCsv) + "\\" + System.IO.Path.GetFileNameWithoutExtension(strSrcCsv) + "_z" + System.IO.Path.GetExtension(strSrcCsv);
                            string strBuf;
                            using (var sr = new System.IO.StreamReader(strSrcArg, Encoding.GetEncoding("Shift-JIS")))
                            {
                                strBuf = sr.ReadToEnd();
                                // Every occurrence of the seed's file name in the argument file
                                // becomes the "_z" name. The result is written back over the
                                // argument file at its source path, before it is copied to win3.
                                var rep = strBuf.Replace(System.IO.Path.GetFileName(strSrcCsv), System.IO.Path.GetFileNameWithoutExtension(strSrcCsv) + "_z" + System.IO.Path.GetExtension(strSrcCsv));
                                strBuf = rep;
                                Log.Write("置換 : " + strBuf + " → " + rep);
                            }
                            using (var sw = new System.IO.StreamWriter(strSrcArg, false, Encoding.GetEncoding("shift_jis")))
                            {
                                sw.Write(strBuf);
                            }
                            // new_kusuri also rewrites a fixed argument file under the CD drive's
                            // server\dbf folder. That whole text is lowercased, not only the
                            // replaced name.
                            if (Operators.CompareString(strTarget, "new_kusuri", false) == 0)
                            {
                                var srcPath2 = mdlCom.gstrCdDrive + "\\server" + "\\dbf\\$dbupdate_kusuri_1.txt";
                                using (var sr = new System.IO.StreamReader(srcPath2, Encoding.GetEncoding("Shift-JIS")))
                                {
                                    strBuf = sr.ReadToEnd();
                                    var rep = strBuf.ToLower().Replace(System.IO.Path.GetFileName(strSrcCsv).ToLower(), System.IO.Path.GetFileNameWithoutExtension(strSrcCsv).ToLower() + "_z" + System.IO.Path.GetExtension(strSrcCsv).ToLower());
                                    strBuf = rep;
                                    Log.Write("置換 : " + strBuf + " → " + rep);
                                }
                                using (var sw = new System.IO.StreamWriter(srcPath2, false, Encoding.GetEncoding("shift_jis")))
                                {
                                    sw.Write(strBuf);
                                }
                            }
                            // 置換実行
                            strSrcCsv = oldPath;
                            Log.Write("置換 : " + strSrcCsv + " → " + oldPath);
                        }
                    }
                }
                // ここまで
                strDstCsv = strDrs + "\\dbf\\" + System.IO.Path.GetFileName(strSrcCsv);
                strDstArg = mdlCom.gstrDrsDir + "\\win3\\" + System.IO.Path.GetFileName(strSrcArg);
                // A missing seed file ends the method silently, before any copy or run.
                if (!io.Exists(strSrcCsv))
                {
                    return;
                }
                // ---------- コピー
                io.FileCopy(strSrcCsv, strDstCsv, "", true);
                io.FileCopy(strSrcArg, strDstArg, "", true);
                // ---------- 引数ファイル修正
                var intNum = 0;
                // new_ targets match no case, so intNum stays 0 and any '?' in their argument file
                // becomes "0".
                switch (strTarget)
                {
                    case "ku_mast":
                        {
                            intNum = gintNumberKumast;
                            break;
                        }

                    case "kusuri":
                        {
                            intNum = gintNumberKusuri;
                            break;
                        }

                    case "logic":
                        {
                            intNum = gintNumberLogic;
                            break;
                        }

                    case "kum_exya":
                        {
                            intNum = gintNumberKumexya;
                            break;
                        }

                    case "kum_ex":
                        {
                            intNum = gintNumberKumex;
                            break;
                        }

                    case "kus_exya":
                        {
                            intNum = gintNumberKusexya;
                            break;
                        }

                    case "kus_ex":
                        {
                            intNum = gintNumberKusex;
                            break;
                        }
                }
                var sr1 = new System.IO.StreamReader(strDstArg, Encoding.GetEncoding("Shift-JIS"));
                var sTmp = sr1.ReadToEnd();
                sr1.Close();
                // The replacements run in order: '?' becomes the target number (3 gives "3"), '#'
                // becomes the local exe folder, and '%' becomes strDrs\dbf. strDrs is the server
                // folder in isOra mode except for .txt argument files, where it was reset to
                // local.
                sTmp = sTmp.Replace("?", intNum.ToString());
                sTmp = sTmp.Replace("#", mdlCom.gstrDrsDir + "\\exe");
                sTmp = sTmp.Replace("%", strDrs + "\\dbf");
                Log.Write("置換 : % → " + strDrs);
                var sw1 = new System.IO.StreamWriter(strDstArg, false, Encoding.GetEncoding("shift_jis"));
                sw1.Write(sTmp);
                sw1.Close();
                // The '?' replacement is logged only for numbered targets, since new_ targets
                // always use 0.
                if (strTarget.ToLower().Contains("new_") == false)
                {
                    Log.Write("置換 : ? → " + intNum.ToString());
                }
                // The file extension alone decides how the argument file runs. Only the non-.bat
                // branch can copy staged files back to the server.
                if (Operators.CompareString(System.IO.Path.GetExtension(strDstArg).ToLower(), ".bat", false) == 0)
                {
                    io.ExecBatFile("win3\\" + System.IO.Path.GetFileName(strDstArg));
                }
                else
                {
                    // The utility is given just the file name because the argument file sits in
                    // the local win3 folder.
                    io.ExecM16Uti32(System.IO.Path.GetFileName(strDstArg));
                    // 処理後に、編集されたDBファイルをServerのDBパスへ戻す
                    if (isOra)
                    {
                        // Staged DBF and NDX files, now edited, overwrite the server copies. The
                        // local copies are then deleted, and a failed delete is ignored so the
                        // method still ends normally.
                        io.FileCopy(mdlCom.gstrDrsDir + "\\dbf\\" + trgDbf, mdlCom.gServerDrsDir + "\\dbf\\" + trgDbf, "", true);
                        io.FileCopy(mdlCom.gstrDrsDir + "\\dbf\\" + trgNdx, mdlCom.gServerDrsDir + "\\dbf\\" + trgNdx, "", true);
                        try
                        {
                            System.IO.File.Delete(mdlCom.gstrDrsDir + "\\dbf\\" + trgDbf);
                        }
                        catch (Exception ex)
                        {
                        }
                        try
                        {
                            System.IO.File.Delete(mdlCom.gstrDrsDir + "\\dbf\\" + trgNdx);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                comfn.MessageBoxShow(ex.Message, "M16UpdateKigen()");
            }
        }
        // --------------------------------------------------
        // 関数名  ： M16UpdateTen
        // 内容    ： 点数帯変更時、DBもセットで変更する。
        // 引数    ： なし
        // 戻り値  ： なし
        // --------------------------------------------------
        public void M16UpdateTen()
        {
            // Runs a sequence of steps that change kusuri.dbf. Seed files and argument files come
            // from two '|'-separated settings paired by index, so the second list needs at least
            // as many entries as the first. Before each step, the current kusuri.dbf is copied
            // into a numbered backup folder under both the DRS and backup directories. Each step
            // with a seed file present runs the utility and then rebuilds the kusuri indexes.
            try
            {
                var strSrcCsv = xml.ReadInstallerXml("DBUPDATE_TEN_TANE_DBF").Split('|');
                var strDstArg = xml.ReadInstallerXml("DBUPDATE_TEN_ARGUMENTS").Split('|');
                int i;
                {
                    // UBound gives Length - 1, so the loop runs once per seed entry. A setting
                    // with no '|' still runs one step.
                    var loopTo = Information.UBound(strSrcCsv, 1);
                    for (i = 0; i <= loopTo; i++)
                    {
                        // ---------- バックアップ
                        string strBackupDir = mdlCom.gstrDrsDir + "\\dbf\\" + xml.ReadInstallerXml("DBF_BACKUP_DIR") + "\\点数更新前_" + (i + 1).ToString();
                        // The folder is created only when io.Exists reports it absent, so repeated
                        // runs reuse it and the copy overwrites the earlier backup.
                        if (!io.Exists(strBackupDir, 1))
                        {
                            System.IO.Directory.CreateDirectory(strBackupDir);
                        }
                        string strFileName, strSrcFile, strDstFile;
                        strFileName = "kusuri.dbf";
                        strSrcFile = mdlCom.gstrDrsDir + "\\dbf\\" + strFileName;
                        strDstFile = strBackupDir + "\\" + strFileName;
                        io.FileCopy(strSrcFile, strDstFile, "退避", true);
                        // A second backup of the same local kusuri.dbf goes under gstrBackupDir
                        // with the same folder name.
                        strBackupDir = mdlCom.gstrBackupDir + "\\dbf\\" + xml.ReadInstallerXml("DBF_BACKUP_DIR") + "\\点数更新前_" + (i + 1).ToString();
                        if (!io.Exists(strBackupDir, 1))
                        {
                            System.IO.Directory.CreateDirectory(strBackupDir);
                        }
                        strDstFile = strBackupDir + "\\" + strFileName;
                        io.FileCopy(strSrcFile, strDstFile, "退避", true);
                        // ---------- 実行
                        if (System.IO.File.Exists(mdlCom.gstrCdDrive + "\\" + strSrcCsv[i]))
                        {
                            // The seed goes into the local dbf folder, and the paired argument
                            // file goes into win3 under its own name, where the M16 utility runs
                            // it.
                            strSrcFile = mdlCom.gstrDrsDir + "\\dbf\\" + System.IO.Path.GetFileName(mdlCom.gstrCdDrive + "\\" + strSrcCsv[i]);
                            io.FileCopy(mdlCom.gstrCdDrive + "\\" + strSrcCsv[i], strSrcFile, "", true);
                            strDstFile = mdlCom.gstrDrsDir + "\\win3\\" + System.IO.Path.GetFileName(mdlCom.gstrCdDrive + "\\" + strDstArg[i]);
                            io.FileCopy(mdlCom.gstrCdDrive + "\\" + strDstArg[i], strDstFile, "", true);
                            io.ExecM16Uti32(System.IO.Path.GetFileName(strDstFile));
                            // ---------- 引数ファイル修正
                            var srcArg = mdlCom.gstrCdDrive + "\\" + xml.ReadInstallerXml("YNDXMAK_KUSURI");
                            var dstArg = mdlCom.gstrDrsDir + "\\win3\\" + System.IO.Path.GetFileName(srcArg);
                            io.FileCopy(srcArg, dstArg, "", true);
                            var sr = new System.IO.StreamReader(dstArg, Encoding.GetEncoding("Shift-JIS"));
                            var sTmp = sr.ReadToEnd();
                            sr.Close();
                            sTmp = sTmp.Replace("#", mdlCom.gstrDrsDir + "\\exe");
                            sTmp = sTmp.Replace("%", mdlCom.gstrDrsDir + "\\dbf");
                            var sw = new System.IO.StreamWriter(dstArg, false, Encoding.GetEncoding("shift_jis"));
                            sw.Write(sTmp);
                            sw.Close();
                            io.ExecBatFile("win3\\" + System.IO.Path.GetFileName(dstArg));
                        }
                        // DB変更対象でない場合
                        else
                        {
                            // Skipped steps are only logged, and the loop moves on to the next
                            // index.
                            Log.Write("M16UpdateTen() = SKIP (" + mdlCom.gstrCdDrive + "\\" + strSrcCsv[i] + " なしのため)");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error, including a missing entry in the argument list, stops the remaining
                // steps and is shown in a message box.
                comfn.MessageBoxShow(ex.Message, "M16UpdateTen()");
            }
        }
    }
}

/*
 * Compares two fixed-width dumps of kusuri.dbf and reports changed rows, adds two fields to the
 * hokname.dbf schema, and rebuilds the kusuri data with an external tool, each step driven by
 * batch files it writes and then runs. All three methods build their dbf, exe and win3 paths from
 * mdlCom.gstrDrsDir and read and write text in Shift-JIS. M16CompareKusuri fills the fields
 * mudtKusuriOld, mudtKusuriNew and mudtKusuriCom, which keep their contents after it returns.
 * Every method catches any exception and shows its message in a message box instead of rethrowing
 * it.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Installer
{
    public partial class clsUpdateServer
	{
		/// <summary>
		/// Loads $kusuri_old.txt, dumps the current kusuri.dbf to $kusuri.txt, pairs rows by key
		/// and writes kusuri比較表.csv listing each paired row whose compared fields differ. No CSV is
		/// written when no pair differs.
		/// </summary>
		public void M16CompareKusuri()
		{
			
			try
			{
				// This method never writes the old dump, so without it there is nothing to compare
				// and it returns before running any batch.
				if (!io.Exists(mdlCom.gstrDrsDir + "\\dbf\\$kusuri_old.txt", 0))
				{
					return;
				}
				// num counts the rows read, and the array grows by one element per line, so its
				// length always equals the rows read so far.
				long num=0;
				using (var sr = new StreamReader(mdlCom.gstrDrsDir + "\\dbf\\$kusuri_old.txt", System.Text.Encoding.GetEncoding("Shift-JIS")))
				{
					while (sr.Peek() > -1)
					{
						string text = sr.ReadLine();
						Array.Resize<udtKusuri>(ref this.mudtKusuriOld, (int)(num + 1L));
						// Fields are cut by MidB start and length. The old layout puts SEQ at 227,
						// while the new layout read below puts it at 239, so the two loops must
						// keep their own offsets.
						this.mudtKusuriOld[(int)num].strID = Strings.Trim(mdlCom.MidB(text, 2, 5));
						this.mudtKusuriOld[(int)num].strNCODE = Strings.Trim(mdlCom.MidB(text, 7, 7));
						this.mudtKusuriOld[(int)num].strSEQ = Strings.Trim(mdlCom.MidB(text, 227, 5));
						// The key joins the trimmed ID, NCODE and SEQ. For example, ID "12", NCODE
						// "345" and SEQ "1" give the key "123451".
						this.mudtKusuriOld[(int)num].strKey = this.mudtKusuriOld[(int)num].strID + this.mudtKusuriOld[(int)num].strNCODE + this.mudtKusuriOld[(int)num].strSEQ;
						this.mudtKusuriOld[(int)num].strNAME = Strings.Trim(mdlCom.MidB(text, 14, 50));
						this.mudtKusuriOld[(int)num].strYOMI = Strings.Trim(mdlCom.MidB(text, 64, 6));
						this.mudtKusuriOld[(int)num].strTEN = Strings.Trim(mdlCom.MidB(text, 89, 17));
						this.mudtKusuriOld[(int)num].strGENKA = Strings.Trim(mdlCom.MidB(text, 152, 17));
						// LOGIC2 is 7 wide here but 13 wide from 200 in the new layout. Every
						// later field in the new layout starts 12 positions further on: KIGEN 214
						// to 226, MKUBUN 312 to 324 and DENCD 327 to 339.
						this.mudtKusuriOld[(int)num].strLOGIC2 = Strings.Trim(mdlCom.MidB(text, 194, 7));
						this.mudtKusuriOld[(int)num].strKIGEN = Strings.Trim(mdlCom.MidB(text, 214, 13));
						this.mudtKusuriOld[(int)num].strMKUBUN = Strings.Trim(mdlCom.MidB(text, 312, 15));
						this.mudtKusuriOld[(int)num].strDENCD = Strings.Trim(mdlCom.MidB(text, 327, 9));
						num += 1L;
					}
				}

				string text2 = "";
				// The batch runs exe\sp_list with kusuri.dbf, $kusuri.scm and $kusuri.txt as
				// arguments and ends with exit. $kusuri.txt is opened as soon as the batch call
				// returns, so the file must exist by then.
				text2 = text2 + mdlCom.gstrDrsDir + "\\exe\\sp_list " + mdlCom.gstrDrsDir + "\\dbf\\kusuri.dbf " + mdlCom.gstrDrsDir + "\\dbf\\$kusuri.scm " + mdlCom.gstrDrsDir + "\\dbf\\$kusuri.txt\r\n";
				text2 += "exit";
				string text3 = mdlCom.gstrDrsDir + "\\win3\\$splist_kusuri.bat";
				var swBat = new StreamWriter(text3, false, System.Text.Encoding.GetEncoding("shift_jis"));
				swBat.Write(text2);
				swBat.Close();
				io.ExecBatFile("win3\\$splist_kusuri.bat", "", 0);
				StreamReader streamReader;
				string text4;
				long num2;
				{
					// num is reused as the row counter for the new dump and starts again from
					// zero.
					num = 0L;
					streamReader = new StreamReader(mdlCom.gstrDrsDir + "\\dbf\\$kusuri.txt", System.Text.Encoding.GetEncoding("Shift-JIS"));
					while (streamReader.Peek() > -1)
					{
						text4 = streamReader.ReadLine();
						Array.Resize<udtKusuri>(ref this.mudtKusuriNew, (int)(num + 1L));
						this.mudtKusuriNew[(int)num].strID = Strings.Trim(mdlCom.MidB(text4, 2, 5));
						this.mudtKusuriNew[(int)num].strNCODE = Strings.Trim(mdlCom.MidB(text4, 7, 7));
						this.mudtKusuriNew[(int)num].strSEQ = Strings.Trim(mdlCom.MidB(text4, 239, 5));
						this.mudtKusuriNew[(int)num].strKey = this.mudtKusuriNew[(int)num].strID + this.mudtKusuriNew[(int)num].strNCODE + this.mudtKusuriNew[(int)num].strSEQ;
						this.mudtKusuriNew[(int)num].strNAME = Strings.Trim(mdlCom.MidB(text4, 14, 50));
						this.mudtKusuriNew[(int)num].strYOMI = Strings.Trim(mdlCom.MidB(text4, 64, 6));
						this.mudtKusuriNew[(int)num].strTEN = Strings.Trim(mdlCom.MidB(text4, 89, 17));
						this.mudtKusuriNew[(int)num].strGENKA = Strings.Trim(mdlCom.MidB(text4, 152, 17));
						this.mudtKusuriNew[(int)num].strLOGIC2 = Strings.Trim(mdlCom.MidB(text4, 200, 13));
						this.mudtKusuriNew[(int)num].strKIGEN = Strings.Trim(mdlCom.MidB(text4, 226, 13));
						this.mudtKusuriNew[(int)num].strMKUBUN = Strings.Trim(mdlCom.MidB(text4, 324, 15));
						this.mudtKusuriNew[(int)num].strDENCD = Strings.Trim(mdlCom.MidB(text4, 339, 9));
						num += 1L;
					}
					streamReader.Close();

					// Sorting relies on the element type's comparison. The new array must be sorted
					// by key for the lookup below to work.
					Array.Sort<udtKusuri>(this.mudtKusuriOld);
					Array.Sort<udtKusuri>(this.mudtKusuriNew);
					// UBound gives the last index, so num runs from 0 to length minus 1 inclusive.
					num2 = Information.UBound(this.mudtKusuriOld, 1);
					num = 0L;
					// num3 counts the differing pairs and sets the size of mudtKusuriCom.
					// blnZenTenFlag records whether at least one was found.
					long num3 = 0L;
					bool blnZenTenFlag = false;
					while (num <= num2)
					{
						// Each old entry is paired with the new entry of the same key. An entry
						// added or removed has no pair and is not compared.
						int intNew = Array.BinarySearch<udtKusuri>(this.mudtKusuriNew, this.mudtKusuriOld[(int)num]);
						// The field tests are joined with the non-short-circuit |, so all eight
						// are evaluated. The && still keeps mudtKusuriNew from being indexed when
						// BinarySearch returns a negative value for a missing key. ID, NCODE and
						// SEQ are not compared because they form the key.
						if ((intNew >= 0) && ((mudtKusuriOld[(int)num].strNAME != mudtKusuriNew[intNew].strNAME)
															| (mudtKusuriOld[(int)num].strYOMI != mudtKusuriNew[intNew].strYOMI)
															| (mudtKusuriOld[(int)num].strTEN != mudtKusuriNew[intNew].strTEN)
															| (mudtKusuriOld[(int)num].strGENKA != mudtKusuriNew[intNew].strGENKA)
															| (mudtKusuriOld[(int)num].strLOGIC2 != mudtKusuriNew[intNew].strLOGIC2)
															| (mudtKusuriOld[(int)num].strKIGEN != mudtKusuriNew[intNew].strKIGEN)
															| (mudtKusuriOld[(int)num].strMKUBUN != mudtKusuriNew[intNew].strMKUBUN)
															| (mudtKusuriOld[(int)num].strDENCD != mudtKusuriNew[intNew].strDENCD)))
						{
							// Each differing pair adds one element holding the key parts plus the
							// old and new value of every compared field, including the unchanged
							// ones.
							Array.Resize<udtKusuriCom>(ref this.mudtKusuriCom, (int)(num3 + 1L));
							this.mudtKusuriCom[(int)num3].strKey = this.mudtKusuriOld[(int)num].strKey;
							this.mudtKusuriCom[(int)num3].strID = this.mudtKusuriOld[(int)num].strID;
							this.mudtKusuriCom[(int)num3].strNCODE = this.mudtKusuriOld[(int)num].strNCODE;
							this.mudtKusuriCom[(int)num3].strSEQ = this.mudtKusuriOld[(int)num].strSEQ;
							this.mudtKusuriCom[(int)num3].strOldName = this.mudtKusuriOld[(int)num].strNAME;
							this.mudtKusuriCom[(int)num3].strNewName = this.mudtKusuriNew[intNew].strNAME;
							this.mudtKusuriCom[(int)num3].strOldYomi = this.mudtKusuriOld[(int)num].strYOMI;
							this.mudtKusuriCom[(int)num3].strNewYomi = this.mudtKusuriNew[intNew].strYOMI;
							this.mudtKusuriCom[(int)num3].strOldTen = this.mudtKusuriOld[(int)num].strTEN;
							this.mudtKusuriCom[(int)num3].strNewTen = this.mudtKusuriNew[intNew].strTEN;
							this.mudtKusuriCom[(int)num3].strOldGenka = this.mudtKusuriOld[(int)num].strGENKA;
							this.mudtKusuriCom[(int)num3].strNewGenka = this.mudtKusuriNew[intNew].strGENKA;
							this.mudtKusuriCom[(int)num3].strOldLogic2 = this.mudtKusuriOld[(int)num].strLOGIC2;
							this.mudtKusuriCom[(int)num3].strNewLogic2 = this.mudtKusuriNew[intNew].strLOGIC2;
							this.mudtKusuriCom[(int)num3].strOldKigen = this.mudtKusuriOld[(int)num].strKIGEN;
							this.mudtKusuriCom[(int)num3].strNewKigen = this.mudtKusuriNew[intNew].strKIGEN;
							this.mudtKusuriCom[(int)num3].strOldMkubun = this.mudtKusuriOld[(int)num].strMKUBUN;
							this.mudtKusuriCom[(int)num3].strNewMkubun = this.mudtKusuriNew[intNew].strMKUBUN;
							this.mudtKusuriCom[(int)num3].strOldDencd = this.mudtKusuriOld[(int)num].strDENCD;
							this.mudtKusuriCom[(int)num3].strNewDencd = this.mudtKusuriNew[intNew].strDENCD;
							num3 += 1L;
							blnZenTenFlag = true;
						}
						num += 1L;
					}

					if (blnZenTenFlag)
					{
						// The header lists 19 columns: three key columns, then old and new pairs
						// for eight fields. The row format below must keep the same order.
						string text5 = "\"ID\",\"NCODE\",\"SEQ\",\"旧KU_NAME\",\"新KU_NAME\",\"旧KU_YOMI\",\"新KU_YOMI\",\"旧KU_TEN\",\"新KU_TEN\",\"旧KU_GENKA\",\"新KU_GENKA\",\"旧KU_LOGIC2\",\"新KU_LOGIC2\",\"旧KU_KIGEN\",\"新KU_KIGEN\",\"旧KU_MKUBUN\",\"新KU_MKUBUN\",\"旧KU_DENCD\",\"新KU_DENCD\"\r\n";
						var sw = new StreamWriter(mdlCom.gstrDrsDir + "\\kusuri比較表.csv", false, System.Text.Encoding.GetEncoding("shift_jis"));
						long num4 = Information.UBound(this.mudtKusuriCom, 1);
						num = 0L;
						// The whole CSV is built as one string and written once. For example, two
						// differing pairs give the header plus two lines, each ending in CRLF.
						while (num <= num4)
						{
							udtKusuriCom udtKusuriCom = this.mudtKusuriCom[(int)num];
							// Only the old and new names are wrapped in double quotes. All other
							// values are written bare.
							text5 = string.Concat(new string[]
							{
								text5,
								udtKusuriCom.strID,
								",",
								udtKusuriCom.strNCODE,
								",",
								udtKusuriCom.strSEQ,
								",\"",
								udtKusuriCom.strOldName,
								"\",\"",
								udtKusuriCom.strNewName,
								"\",",
								udtKusuriCom.strOldYomi,
								",",
								udtKusuriCom.strNewYomi,
								",",
								udtKusuriCom.strOldTen,
								",",
								udtKusuriCom.strNewTen,
								",",
								udtKusuriCom.strOldGenka,
								",",
								udtKusuriCom.strNewGenka,
								",",
								udtKusuriCom.strOldLogic2,
								",",
								udtKusuriCom.strNewLogic2,
								",",
								udtKusuriCom.strOldKigen,
								",",
								udtKusuriCom.strNewKigen,
								",",
								udtKusuriCom.strOldMkubun,
								",",
								udtKusuriCom.strNewMkubun,
								",",
								udtKusuriCom.strOldDencd,
								",",
								udtKusuriCom.strNewDencd,
								"\r\n"
							});
							num += 1L;
						}
						sw.Write(text5);
						sw.Close();
						Log.Write("作成 : " + mdlCom.gstrDrsDir + "\\kusuri比較表.csv");
						Log.Write("");
					}

				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				// Any failure ends up here, including a missing $kusuri.txt after the batch, and
				// is shown with the method name as the caption.
				comfn.MessageBoxShow(ex.Message, "M16CompareKusuri()", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, "", 0, true);
				ProjectData.ClearProjectError();
			}
		}
		
		/// <summary>
		/// Backs up HOKNAME.DBF and HOKNAME.NDX, then adds HO_JIKORI2 and HO_JIKOGE2 to hokname.dbf
		/// unless the dumped schema already names HO_JIKORI2. After adding them it remakes the
		/// index and dumps the schema again to check both fields.
		/// </summary>
		public void M16CreateHoknameDbf()
		{
			try
			{						
				Log.Write("*************************************************************************************");
				Log.Write("  Hokname.dbf                                          ");
				Log.Write("*************************************************************************************");
				string strCommand;
				string strPath;
				string text = "";
				string strBackupDir = mdlCom.gstrBackupDir + "\\dbf";
				// The backup folder is created first so the two copies below have a target folder.
				if (!io.Exists(strBackupDir, 1))
				{
					Directory.CreateDirectory(strBackupDir);
				}
				string strFileName = "HOKNAME.DBF";
				string strSrcDbf = mdlCom.gstrDrsDir + "\\dbf\\" + strFileName;
				text = strBackupDir + "\\" + strFileName;
				io.FileCopy(strSrcDbf, text, "退避", true);
				strFileName = "HOKNAME.NDX";
				string strSrcNdx = mdlCom.gstrDrsDir + "\\dbf\\" + strFileName;
				text = strBackupDir + "\\" + strFileName;
				io.FileCopy(strSrcNdx, text, "退避", true);
				strCommand = "";
				// This dump writes the current schema to $hokname_old.scm and the rows to
				// $hokname_old.txt. The rows are reused below as input for build.
				strCommand = strCommand + mdlCom.gstrDrsDir + "\\exe\\sp_list " + mdlCom.gstrDrsDir + "\\dbf\\hokname.dbf " + mdlCom.gstrDrsDir + "\\dbf\\$hokname_old.scm " + mdlCom.gstrDrsDir + "\\dbf\\$hokname_old.txt\r\n";
				strCommand += "exit";
				strPath = mdlCom.gstrDrsDir + "\\win3\\$splist_hokname_old.bat";
				var sw = new StreamWriter(strPath, false, System.Text.Encoding.GetEncoding("shift_jis"));
				sw.Write(strCommand);
				sw.Close();
				io.ExecBatFile("win3\\$splist_hokname_old.bat", "", 0);
				string strScm;
				using (var sr = new StreamReader(mdlCom.gstrDrsDir + "\\dbf\\$hokname_old.scm", System.Text.Encoding.GetEncoding("Shift-JIS")))
				{
					strScm = sr.ReadToEnd();
				}
				// Only HO_JIKORI2 is searched for here, so a rerun after a successful add skips
				// the rebuild and logs SKIP.
				if (Strings.InStr(strScm, "HO_JIKORI2", CompareMethod.Binary) != 0)
				{
					Log.Write("HOKNAME.DBFスキーマ追加 = SKIP （追加済みのため）" + mdlCom.NowDateTime());
				}
				else
				{
					string[] array = new string[]
					{
						"2 2  HO_JIKORI2    I  1",
						"2 2  HO_JIKOGE2    I  3"
					};
					// The two field lines follow the old schema text directly, with CRLF between
					// them and none after the last. The result goes to $hokname.scm, so
					// $hokname_old.scm stays as dumped.
					strScm = strScm + array[0] + "\r\n";
					strScm += array[1];
					File.WriteAllText(mdlCom.gstrDrsDir + "\\dbf\\$hokname.scm", strScm, System.Text.Encoding.GetEncoding("shift_jis"));
					strCommand = "";
					// build is given the new schema together with the old row dump.
					strCommand = strCommand + mdlCom.gstrDrsDir + "\\exe\\build " + mdlCom.gstrDrsDir + "\\dbf\\hokname.dbf " + mdlCom.gstrDrsDir + "\\dbf\\$hokname.scm " + mdlCom.gstrDrsDir + "\\dbf\\$hokname_old.txt\r\n";
					strCommand += "exit";
					strPath = mdlCom.gstrDrsDir + "\\win3\\$build_hokname.bat";
					sw = new StreamWriter(strPath, false, System.Text.Encoding.GetEncoding("shift_jis"));
					sw.Write(strCommand);
					sw.Close();
					io.ExecBatFile("win3\\$build_hokname.bat", "", 0);
					strCommand = "";
					// The index is remade on ho_kanno and ho_seq. It runs after build, so it works
					// on the rebuilt file.
					strCommand = strCommand + mdlCom.gstrDrsDir + "\\exe\\yndxmak " + mdlCom.gstrDrsDir + "\\dbf\\hokname.dbf " + mdlCom.gstrDrsDir + "\\dbf\\HOKNAME.NDX ho_kanno ho_seq\r\n";
					strCommand += "exit";
					strPath = mdlCom.gstrDrsDir + "\\win3\\$yndxmak_hokname.bat";
					sw = new StreamWriter(strPath, false, System.Text.Encoding.GetEncoding("shift_jis"));
					sw.Write(strCommand);
					sw.Close();
					// Path.GetFileName(strPath) yields $yndxmak_hokname.bat, the same relative
					// name form that the other calls pass literally.
					io.ExecBatFile("win3\\" + Path.GetFileName(strPath), "", 0);
					strCommand = "";
					// A third dump to separate $hokname_check files reads the schema back as it
					// stands after the rebuild.
					strCommand = strCommand + mdlCom.gstrDrsDir + "\\exe\\sp_list " + mdlCom.gstrDrsDir + "\\dbf\\hokname.dbf " + mdlCom.gstrDrsDir + "\\dbf\\$hokname_check.scm " + mdlCom.gstrDrsDir + "\\dbf\\$hokname_check.txt\r\n";
					strCommand += "exit";
					strPath = mdlCom.gstrDrsDir + "\\win3\\$splist_hokname_check.bat";
					sw = new StreamWriter(strPath, false, System.Text.Encoding.GetEncoding("shift_jis"));
					sw.Write(strCommand);
					sw.Close();
					io.ExecBatFile("win3\\$splist_hokname_check.bat", "", 0);
					using (var sr = new StreamReader(mdlCom.gstrDrsDir + "\\dbf\\$hokname_check.scm", System.Text.Encoding.GetEncoding("Shift-JIS")))
					{ 
						strScm = sr.ReadToEnd(); 
					}
					// Both new field names must be present. The & evaluates both InStr calls.
					if (Strings.InStr(strScm, "HO_JIKORI2", CompareMethod.Binary) != 0 & Strings.InStr(strScm, "HO_JIKOGE2", CompareMethod.Binary) != 0)
					{
						Log.Write("HOKNAME.DBFスキーマ追加 = OK" + mdlCom.NowDateTime());
					}
					else
					{
						Log.Write("HOKNAME.DBFスキーマ追加 = NG" + mdlCom.NowDateTime());
						// On failure the method name is appended between commas to mdlCom.gstrErr,
						// and earlier entries are kept.
						mdlCom.gstrErr += ",M16CreateHoknameDbf(),";
					}
				}

			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				comfn.MessageBoxShow(ex.Message, "M16CreateHoknameDbf()", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, "", 0, false);
				ProjectData.ClearProjectError();
			}
		}
		
		/// <summary>
		/// Backs up the kusuri data, then copies setting-listed data and argument files from
		/// mdlCom.gstrCdDrive. It runs ExecM16Uti32 twice and removes the kusuri table or file
		/// between the two runs. ora switches between the table kusuri_dbf and the file kusuri.dbf.
		/// </summary>
		public void UpdateTen(bool ora = false)
		{
			try
			{
				string text = "kusuri.dbf";
				string strDbfPath = mdlCom.gstrDrsDir + "\\dbf\\" + text;
                if (ora)
                {
                    // The backup table name includes the INSTALLER_VERSION setting. Because drop
                    // comes before create, a second run with the same version replaces the earlier
                    // backup.
                    string strTable = "BACKUP" + xml.ReadInstallerXml("INSTALLER_VERSION") + "_KUSURI_TEN";
                    string txtSql = "";
                    txtSql += " SET ECHO ON;\r\n";
                    txtSql += " drop table " + strTable + ";\r\n";
                    txtSql += " create table " + strTable + " as select * from kusuri_dbf;\r\n";
                    txtSql += " SET ECHO OFF;";
                    Log.Write("退避 : kusuri_dbf → " + strTable);
                    OraExecSqlPlus2("BackupTable_kusuridbf.sql", txtSql);
                }
                else
                {
					// The file is copied into two folders, one under the DRS dbf folder and one
					// under mdlCom.gstrBackupDir. Both end in the DBF_BACKUP_DIR setting and the
					// same fixed subfolder.
					var strBackupDir = mdlCom.gstrDrsDir + "\\dbf\\" + xml.ReadInstallerXml("DBF_BACKUP_DIR") + "\\点数更新前";
					if (!io.Exists(strBackupDir, 1)) {
						Directory.CreateDirectory(strBackupDir);
					}
					string strDstFile = strBackupDir + "\\" + text;
					io.FileCopy(strDbfPath, strDstFile, "退避", true);
					strBackupDir = mdlCom.gstrBackupDir + "\\dbf\\" + xml.ReadInstallerXml("DBF_BACKUP_DIR") + "\\点数更新前";
					if (!io.Exists(strBackupDir, 1))
					{
						Directory.CreateDirectory(strBackupDir);
					}
					strDstFile = strBackupDir + "\\" + text;
					io.FileCopy(strDbfPath, strDstFile, "退避", true);
                }
				string strPrefix = "";
				if (ora)
				{
					// The prefix selects the ORA_ variants of both settings read below, so the
					// Oracle and DBF paths can list different files.
					strPrefix = "ORA_";
				}
				// The setting is a '|'-separated list of paths relative to the CD drive root.
				string[] array = xml.ReadInstallerXml(strPrefix + "DBUPDATE_TEN_TANE_DBF").Split(new char[]
				{
					'|'
				});
				int num = 0;
				while (num < array.Length) {
					var strSrcCsv = array[num];
					// Only the file name is kept, so folders in the setting are dropped. For
					// example, "a\b.csv" is copied to dbf\b.csv.
					var strDstCsv = mdlCom.gstrDrsDir + "\\dbf\\" + Path.GetFileName(mdlCom.gstrCdDrive + "\\" + strSrcCsv);
					io.FileCopy(mdlCom.gstrCdDrive + "\\" + strSrcCsv, strDstCsv, "", true);
					num++;
				}
				array = xml.ReadInstallerXml(strPrefix + "DBUPDATE_TEN_ARGUMENTS").Split(new char[] { '|' });
				string[] paths = null;
				int intCount = 0;
				foreach (string strSrcArg in array)
				{
					string strDstArg = mdlCom.gstrDrsDir + "\\win3\\" + Path.GetFileName(mdlCom.gstrCdDrive + "\\" + strSrcArg);
					// Each pass resizes paths to intCount + 2, so the last element is always left
					// null. Elements 0 and 1 are used below, so the setting must list at least two
					// argument files.
					paths = (string[])Utils.CopyArray(paths, new string[intCount + 2]);
					paths[intCount] = strDstArg;
					io.FileCopy(mdlCom.gstrCdDrive + "\\" + strSrcArg, strDstArg, "", true);
					string strBuf;
					using (var sr = new StreamReader(strDstArg, System.Text.Encoding.GetEncoding("Shift-JIS")))
					{
						strBuf = sr.ReadToEnd();
					}
					// Every "?" in the argument file is replaced with the DRS dbf folder. For
					// example, "?\kusuri.dbf" becomes gstrDrsDir plus "\dbf\kusuri.dbf".
					strBuf = strBuf.Replace("?", mdlCom.gstrDrsDir + "\\dbf");
					using (var sw = new StreamWriter(strDstArg, false, System.Text.Encoding.GetEncoding("shift_jis")))
					{
						sw.Write(strBuf);
					}
					intCount++;
				}
				if (ora){
					// The Oracle path copies one more data file, named by
					// DBUPDATE_KIGEN_TANE_DBF_NEW_KUSURI, before the first tool run.
					string strSrcCsv = xml.ReadInstallerXml("DBUPDATE_KIGEN_TANE_DBF_NEW_KUSURI");
					string strDstCsv = mdlCom.gstrDrsDir + "\\dbf\\" + Path.GetFileName(mdlCom.gstrCdDrive + "\\" + strSrcCsv);
					io.FileCopy(mdlCom.gstrCdDrive + "\\" + strSrcCsv, strDstCsv, "", true);
				}
				// The first run uses the first argument file and happens while the old table or
				// file still exists. Only the file name is passed.
				io.ExecM16Uti32(Path.GetFileName(paths[0]));
				if (ora){
					string txtSql = "";
					txtSql += " SET ECHO ON;\r\n";
					txtSql += " drop table kusuri_dbf;\r\n";
					txtSql += " SET ECHO OFF;";
					Log.Write("削除 : kusuri_dbf");
					OraExecSqlPlus2("drop_kusuridbf.sql", txtSql);
				}else{
					// The file is deleted only after both backup copies above have been made.
					File.Delete(strDbfPath);
				}
				// The second run uses the second argument file and happens after the table or file
				// has been removed.
				io.ExecM16Uti32(Path.GetFileName(paths[1]));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				comfn.MessageBoxShow(ex.Message, "M16UpdateTen()", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, "", 0, true);
				ProjectData.ClearProjectError();
			}
		}
	}
}

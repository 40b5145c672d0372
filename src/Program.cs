/*
 * Entry point: loads the media's folder settings into the shared fields of mdlCom, then runs the
 * clsUpdateServer job named by the second argument, passing the target and "ora" flag where the
 * job takes them.
 */
using System;

namespace Installer
{
    public static class Program
    {
        // Installer.exe MEDIA JOB [TARGET] [ora]
        [STAThread]
        public static void Main(string[] args)
        {
            // Set first, because ReadInstallerXml opens Installer.xml under this folder.
            mdlCom.gstrCdDrive = args[0];
            var xml = new clsXml();
            mdlCom.gstrDrsDir = xml.ReadInstallerXml("DRS_DIR");
            mdlCom.gServerDrsDir = xml.ReadInstallerXml("SERVER_DRS_DIR");
            mdlCom.gstrBackupDir = xml.ReadInstallerXml("BACKUP_DIR");
            var cls = new clsUpdateServer();
            // Only the last argument is checked, so "M16UpdateKigen ku_mast ora" gives true.
            bool blnOra = args[args.Length - 1] == "ora";
            // A job name matching no case ends the program without doing anything.
            switch (args[1])
            {
                case "M16CreateNewDbf":
                    cls.M16CreateNewDbf(args[2], blnOra);
                    break;
                case "M16UpdateKigen":
                    cls.M16UpdateKigen(args[2], blnOra);
                    break;
                case "M16UpdateTen":
                    cls.M16UpdateTen();
                    break;
                case "M16CompareKusuri":
                    cls.M16CompareKusuri();
                    break;
                case "M16CreateHoknameDbf":
                    cls.M16CreateHoknameDbf();
                    break;
                case "UpdateTen":
                    cls.UpdateTen(blnOra);
                    break;
            }
        }
    }
}

/*
 * Pairs the old and new values of one drug row: the key and three identifying fields appear once,
 * and the other eight columns each as an old and a new string.
 */
namespace Installer
{
    public struct udtKusuriCom
    {
        public string strKey;
        public string strID;
        public string strNCODE;
        public string strSEQ;
        public string strOldName;
        public string strNewName;
        public string strOldYomi;
        public string strNewYomi;
        public string strOldTen;
        public string strNewTen;
        public string strOldGenka;
        public string strNewGenka;
        public string strOldLogic2;
        public string strNewLogic2;
        public string strOldKigen;
        public string strNewKigen;
        public string strOldMkubun;
        public string strNewMkubun;
        public string strOldDencd;
        public string strNewDencd;
    }
}

using System;

namespace Installer
{
    public struct CompanyStaff : IComparable<CompanyStaff>
    {
        public string strKey;
        public string strID;
        public string strNCODE;
        public string strSEQ;
        public string strNAME;
        public string strYOMI;
        public string strTEN;
        public string strGENKA;
        public string strLOGIC2;
        public string strKIGEN;
        public string strMKUBUN;
        public string strDENCD;

        public int CompareTo(CompanyStaff other)
        {
            return string.CompareOrdinal(strKey, other.strKey);
        }
    }
}

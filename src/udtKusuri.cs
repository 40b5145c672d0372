/*
 * One drug row of a table dump; sorting an array of these orders rows by strKey compared
 * ordinally, by character code, regardless of culture.
 */
using System;

namespace Installer
{
    public struct udtKusuri : IComparable<udtKusuri>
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

        public int CompareTo(udtKusuri other)
        {
            return string.CompareOrdinal(strKey, other.strKey);
        }
    }
}

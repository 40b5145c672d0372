/*
 * Reads one setting from Installer.xml on the media: the file is loaded afresh on every call, the
 * key is looked up as an XPath under the root element, and its text is returned, or an empty
 * string when no node matches.
 */
using System.IO;
using System.Xml;

namespace Installer
{
    public class clsXml
    {
        // --------------------------------------------------
        // 関数名  ： ReadInstallerXml
        // 内容    ： メディアのInstaller.xmlから設定値を読む。(なければ"")
        // --------------------------------------------------
        public string ReadInstallerXml(string strKey)
        {
            var doc = new XmlDocument();
            using (var fs = new FileStream(mdlCom.gstrCdDrive + "\\Installer.xml", FileMode.Open, FileAccess.Read))
            {
                doc.Load(fs);
            }
            XmlNode node = doc.DocumentElement.SelectSingleNode(strKey);
            if (node == null)
            {
                return "";
            }
            return node.InnerText;
        }
    }
}

/*
 * Logs each dialog's caption and text to Installer.log before showing it, and returns the button
 * the user chose.
 */
using System.Windows.Forms;

namespace Installer
{
    public class clsComFn
    {
        public DialogResult MessageBoxShow(string strText, string strCaption, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Exclamation, string strKey = "", int intNo = 0, bool blnFlag = true)
        {
            Log.Write(strCaption + " : " + strText);
            return MessageBox.Show(strText, strCaption, buttons, icon);
        }
    }
}

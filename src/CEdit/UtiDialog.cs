/*
 * Shows an ErrorDialog modally, disposes it once it closes, and always returns false.
 */
using System.Windows.Forms;

namespace CEdit
{
    public class UtiDialog
    {
        static ErrorDialog E_Dialog;

        public static bool ShowErrorDialog(string message,string detailmessage)
        {
            E_Dialog = new ErrorDialog(message, detailmessage);
            E_Dialog.ShowDialog();
            E_Dialog.End();
			return false;
        }
    }
}

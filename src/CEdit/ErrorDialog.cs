/*
 * Fixed 400 by 500 error window: the title shows error_message, and a label filling the window
 * shows detail_message when it is non-null and non-empty; End disposes it.
 */
namespace CEdit
{
    public class ErrorDialog : CEditWindow
    {
        public ErrorDialog(string error_message,string detail_message) : base(false)
        {
            Width = 400;
            Height = 500;

            this.Text = error_message;
            if (detail_message != null)
            {
                if (detail_message != "")
                {
                    AddLabel(0, 0, 400, 500, detail_message);
                }
            }
        }

        public void End()
        {
            Dispose();
        }
    }
}

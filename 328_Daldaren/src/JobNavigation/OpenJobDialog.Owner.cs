using System.Windows.Forms;

// The open-job dialog shown with no owner window (part 020's print session tab strip opens it so;
// written from that caller, no part declares it).
namespace Daldaren.JobNavigation
{
    public partial class OpenJobDialog
    {
        /// <summary>
        /// Shows the dialog over the active window (no owner given) and gives the button chosen.
        /// </summary>
        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }
    }
}

using System.Windows.Forms;

namespace Daldaren.Shared.DesignedDialogs
{
    /// <summary>
    /// What the main window's properties pane (part 020) sets and reads of a designed dialog: the
    /// "show this dialog automatically" choice, whether the user changed it, and a dialog that is
    /// only closed (its edits kept) rather than accepted or cancelled.
    /// </summary>
    public partial class DialogFormBase
    {
        private bool autoDisplayGiven;

        /// <summary>
        /// Whether the dialog is shown automatically when its properties are chosen (the check box;
        /// the value given is remembered, to tell whether the user changed it).
        /// </summary>
        public bool AutomaticallyDisplayDialog
        {
            get { return checkBox_AutoDisplayDialog.Checked; }
            set
            {
                autoDisplayGiven = value;
                checkBox_AutoDisplayDialog.Checked = value;
            }
        }

        /// <summary>
        /// Whether the user changed the "show automatically" choice while the dialog was open (the
        /// check box shown and no longer as given).
        /// </summary>
        public bool OverrideAutoDisplay
        {
            get { return checkBox_AutoDisplayDialog.Visible && checkBox_AutoDisplayDialog.Checked != autoDisplayGiven; }
        }

        /// <summary>
        /// Makes the dialog one that is only closed: the OK button goes, the Cancel button becomes
        /// Close and keeps the edits (it ends the dialog with OK, as Esc does).
        /// </summary>
        public void UseCloseButton()
        {
            okButton.Visible = false;
            cancelButton.Text = "Close";
            cancelButton.DialogResult = DialogResult.OK;
            AcceptButton = cancelButton;
            CancelButton = cancelButton;
        }
    }
}

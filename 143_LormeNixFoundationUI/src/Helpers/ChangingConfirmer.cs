/*
 * A validation rule that asks the user to confirm a change: it shows a confirmation box using
 * Message and Title and lets the value pass only when the answer is Yes.
 */
using System.Globalization;
using System.Windows.Controls;

using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Foundation.UI.Helpers
{
    public class ChangingConfirmer : RefreshTargetOnErrorVR
    {
        private string _message;
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        protected override ValidationResult InternalValidate(object value, CultureInfo cultureInfo)
        {
            if (MessageBoxEx.ShowConfirmationMessage(_message, _title) == MessageBoxEx.ResultValue.Yes)
            {
                return new ValidationResult(true, null);
            }
            else
            {
                // Any answer other than Yes fails validation with no error content attached.
                return new ValidationResult(false, null);
            }
        }
    }

}

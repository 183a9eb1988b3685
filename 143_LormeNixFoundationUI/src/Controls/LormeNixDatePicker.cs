using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// The suite's date picker: a date picker whose text box takes the date typed when Enter is
    /// pressed, as it does when focus leaves.
    /// </summary>
    public class LormeNixDatePicker : DatePicker
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter && DateTimeParse(Text) is System.DateTime date)
            {
                SelectedDate = date;
            }

            base.OnPreviewKeyDown(e);
        }

        private static System.DateTime? DateTimeParse(string text)
        {
            return System.DateTime.TryParse(text, out var date) ? date : (System.DateTime?)null;
        }
    }
}

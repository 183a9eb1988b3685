// Stand-in for ActiproSoftware.Editors.Wpf's DateTimeEditBox: an edit box of a nullable date and
// time, shown in the current culture's short date and time.
using System;
using System.Globalization;

namespace ActiproSoftware.Windows.Controls.Editors
{
    public class DateTimeEditBox : DateEditBox
    {
        protected override string ConvertToString(DateTime? valueToConvert)
        {
            return valueToConvert?.ToString("g", CultureInfo.CurrentCulture);
        }
    }
}

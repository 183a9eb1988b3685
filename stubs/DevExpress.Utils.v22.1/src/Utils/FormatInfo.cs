// Stand-in for DevExpress.Utils.FormatInfo (DevExpress.Utils.v22.1): the format string and kind a value is shown with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public class FormatInfo
    {
        public string FormatString { get; set; } = string.Empty;

        public FormatType FormatType { get; set; }

        /// <summary>A value as text in this format.</summary>
        public string GetDisplayText(object value)
        {
            if (value == null)
                return string.Empty;
            if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString))
                return value.ToString();
            return FormatString.Contains("{0") ? string.Format(FormatString, value) : value is IFormattable f ? f.ToString(FormatString, null) : value.ToString();
        }
    }
}

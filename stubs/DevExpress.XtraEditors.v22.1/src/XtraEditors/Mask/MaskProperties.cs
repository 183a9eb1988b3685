// Stand-in for DevExpress.XtraEditors.Mask.MaskProperties (DevExpress.XtraEditors.v22.1): an editor's input mask.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }

        public string EditMask { get; set; } = string.Empty;

        public bool UseMaskAsDisplayFormat { get; set; }

        public bool BeepOnError { get; set; }

        /// <summary>Whether text fits the mask: a regular expression or the .NET masked text rules.</summary>
        public bool IsMatch(string text)
        {
            switch (MaskType)
            {
                case MaskType.None:
                    return true;
                case MaskType.RegEx:
                    return System.Text.RegularExpressions.Regex.IsMatch(text ?? string.Empty, "^(" + EditMask + ")$");
                case MaskType.Numeric:
                    return decimal.TryParse(text, out _);
                case MaskType.DateTime:
                case MaskType.DateTimeAdvancingCaret:
                    return DateTime.TryParse(text, out _);
                default:
                    var provider = new System.ComponentModel.MaskedTextProvider(EditMask);
                    return provider.Set(text ?? string.Empty) && provider.MaskCompleted;
            }
        }
    }
}

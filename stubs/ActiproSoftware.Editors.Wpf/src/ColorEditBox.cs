// Stand-in for ActiproSoftware.Windows.Controls.Editors.ColorEditBox (ActiproSoftware.Editors.Wpf): an
// edit box of a nullable color, its text a color name or #AARRGGBB value.
using System.Collections.Generic;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.Editors
{
    public class ColorEditBox : Primitives.PartEditBoxBase<Color?>
    {
        protected override string ConvertToString(Color? valueToConvert)
        {
            return valueToConvert?.ToString();
        }

        protected override Primitives.IncrementalChangeRequest<Color?> CreateIncrementalChangeRequest(Primitives.IncrementalChangeRequestKind kind)
        {
            return null;
        }

        protected override IList<Primitives.IPart> GenerateParts()
        {
            return new Primitives.IPart[0];
        }

        protected override bool IsValidValue(Color? value)
        {
            return true;
        }

        protected override bool TryConvertFromString(string textToConvert, bool canCoerce, out Color? value)
        {
            value = null;
            if (string.IsNullOrWhiteSpace(textToConvert))
            {
                return false;
            }

            try
            {
                value = (Color)ColorConverter.ConvertFromString(textToConvert);
                return true;
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}

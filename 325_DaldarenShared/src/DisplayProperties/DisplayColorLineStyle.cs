using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A CAD object's colour and line style in the property grid; the edited style is read back
    /// through InternalStyle.
    /// </summary>
    public class DisplayColorLineStyle : DisplayPropertiesBase
    {
        public DisplayColorLineStyle(ColorLineStyle style)
        {
            InternalStyle = style;
        }

        [Browsable(false)]
        public ColorLineStyle InternalStyle { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.DisplayColorLineStyle); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }
    }
}

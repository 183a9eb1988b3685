using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The cripple framing composite of a beam's grid.
    /// </summary>
    public class DisplayCrippleFramingProperties : DisplayPropertiesBase
    {
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }
    }
}

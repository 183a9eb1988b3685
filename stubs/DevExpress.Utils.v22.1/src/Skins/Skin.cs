// Stand-in for DevExpress.Skins.Skin (DevExpress.Utils.v22.1): the elements of a skin, by name.
using System.Collections.Generic;

namespace DevExpress.Skins
{
    public class Skin
    {
        private readonly Dictionary<string, SkinElement> _elements = new Dictionary<string, SkinElement>();

        public SkinElement this[string elementName]
        {
            get
            {
                if (!_elements.TryGetValue(elementName, out SkinElement element))
                    _elements[elementName] = element = new SkinElement();
                return element;
            }
        }
    }
}

/*
 * Exposes one enumerated material property as its string value: GetValue hands the material handle
 * to the delegate given at construction and returns whatever it yields, holding no value itself.
 */
namespace LormeNix.Materials.ModelAccess
{
    public class EnumAccessor : PropertyAccessor
    {
        private readonly ValueDelegate _valueDelegate;

        internal EnumAccessor(EnumPropertyType propertyType, ValueDelegate valueDelegate)
            : base(propertyType)
        {
            _valueDelegate = valueDelegate;
        }

        public string GetValue(MaterialHandle material)
        {
            return _valueDelegate(material);
        }

        internal delegate string ValueDelegate(MaterialHandle material);
    }
}

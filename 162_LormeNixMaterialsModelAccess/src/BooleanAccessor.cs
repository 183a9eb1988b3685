/*
 * Exposes one boolean material property: the internal creator supplies a delegate, and GetValue
 * passes the material handle to it and returns its result unchanged, while the property type goes
 * to the base accessor.
 */
namespace LormeNix.Materials.ModelAccess
{
    public sealed class BooleanAccessor : PropertyAccessor
    {
        private readonly ValueDelegate _valueDelegate;

        internal BooleanAccessor(BooleanPropertyType propertyType, ValueDelegate valueDelegate)
            : base(propertyType)
        {
            _valueDelegate = valueDelegate;
        }

        public bool GetValue(MaterialHandle material)
        {
            return _valueDelegate(material);
        }

        internal delegate bool ValueDelegate(MaterialHandle material);
    }
}

/*
 * Exposes one integer material property by forwarding each GetValue call to the delegate supplied
 * at construction, so every result reflects the delegate's answer at that moment.
 */
namespace LormeNix.Materials.ModelAccess
{
    public sealed class IntegerAccessor : PropertyAccessor
    {
        private readonly ValueDelegate _valueDelegate;

        internal IntegerAccessor(IntegerPropertyType propertyType, ValueDelegate valueDelegate) 
            : base(propertyType)
        {
            _valueDelegate = valueDelegate;
        }

        public int GetValue(MaterialHandle material)
        {
            return _valueDelegate(material);
        }

        internal delegate int ValueDelegate(MaterialHandle material);
    }
}

/*
 * Holds a float with lower and upper limits and a number of decimal places, and converts it to and
 * from text for property editing. DecimalQuantityConverter keeps the limits and places in its own
 * fields, copied from the edited property when parsing or from the value being formatted, so
 * CreateConversionMessage reports whichever limits the last call stored. Parsing turns a number
 * outside those limits into null. The array converter formats each element with a new
 * DecimalQuantityConverter and joins the strings with commas.
 */
using System.ComponentModel;
using System.Linq;
using LormeNix.Infrastructure.Resources.Strings;
using System.Collections.Generic;
using System.Globalization;

namespace LormeNix.DisplayProperties
{
    [System.Serializable]
    [TypeConverter(typeof(DecimalQuantityConverter))]
    public class DecimalQuantity : DisplayPropertiesTypeBase, System.ICloneable
    {
        private int decimalPlaces;
        public DecimalQuantity( float f )
            : this( f, float.MinValue, float.MaxValue ) { }
        public DecimalQuantity( float f, float minValue, float maxValue )
            : this( f, minValue, maxValue, 2) { }
        /// <summary>
        /// The shorter constructors end here, defaulting to the whole float range and 2 decimal
        /// places; the value and limits are passed to the base type and only the places are kept in
        /// this class.
        /// </summary>
        public DecimalQuantity( float f, float minValue, float maxValue, int decimalPlaces )
            : base( f, minValue, maxValue )
        {
            this.decimalPlaces = decimalPlaces;    
        }

        public int DecimalPlaces
        {
            get { return decimalPlaces; }
        }
    }

    public class DecimalQuantityConverter : UnitsConverterBase
    {
        protected float _minValue = float.MinValue;
        protected float _maxValue = float.MaxValue;
        /// <summary>
        /// These defaults apply until a parse or format call copies real limits from a
        /// DecimalQuantity, and they stay shared across later calls on the same converter.
        /// </summary>
        protected int _decimalPlaces = 2;
        public override string CreateConversionMessage( string newValue )
        {
            return string.Format( Strings.Text( PropertyStrings.DisplayProps_OutOfRange ), newValue, _minValue, _maxValue );
        }
        protected override object CreateNewType( ITypeDescriptorContext context, string newValue )
        {
            DecimalQuantity result = null;
            float val;
            // Text that fails to parse but still matches IsNumericDecimal takes neither branch and
            // gives null; text that does not look numeric at all, such as "abc", gives the
            // property's current value, so the edit leaves it unchanged.
            if( float.TryParse( newValue, out val ) )
            {
                // Take the limits from the property being edited when it is known.
                DecimalQuantity current = ( context != null && context.PropertyDescriptor != null ) ? context.PropertyDescriptor.GetValue( context.Instance ) as DecimalQuantity : null;
                // Without a current DecimalQuantity the limits stored by earlier calls stay in
                // force.
                if( current != null )
                {
                    _minValue = current.MinValue;
                    _maxValue = current.MaxValue;
                    _decimalPlaces = current.DecimalPlaces;
                }
                // A parsed number outside the limits yields null.
                result = ( val >= _minValue && val <= _maxValue ) ? new DecimalQuantity( val, _minValue, _maxValue, _decimalPlaces ) : null;
            }
            // newValue is not a valid number - just return the existing value if it's not numeric
            else if( !DisplayLabel.IsNumericDecimal( newValue ) )
            {
                result = (DecimalQuantity)context.PropertyDescriptor.GetValue( context.Instance );
            }
            return result;
        }
        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destType )
        {
            if( destType == typeof( string ) && value is DecimalQuantity )
            {
                DecimalQuantity dq = (DecimalQuantity)value;
                _minValue = dq.MinValue;
                _maxValue = dq.MaxValue;
                _decimalPlaces = dq.DecimalPlaces;
                // The fields are updated first so a later message shows these limits; with 2
                // places the format is "F2", so 1.5 becomes "1.50".
                return dq.Value.ToString( "F" + _decimalPlaces.ToString() );
            }

            return base.ConvertTo( context, culture, value, destType );
        }
    }

    public class DecimalQuantityArrayConverter : ExpandableObjectConverter
    {
        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destType )
        {
            if (!(value is IEnumerable<DecimalQuantity>))
            {
                return base.ConvertTo(context, culture, value, destType);
            }

            DecimalQuantityConverter dqConverter = new DecimalQuantityConverter();
            // The two-argument ConvertTo overload passes no context, so each element is formatted
            // from its own places, for example "1.50, 2.25".
            List<object> dqList = (value as IEnumerable<DecimalQuantity>).Select(dq => dqConverter.ConvertTo(dq, destType)).ToList();
            return string.Join(", ", dqList);
        }   
    }
}

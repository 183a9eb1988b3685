/*
 * Holds an integer with hard limits and a narrower default range, and converts it to and from text
 * for property editing. When both defaults are moved off int.MinValue and int.MaxValue, each
 * integer in the default range becomes a standard value. These values are offered through the
 * converter's standard-values list and through a StringPicker with the current value selected.
 * QuantityConverter copies the limits and defaults from the edited property or the last formatted
 * value into its fields, which CreateConversionMessage and GetStandardValuesSupported read.
 * Equality and hash code depend only on Value, and Equals also accepts a boxed int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
    [Serializable]
    [TypeConverter(typeof(QuantityConverter))]
    [UIAutoTypeEditor(false)] // Do not Auto Generate UI for this type of object
    public class Quantity : ICloneable, IHaveStandardValuesAsStrings, IEquatable<Quantity>
    {
        int val;
        int minVal;
        int maxVal;
        int minDefault;
        int maxDefault;

        /// <summary>
        /// Value starts at int.MaxValue with the full int range and full defaults, so there are no
        /// standard values.
        /// </summary>
        public Quantity() : this(int.MaxValue, int.MinValue, int.MaxValue) { }

        public Quantity(int quantity) : this(quantity, int.MinValue, int.MaxValue) { }

        public Quantity(int quantity, int minValue, int maxValue) : this(quantity, minValue, maxValue, minValue, maxValue) { }

        /// <summary>
        /// The defaults are clamped into the limits: limits 0 to 10 with defaults -5 to 20 give
        /// defaults 0 to 10.
        /// </summary>
        public Quantity(int quantity, int minValue, int maxValue, int minDefault, int maxDefault)
        {
            Value = quantity;
            MinValue = minValue;
            MaxValue = maxValue;
            MinDefault = Math.Max(minDefault, minValue);
            MaxDefault = Math.Min(maxDefault, maxValue);
        }

        public int Value
        {
            get { return val; }
            set { val = value; }
        }

        public int MinValue
        {
            get { return minVal; }
            set { minVal = value; }
        }

        public int MaxValue
        {
            get { return maxVal; }
            set { maxVal = value; }
        }

        public int MinDefault
        {
            get { return minDefault; }
            set { minDefault = value; }
        }

        public int MaxDefault
        {
            get { return maxDefault; }
            set { maxDefault = value; }
        }

        public bool Equals( Quantity other )
        {
            if( other == null )
            {
                return false;
            }
            return Value == other.Value;
        }

        public override bool Equals( object obj )
        {
            Quantity q = obj as Quantity;
            if( q != null )
            {
                return Equals( q );
            }

            // A boxed int is compared directly, so a Quantity holding 5 equals (object)5.
            return obj is int && Value == (int)obj;
        }

        public override int GetHashCode()
        {
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Both defaults must be off their int extremes; defaults int.MinValue and 5 give no
        /// standard values.
        /// </summary>
        public static bool HasStandardValues( int minimumDefault, int maximumDefault )
        {
            return ( minimumDefault != int.MinValue && maximumDefault != int.MaxValue );
        }

        public static List<Quantity> GetStandardValues( int minimumValue, int maximumValue, int minimumDefault, int maximumDefault )
        {
            List<Quantity> values = new List<Quantity>();
            if( HasStandardValues( minimumDefault, maximumDefault ) )
            {
                // This yields maximumDefault - minimumDefault + 1 entries, so defaults 1 to 5 give
                // five Quantities; a reversed range gives an empty list.
                for( int i = minimumDefault; i <= maximumDefault; i++ )
                {
                    values.Add( new Quantity( i, minimumValue, maximumValue, minimumDefault, maximumDefault ) );
                }
            }

            return values;
        }

        public StringPicker StandardValues
        {
            get
            {
                int currentIndex = 0;
                StringPicker sp = new StringPicker();
                foreach( Quantity quantity in GetStandardValues( minVal, maxVal, minDefault, maxDefault ) )
                {
                    // Each node shows the number and carries the Quantity itself; if Value is
                    // outside the default range, no node matches and CurrentIndex keeps
                    // StringPicker's own setting.
                    sp.Contents.Add( new StringPickerNode( quantity.ToString(), quantity ) );
                    if( Value == quantity.Value )
                    {
                        sp.CurrentIndex = currentIndex;
                    }
                    currentIndex++;
                }

                return sp;
            }
        }
    }

    class QuantityConverter : UnitsConverterBase
    {
        protected int minValue = int.MinValue;
        protected int maxValue = int.MaxValue;

        /// <summary>
        /// These start at 0, so before any Quantity is seen HasStandardValues(0, 0) is true, and
        /// GetStandardValues without a context gives the single value 0.
        /// </summary>
        protected int minDefault;
        protected int maxDefault;

        public override string CreateConversionMessage( string newValue )
        {
            return string.Format( Strings.Text( PropertyStrings.DisplayProps_OutOfRange ), newValue, minValue, maxValue );
        }
        protected override object CreateNewType( ITypeDescriptorContext context, string newValue )
        {
            Quantity result = null;
            // The limits are refreshed from the edited property first, so the range check and any
            // later message use its bounds.
            Quantity current = GetQuantity( context );
            if( current != null )
            {
                minValue = current.MinValue;
                maxValue = current.MaxValue;
                minDefault = current.MinDefault;
                maxDefault = current.MaxDefault;
            }
            int val;
            // With limits 0 to 10, "11" gives null. "12.5" fails both int.TryParse and IsNumeric,
            // so it returns the current value. Digit-only text too large for int, and empty text
            // (which IsNumeric accepts), both give null.
            if( int.TryParse( newValue, out val ) )
            {
                result = ( val >= minValue && val <= maxValue ) ? new Quantity( val, minValue, maxValue, minDefault, maxDefault ) : null;
            }
            // newValue is not a valid int - just return the existing value if it's not numeric
            else if( !DisplayLabel.IsNumeric( newValue ) )
            {
                result = (Quantity)context.PropertyDescriptor.GetValue( context.Instance );
            }
            return result;
        }

        public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
        {
            // This reads the stored defaults rather than the context, so the answer depends on the
            // last CreateNewType or ConvertTo call.
            return Quantity.HasStandardValues( minDefault, maxDefault );
        }

        public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
        {
            // Non-exclusive, so the grid also accepts typed values that are not in the list.
            return false;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
        {
            // The edited property's own ranges are used when the context provides them, and the
            // stored fields otherwise.
            Quantity q = GetQuantity( context );
            if( q != null )
            {
                return new StandardValuesCollection( Quantity.GetStandardValues( q.MinValue, q.MaxValue, q.MinDefault, q.MaxDefault ) );
            }

            return new StandardValuesCollection( Quantity.GetStandardValues( minValue, maxValue, minDefault, maxDefault ) );
        }

        private Quantity GetQuantity( ITypeDescriptorContext context )
        {
            return DisplayTypeConverter.GetValueFromContext( context ) as Quantity;
        }

        public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType )
        {
            if( destType == typeof( string ) && value is Quantity )
            {
                Quantity q = (Quantity)value;
                minValue = q.MinValue;
                maxValue = q.MaxValue;
                minDefault = q.MinDefault;
                maxDefault = q.MaxDefault;
                return q.Value.ToString();
            }

            return base.ConvertTo( context, culture, value, destType );
        }
    }
}

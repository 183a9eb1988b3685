/*
 * Holds a fraction with limits and converts it to and from percentage text. CreateNewType needs
 * the edited property: it reads that property's current Percent, parses the text after trimming
 * '%', checks the typed number against that Percent's limits, and stores a hundredth of it.
 * Numbers outside the range raise NotSupportedException, with the limits shown as percentages.
 * ConvertTo formats with "##0.00%", which multiplies by 100.
 */
using System;
using System.ComponentModel;
namespace LormeNix.DisplayProperties
{
	[Serializable]
	[TypeConverter( typeof(DisplayPercentConverter) )]
	public class Percent : ICloneable
	{
	    float val;
	    float maxVal;
	    float minVal;
        public Percent( )
            : this( 0,Single.MinValue, Single.MaxValue ){}

		public Percent( float f )
            : this( f,Single.MinValue, Single.MaxValue ){}

		public Percent( float f, float minValue, float maxValue )
		{
			Value = f;
			MinValue = minValue;
			MaxValue = maxValue;
		}

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			Percent other = (Percent)obj;
			return Value == other.Value;
		}

		public override int GetHashCode()
		{
			// The value is truncated toward zero, so every fraction between -1 and 1 hashes to 0,
			// which still agrees with Equals.
			return (int)Value;
		}

		public float Value
		{
			get { return val; }
			set { val = value; }
		}

        public float MaxValue
        {
            get { return maxVal; }
            set { maxVal = value; }
        }

        public float MinValue
        {
            get { return minVal; }
            set { minVal = value; }
        }

		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	public class DisplayPercentConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, destType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo(context, destType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
			{
				return CreateNewType(context, value.ToString());
			}

			return base.ConvertFrom(context, culture, value);
		}

        protected object CreateNewType( ITypeDescriptorContext context, string newValue ) 
        {
            Percent result = null;
            bool isInvalidNum = false;
            if(context != null) 
            {
                // Without a context the result stays null and the method returns null without
                // parsing.
                result = (Percent)context.PropertyDescriptor.GetValue( context.Instance );
            }
            if( result != null)
			{
			    float val;
				// Trim removes '%' only from the ends, so "25%" parses as 25; the limits are
				// compared with 25 before scaling, so a range of 0 to 100 accepts it and 0.25 is
				// stored.
				if(float.TryParse(newValue.Trim(new char[]{'%'}), out val))
				{
					isInvalidNum = (val < result.MinValue || val > result.MaxValue);
					if(!isInvalidNum)
					{
					    val *= (float)0.01;
						result = new Percent(val, result.MinValue, result.MaxValue);
					}
				}
				else if (DisplayLabel.IsNumericDecimal( newValue.Trim(new char[]{'%'})))
				{
					isInvalidNum = true; 
				}
				if(isInvalidNum)
				{
					string num = newValue.Trim(new char[]{'%'});
					throw new NotSupportedException(string.Format(LormeNix.Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.DisplayProps_OutOfRange),num + "%",result.MinValue.ToString() + "%", result.MaxValue.ToString() + "%"));
				}
			}
			// Text that is not numeric at all, such as "abc", returns the current Percent
			// unchanged.
			return result; 
    
        }

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(string))
			{
				// A stored 0.25 is written as "25.00%".
				return (value as Percent).Value.ToString("##0.00%");
			}

			return base.ConvertTo(context, culture, value, destType);
		}

	}

	
}

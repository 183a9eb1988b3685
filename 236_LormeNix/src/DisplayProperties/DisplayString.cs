/*
 * Wraps a string with a minimum and maximum length and converts it to and from text for property
 * editing. ConvertFrom first copies the length limits from the edited property when the context
 * provides one. CreateNewType then builds a new DisplayString within those limits, and ConvertFrom
 * turns a null result into a NotSupportedException with the range message. ConvertTo also stores
 * the limits of the value it formats, so the converter's bounds are whatever the last call set.
 * Equality and hash code depend only on the text, not on the limits.
 */
using System;
using System.ComponentModel;
namespace LormeNix.DisplayProperties
{
	[Serializable]
	[TypeConverter( typeof(DisplayStringConverter) )]
	public class DisplayString : ICloneable
	{
		string val;
	    int maxChar;
	    int minChar;
		/// <summary>
		/// The default lengths are 0 to 256, and the two-argument form keeps the minimum at 0.
		/// </summary>
		public DisplayString(string str)
            : this(str, 0, 256 ){}

	    public DisplayString( string str, int maxChar )
            : this( str, 0, maxChar ){}

		/// <summary>
		/// The constructor does not check the text against the limits; they are enforced only when
		/// converting from text.
		/// </summary>
		public DisplayString( string str, int minChar, int maxChar )
		{
			Value = str;
			MinChar = minChar;
			MaxChar = maxChar;
		}

		/// <summary>
		/// Two instances with the same text but different limits compare equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			DisplayString other = (DisplayString)obj;
			return Value == other.Value;
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode(); // Return hashcode of actual data instead of hash being just instance
		}

		public string Value
		{
			get { return val; }
			set { val = value; }
		}

		public int MaxChar
		{
			get { return maxChar; }
			set { maxChar = value; }
		}

		public int MinChar
		{
			get { return minChar; }
			set { minChar = value; }
		}

		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	public class DisplayStringConverter : TypeConverter
	{
		/// <summary>
		/// Bounds come from the property being edited when the context gives it, else from the last
		/// ConvertTo. Until then, any length from 0 to int.MaxValue is accepted.
		/// </summary>
		int minCharacters = 0;
		int maxCharacters = int.MaxValue;
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type t)
		{
			if (t == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, t);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			if (destType == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo(context, destType);
		}

		public override object ConvertFrom( ITypeDescriptorContext context, System.Globalization.CultureInfo info, object value )
		{
			if (value is string)
			{
			    if(context != null && context.PropertyDescriptor != null)
			    {
			        DisplayString current = context.PropertyDescriptor.GetValue( context.Instance ) as DisplayString;
			        if(current != null)
			        {
			            minCharacters = current.MinChar;
			            maxCharacters = current.MaxChar;
			        }
			    }
			    // A null result becomes NotSupportedException, whose message uses the limits just
			    // stored.
			    object result = CreateNewType( context,(string)value );
				if(result == null)
				{
				    throw new NotSupportedException( CreateConversionMessage( (string)value ));
				}
				return result;
			}
			return base.ConvertFrom(context, info, value);
		}

        protected object CreateNewType( ITypeDescriptorContext context, string newValue )
        {
			DisplayString result = null;
            
			// Empty input gives the property's current value, so clearing the field keeps the old
			// text; with no context the result stays null and ConvertFrom throws.
			if(string.IsNullOrEmpty(newValue))
			{
			    if(context != null)
			    {
			        result = (DisplayString)context.PropertyDescriptor.GetValue( context.Instance );
			    }
			}
			else if(newValue.Length >= minCharacters && newValue.Length <= maxCharacters)
			{ 
				// With limits 2 to 5, "abc" (length 3) passes, while "abcdefg" (length 7) gives
				// null and leads to the exception.
				result = new DisplayString(newValue, minCharacters, maxCharacters);
			}
            return result;
        }
        public string CreateConversionMessage( string newValue )
        {
            return string.Format( LormeNix.Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.DisplayProps_CharacterCountOutOfRange), newValue, minCharacters, maxCharacters );
        }
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(string) && value is DisplayString)
			{
			    DisplayString ds = (DisplayString)value;
			    minCharacters = ds.MinChar;
			    maxCharacters = ds.MaxChar;
				return ds.Value.ToString();
			}

			return base.ConvertTo(context, culture, value, destType);
		}
	}
}

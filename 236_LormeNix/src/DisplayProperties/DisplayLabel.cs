using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
    [Serializable]
    [TypeConverter( typeof( DisplayLabelTypeConverter ) )]
    public class DisplayLabel
    {
        private string label;

        public string Value
        {
            get { return label; }
            set { label = value; }
        }

        public DisplayLabel( string s )
        {
            label = s;
        }

        #region Static Helper Methods
        /// <summary>
        /// Spaces are allowed. The label must be non-empty and free of InvalidChars, and a null
        /// label throws.
        /// </summary>
        public static bool LabelIsValid( string label )
        {
            char[] invalidChars = InvalidChars;
            return ( label.Length > 0 && label.IndexOfAny( invalidChars ) == -1 );               
        }
        public static char[] InvalidChars
        {
            get
            {
                // A new array each call, so a caller that changes it does not affect later checks.
                return new[] { '$', '/', '\\', ':', '*', '?', '"', '<', '>', '|' };
            }

        }

        public static string InvalidLabelCharactersMessage
        {
            get
            {
                char[] chars = DisplayLabel.InvalidChars;
                string str = Strings.Text(PropertyStrings.Label_InvalidCharactersMsg);
                foreach (char invalidChar in chars)
                {
                    // Each character is followed by a space, including the last.
                    str += invalidChar.ToString() + " ";
                }
                return str;
            }
        }

        public static string InvalidLabelCharactersOrSpaceMessage
        {
            get
            {
                char[] chars = DisplayLabel.InvalidChars;
                string str = Strings.Text(PropertyStrings.Label_InvalidCharactersOrSpaceMsg);
                foreach (char invalidChar in chars)
                {
                    str += invalidChar.ToString() + " ";
                }
                return str;
            }
        }

        /// <summary>
        /// True for an empty string. Char.IsDigit also accepts non-ASCII Unicode digits, which
        /// int.TryParse rejects.
        /// </summary>
        public static bool IsNumeric( string label )
        {
            for( int index = 0; index < label.Length; index++ )
            {
                if( !Char.IsDigit( label, index ) )
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsNumericDecimal(string label)
        {
            // Accepts an optional '-', digits and an optional fraction. "1.", ".5", "+1" and
            // exponent forms fail.
            return Regex.IsMatch(label, @"^-?[0-9]\d*(\.\d+)?$");
        }
        /// <summary>
        /// returns true if label is alphabetic, if it contains no spaces or numbers
        /// </summary>
        public static bool IsAlpha( string label )
        {
            // True for an empty string.
            for( int index = 0; index < label.Length; index++ )
            {
                if( !Char.IsLetter( label, index ) )
                {
                    return false;
                }
            }
            return true;
        }
        public static bool IsAlphaNumeric( string label )
        {
            for( int index = 0; index < label.Length; index++ )
            {
                if( !Char.IsLetterOrDigit( label, index ) )
                {
                    return false;
                }
            }
            return true;
        }

        /** 
         *  Algorithm for the conversion of letters to an number decimal system the first letter index is digit one([1] - first digit radix 1)
         *  then each additional letter is an additional radix 26 digit([1] value * 26 ^1) + ([2] - first digit radix 2) = 2 digits
         **/
        public static int ConvertLettersToNumber( string letterString )
        {
            // Bijective base 26 with A=1..Z=26: "AB" = 1*26+2 = 28, "ZZ" = 702. Empty text gives
            // 0, and a non-letter gives a digit outside 1..26.
            string realStr = letterString.ToUpper().Trim();
            int subtractValue = 64;
            int total = 0; ;
            for( int i = 0; i < realStr.Length; i++ )
            {
                int digit = realStr[i] - subtractValue;
                total = total * 26 + digit;
            }
            return total;
        }

        /**
        * Algorithm for the conversion of numbers to letters to a base 26 (A-Z) number system the first digit index is converted to radix one(3 = C)
        * then each additional letter is an additional radix 26 digit(1 = A) + (4 = D) = [AD] if we would need 3 letters then the first digit(26 = Z) 
        * we need to subtract 1 + 26 from our parent string then we repeat the procedure (23) => [z] + (5 = E) = [ZE]
        **/
        public static string ConvertNumberToLetters( string numberString )
        {
            string tempLabel = string.Empty;
            StringBuilder stringBuilder = new StringBuilder();
            // int.Parse throws on text that is not an integer.
            int num = int.Parse( numberString );

            int numLetters = 1; // number of digits in result
            int num2 = num;
            // Counts the letters: 26 gives 1, 27 and 702 give 2, 703 gives 3.
            while( num2 > 26 )
            {
                num2 = ( num2 - 1 ) / 26;
                numLetters += 1;
            }

            for( int n = 0; n < numLetters; n++ )
            {

                // Determine what the remaining number is after taking out the first x number of digits
                int maxValue = 0;

                // Sums 26^1..26^(numLetters-2), which is 0 for one or two letters and 26 for
                // three.
                for( int i = 1; i <= numLetters - 2; i++ )
                {
                    maxValue += (int)Math.Pow( 26, i );
                }

                int remainingNum = num - maxValue;

                // This is needed to address scenarios where something like 'AA' would result in 53 when there are only 3 digits
                int subValue;
                // For example, 28 gives numLetters 2. At n=0, (27/26)-1 = 0 is 'A'; at n=1, 27%26
                // = 1 is 'B', giving "AB". For 703, each step gives 0, giving "AAA".
                if( n == numLetters - 1 )
                {
                    subValue = ( remainingNum - 1 ) % 26;
                }
                else
                {
                    int radixNum = (int)Math.Pow( 26, numLetters - n );

                    // Used to handle decrement appropriately for single digits or higher digits
                    int cutVal = (int)Math.Pow( 26, numLetters - n - 1 );

                    // If this is the first value, assume we're dealing with 2 digits..
                    if( n == 0 )
                    {
                        subValue = ( remainingNum - 1 ) / cutVal - 1;
                    }
                    //...otherwise, assume 3 digits. Should be no more than 3 since ~17k is the limit for X in 1X1
                    else
                    {
                        int mod = remainingNum % radixNum;
                        if( mod == 0 )
                        {
                            mod = radixNum;
                        }

                        subValue = ( mod - 1 ) / cutVal;
                    }
                }

                stringBuilder.Append( (char)( 65 + subValue ) );
            }

            if( stringBuilder.Length > 0 )
            {
                tempLabel = stringBuilder.ToString();
            }

            return tempLabel;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Equality compares Value only, and GetHashCode throws when Value is null.
        /// </summary>
        public override bool Equals( object obj )
        {
            if( obj == null || GetType() != obj.GetType() )
            {
                return false;
            }
            DisplayLabel other = (DisplayLabel)obj;
            return Value == other.Value;
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// Any string converts, with no LabelIsValid check.
    /// </summary>
    class DisplayLabelTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom( ITypeDescriptorContext context, Type destType )
        {
            if( destType == typeof( string ) )
            {
                return true;
            }
            return base.CanConvertFrom( context, destType );
        }

        public override bool CanConvertTo( ITypeDescriptorContext context, Type destType )
        {
            if( destType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor )
                || destType == typeof( string ) )
            {
                return true;
            }
            return base.CanConvertTo( context, destType );
        }

        public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
        {
            if( value is string )
            {
                return new DisplayLabel( (string)value );
            }
            return base.ConvertFrom( context, culture, value );
        }

        public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destType )
        {
            if( destType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
            {
                // Designer serialization rebuilds the label through the public (string)
                // constructor.
                System.Reflection.ConstructorInfo cInfo = typeof( DisplayLabel ).GetConstructor( new Type[] { typeof( string ) } );
                return new System.ComponentModel.Design.Serialization.InstanceDescriptor( cInfo, new object[] { ( (DisplayLabel)value ).Value } );
            }
            if( destType == typeof( string ) )
            {
                return ( (DisplayLabel)value ).Value.ToString();
            }
            return base.ConvertTo( context, culture, value, destType );
        }
    }

    /// <summary>
    /// Keeps the rejected label so callers can show it.
    /// </summary>
    public class InvalidDisplayLabelException : ApplicationException
    {
        private string label;

        public string Label
        {
            get { return label; }
        }

        public InvalidDisplayLabelException( string msg, string badLabel )
            : base( msg )
        {
            label = badLabel;
        }

    }
}

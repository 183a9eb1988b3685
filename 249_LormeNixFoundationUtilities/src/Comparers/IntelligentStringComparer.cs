namespace LormeNix.Foundation.Utilities.Comparers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Numerics;

    /// <summary>
    /// This class is an implementation of the generic <see cref="IComparer{T}"/> where T is a string.  This class
    /// tries to compare two strings as if they are a combination of either numbers or text and does not necessarily
    /// evalulate one string as being "greater than", "less than", or "equal to", but with the additional super powers
    /// of being "a lot more than", or "barely less than".
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchTypeName", Justification = "Abstract base class with more than one in a file")]
    public class IntelligentStringComparer : IComparer<string>, IComparer
    {
        /// <summary>
        /// The digits allowed when comparing strings using a <see cref="IntelligentStringComparer"/>.
        /// </summary>
        private static readonly char[] _digits = new char[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        /// <summary>
        /// This field is used to inject comparison behavior at creation time.  See Comparison Strings:
        /// http://msdn.microsoft.com/en-us/library/system.stringcomparison.aspx
        /// </summary>
        private StringComparison _stringComparison;

        /// <summary>
        /// An amount used to tell twos doubles to be equal if they a within _epsilon amount of each other.
        /// </summary>
        private const double _epsilon = 0.0000001;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntelligentStringComparer" /> class.
        /// </summary>
        public IntelligentStringComparer()
            : this(StringComparison.CurrentCulture)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntelligentStringComparer" /> class with a particular <see cref="StringComparison"/> type.
        /// </summary>
        /// <param name="comparisonType">Specifies the <see cref="StringComparison"/> used when comparing characters in the strings.</param>
        public IntelligentStringComparer(StringComparison comparisonType)
        {
            _stringComparison = comparisonType;
        }

        /// <summary>
        /// Gets or sets the StringComparison type to use when comparing strings.
        /// </summary>
        public StringComparison ComparisonType
        {
            get
            {
                return _stringComparison;
            }

            set
            {
                _stringComparison = value;
            }
        }

        /// <summary>
        /// Compares x to y and returns an indication of their relative values.
        /// </summary>
        /// <param name="x">An object to compare.</param>
        /// <param name="y">An object to compare.</param>
        /// <returns>
        /// Less than zero if x is less than y. Zero if x equals y. Greater than zero if x is greater than y.
        /// </returns>
        public int Compare(string x, string y)
        {
            int result;
            // Null sorts before any non-null value, and two nulls are equal.
            if (!IsEitherNull(x, y, out result))
            {
                return DoCompare(x, y);
            }

            return result;
        }

        /// <summary>
        /// Compares x to y and returns an indication of their relative values.
        /// </summary>
        /// <param name="x">An object to compare.</param>
        /// <param name="y">An object to compare.</param>
        /// <returns>
        /// Less than zero if x is less than y. Zero if x equals y. Greater than zero if x is greater than y.
        /// </returns>
        public int Compare(object x, object y)
        {
            int result;
            if (!IsEitherNull(x, y, out result))
            {
                // ConvertToString is virtual, so a derived class can change how objects become
                // strings.
                return DoCompare(x, ConvertToString(x), y, ConvertToString(y));
            }

            return result;
        }

        /// <summary>
        /// Compares x to y and returns an indication of their relative values.
        /// </summary>
        /// <param name="x">The first string to compare.</param>
        /// <param name="y">The second string to compare.</param>
        /// <param name="comparisonType">Specifies the <see cref="StringComparison"/> used when comparing characters in the strings.</param>
        /// <returns>
        /// Less than zero if x is less than y. Zero if x equals y. Greater than zero if x is greater than y.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Delegated to other method representing static behavior")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Delegated to other method representing static behavior")]
        public static int Compare(string x, string y, StringComparison comparisonType)
        {
            int result;
            if (!IsEitherNull(x, y, out result))
            {
                return DoCompare(x, y, comparisonType);
            }

            return result;
        }

        /// <summary>
        /// Compares x to y and returns an indication of their relative values.
        /// </summary>
        /// <param name="x">The object to compare.  If the value for this parameter can not be relatively compared using this class, then the string value of this object will be compared instead.</param>
        /// <param name="y">The object to compare.  If the value for this parameter can not be relatively compared using this class, then the string value of this object will be compared instead.</param>
        /// <param name="comparisonType">Specifies the <see cref="StringComparison"/> used when comparing characters in the strings.</param>
        /// <returns>
        /// Less than zero if x is less than y. Zero if x equals y. Greater than zero if x is greater than y.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Delegated to other method representing static behavior")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Delegated to other method representing static behavior")]
        public static int Compare(object x, object y, StringComparison comparisonType)
        {
            int result;
            if (!IsEitherNull(x, y, out result))
            {
                // Uses ToString directly, so a derived class's ConvertToString has no effect on
                // this static overload.
                return DoCompare(x.ToString(), y.ToString(), comparisonType);
            }

            return result;
        }

        /// <summary>
        /// The DoCompare method.  This method is virtual for derived classes to extend base class behavior.  All other
        /// overloads delegate to this method.
        /// </summary>
        /// <param name="x">An object to compare.  This can not be null by the time it is processed in this method.</param>
        /// <param name="y">An object to compare.  This can not be null by the time it is processed in this method.</param>
        /// <returns>
        /// Less than zero if x is less than y. Zero if x equals y. Greater than zero if x is greater than y.
        /// </returns>
        protected virtual int DoCompare(string x, string y)
        {
            return DoCompare(x, y, _stringComparison);
        }

        /// <summary>
        /// Converts an object to a string for generic comparison.
        /// </summary>
        /// <param name="obj">The object to convert to a string.</param>
        /// <returns>The resulting string from the given object.</returns>
        protected virtual string ConvertToString(object obj)
        {
            return obj.ToString();
        }

        /// <summary>
        /// The DoCompare method.  This method is virtual for derived classes to extend base class behavior.  All other
        /// overloads delegate to this method.
        /// </summary>
        /// <param name="x">An object to compare.  This can not be null by the time it is processed in this method.</param>
        /// <param name="xString">The string representation of x.  Note there is no null-checking performed on xString so it must be non-null.</param>
        /// <param name="y">An object to compare.  This can not be null by the time it is processed in this method.</param>
        /// <param name="yString">The string representation of y.  Note there is no null-checking performed on xString so it must be non-null.</param>
        /// <returns>
        /// Less than zero if x is less than y. Zero if x equals y. Greater than zero if x is greater than y.
        /// </returns>
        protected virtual int DoCompare(object x, string xString, object y, string yString)
        {
            return DoCompare(xString, yString);
        }

        /// <summary>
        /// The core, static implementation to compare two strings using the a <see cref="StringComparison"/> techinque.  This
        /// method implements an intelligent comparison of two strings by first delegating the comparison to any numeric characters
        /// and then delegates back to string.Compare for everything else.  Note this method of comparing strings is not a standard
        /// comparison method and is the "secret sauce" of this class.  This class's behavior goes a long way to do weird things
        /// like compare two structured string values against each.  Certain parts of the strings can naturally be string compared
        /// while at the same time allow other numeric parts of the string to be treated as numbers.  For example, even though
        /// "123" and "56" are easily compared as numbers and 123 comes after 56 (i.e. 123 &gt; 56), they do not do so as strings
        /// because "123" happens to start with a '1' and '1' is less than '5' so "123" &lt; "56".  What this class does is find
        /// portions of a string that are similar in nature (alpha or numeric) and if they are identical yet structured differently
        /// them compare them logically based on their structure.  Obviously, treating a string operation like a numerical operation
        /// or visa versa is not semantically correct but it serves the function.
        /// </summary>
        /// <param name="x">The first string to compare.</param>
        /// <param name="y">The second string to compare.</param>
        /// <param name="stringComparison">Specifies the <see cref="StringComparison"/> to use when comparing characters in the string.</param>
        /// <returns>
        /// Less than zero if x is less than y. Zero if x equals y. Greater than zero if x is greater than y.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "String.Empty versus \"\".  Used to compare the two here.")]
        private static int DoCompare(string x, string y, StringComparison stringComparison)
        {
            // The empty string sorts before every non-empty one.
            if (x == string.Empty)
            {
                return y == string.Empty ? 0 : -1;
            }

            if (y == string.Empty)
            {
                return 1;
            }

            // Exact ordinal equality returns early, whatever stringComparison is set.
            if (x == y)
            {
                return 0;
            }

            int result;
            decimal xCurrency;
            decimal yCurrency;

            // "$1,315.31" versus "$8.44"
            if (TryParseCurrency(x, out xCurrency))
            {
                if (TryParseCurrency(y, out yCurrency))
                {
                    // Two currency values compare by amount, for example "$8.44" < "$1,315.31".
                    return xCurrency.CompareTo(yCurrency);
                }

                // A currency value compared with a plain string is reduced to its number, so "$5"
                // and "6" compare as 5 and 6 in the double check below.
                x = xCurrency.ToString();
            }
            else if (TryParseCurrency(y, out yCurrency))
            {
                y = yCurrency.ToString();
            }

            // "-1,315.31" versus ".44"
            double xval;
            double yval;
            // Both strings must parse fully as doubles under the current culture, for example
            // "-1,315.31" < ".44".
            if (double.TryParse(x, out xval) && double.TryParse(y, out yval))
            {
                return xval.CompareTo(yval);
            }

            // "123.42abc" vs "123.42def"
            int minLength = Math.Min(x.Length, y.Length);
            // Walks both strings from the same index, so a numeric run in x is compared only with
            // a run starting at the same position in y.
            for (int i = 0; i < minLength; i++)
            {
                if (IsNumeric(x, i, stringComparison) && IsNumeric(y, i, stringComparison))
                {
                    string sx = ExtractNumericString(x, i, stringComparison);
                    string sy = ExtractNumericString(y, i, stringComparison);
                    // Runs that are equal as numbers but written differently, such as "01" and
                    // "1", fall through to the string comparison so the order stays defined.
                    if (TryCompareNumericStrings(sx, sy, out result) && result != 0)
                    {
                        return result;
                    }

                    result = string.Compare(sx, sy, stringComparison);
                    if (result != 0)
                    {
                        return result;
                    }

                    // Skips past the run; the loop's own increment adds the last step. Both runs
                    // match as strings here, so they have the same length.
                    i += sx.Length - 1;
                }
                else
                {
                    result = string.Compare(x, i, y, i, 1, stringComparison);
                    if (result != 0)
                    {
                        return result;
                    }
                }
            }

            // When one string is a prefix of the other, the shorter sorts first.
            return x.Length.CompareTo(y.Length);
        }

        /// <summary>
        /// Determines whether or not either x or y are null (or both) and if none of them are sets result to 0.
        /// </summary>
        /// <param name="x">An object.</param>
        /// <param name="y">An object.</param>
        /// <param name="result">The result is set as follows: if both x and y are null, result is 0.  If x is null, result is -1.
        /// If y is null, result is 1.  If neither x nor y are null, result is 0 and the return value of the method is false.</param>
        /// <returns>True if either x or y are null or both x and y are null, otherwise false.  Note the out parameter result
        /// is set when this method returns true, otherwise it is set to zero.</returns>
        private static bool IsEitherNull(object x, object y, out int result)
        {
            // Also used by the object overloads, so a boxed value is never mistaken for null.
            if (x == null)
            {
                // x is null
                result = y == null ? 0 : -1;
                return true;
            }

            if (y == null)
            {
                // y is null
                result = 1;
                return true;
            }

            result = 0;
            return false;
        }

        /// <summary>
        /// Attempts to parse str into a decimal value, returning true if the string can be parsed in this manner, otherwise false.
        /// </summary>
        /// <param name="str">The string to parse.</param>
        /// <param name="value">If the string can be parsed as a decimal type, then this value represents the decimal value of the string,
        /// otherwise it is 0.</param>
        /// <returns>True if the <paramref name="str"/> could be parsed into a decimal value, otherwise false.</returns>
        private static bool TryParseCurrency(string str, out decimal value)
        {
            value = 0.0M;

            // Look for the first digit in the string.
            int indexOfDigit = str.IndexOfAny(_digits);
            // The number is the text from the first digit to the last digit; everything outside
            // that span decides whether this is currency.
            int lastIndexOfDigit = str.LastIndexOfAny(_digits);

            // Make sure there is at least one digit
            if (indexOfDigit < 0 || lastIndexOfDigit < 0)
            {
                return false;
            }

            // Move last index to just after last index of digit.
            ++lastIndexOfDigit;

            bool isCurrency = false;
            bool isNegativeCurrency = false;
            bool isNegativeSign = false;
            // The symbols are taken from CurrentUICulture, not CurrentCulture, so the UI language
            // decides which currency symbol counts.
            if (indexOfDigit > 0)
            {
                // Get everything to the left of the first digit.
                string currencyLeft = str.Substring(0, indexOfDigit);
                // Contains is a substring test, so any text before the digits is allowed as long
                // as the symbol is in it; "abc$5" counts as currency.
                isCurrency = currencyLeft.Contains(CultureInfo.CurrentUICulture.NumberFormat.CurrencySymbol);
                isNegativeCurrency = currencyLeft.Contains("(");
                isNegativeSign = currencyLeft.Contains(CultureInfo.CurrentUICulture.NumberFormat.NegativeSign);
            }

            // With nothing after the last digit, a '(' on the left is not checked for balance.
            if (lastIndexOfDigit < str.Length)
            {
                // Get everything to the right of the last digit.
                string currencyRight = str.Substring(lastIndexOfDigit);
                if (currencyRight.Contains(CultureInfo.CurrentUICulture.NumberFormat.CurrencySymbol))
                {
                    if (isCurrency == true)
                    {
                        // Currency symbol appears twice, bail out and return false.
                        return false;
                    }
                    else
                    {
                        isCurrency = true;
                    }
                }
                else if (isCurrency == false)
                {
                    // Didn't find a currency symbol on the right and we didn't find one on the
                    // left, return false.
                    return false;
                }

                if (currencyRight.Contains(")"))
                {
                    if (isNegativeCurrency == false)
                    {
                        // Found an unbalanced ')' in the string.
                        return false;
                    }
                }
                else if (isNegativeCurrency == true)
                {
                    // Found an unbalanced '(' in the string.
                    return false;
                }
            }

            // Bail out if it is specified as both a negative currency AND has a negative sign.
            if (isCurrency == false || (isNegativeCurrency && isNegativeSign))
            {
                return false;
            }

            // Contains everything between the first and last digit, including any letters.
            string valueStr = str.Substring(indexOfDigit, lastIndexOfDigit - indexOfDigit);

            // Replace the currency decimal separator with the current culture number decimal separator.
            valueStr = valueStr.Replace(CultureInfo.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator, CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator);

            // Remove any currency group separator.
            valueStr = valueStr.Replace(CultureInfo.CurrentUICulture.NumberFormat.CurrencyGroupSeparator, string.Empty);

            // Parses under CurrentUICulture, the same culture the separators above come from.
            if (decimal.TryParse(valueStr, NumberStyles.Number, CultureInfo.CurrentUICulture, out value) == false)
            {
                return false;
            }
            
            // Both "(5 $)" and "-$5" come out negative.
            if (isNegativeCurrency || isNegativeSign)
            {
                // Add the negative.
                value = -value;
            }

            return true;
        }

        /// <summary>
        /// Gets a value indicating whether or not a character at a particular position of a string is numeric
        /// based on a <see cref="StringComparison"/>.
        /// </summary>
        /// <param name="str">The string to test.</param>
        /// <param name="i">The index in <paramref name="str"/> to test.</param>
        /// <param name="stringComparison">Specifies the <see cref="StringComparison"/> to use when comparing characters in the string.</param>
        /// <returns>True if the character in <paramref name="str"/> at position i is numeric, accoring to the given <see cref="StringComparison"/>,
        /// otherwise false.</returns>
        private static bool IsNumeric(string str, int i, StringComparison stringComparison)
        {
            // char.IsDigit accepts Unicode decimal digits from other scripts as well, while
            // _digits covers only '0' to '9'.
            if (char.IsDigit(str, i))
            {
                return true;
            }
            else
            {
                string decimalSep = CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
                int next = i + 1;
                // A decimal separator counts as numeric only when a digit follows, so ".5" starts
                // a number but a trailing '.' does not.
                return (string.Compare(str, i, decimalSep, 0, decimalSep.Length, stringComparison) == 0 && next < str.Length && char.IsDigit(str, next));
            }
        }
        
        /// <summary>
        /// Checks to see if whether or not a particular character in a string is either numeric or the seperator value between numeric values.
        /// </summary>
        /// <param name="str">The string being tested.</param>
        /// <param name="i">The index to test in the string.</param>
        /// <param name="stringComparison">Specifies the <see cref="StringComparison"/> to use when comparing characters in the string.</param>
        /// <returns>True if element i of <paramref name="str"/> is numeric or a numeric value seperator, otherwise false.</returns>
        private static bool IsContinuationOfNumericSequence(string str, int i, StringComparison stringComparison)
        {
            // Group separators continue a run, so "1,234" is read as one run.
            return IsNumeric(str, i, stringComparison) || string.Compare(str, i, CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, 0, CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator.Length, stringComparison) == 0;
        }

        /// <summary>
        /// Retrieves a string from a given index of a string while the characters in the string
        /// remain numeric or number seperators.
        /// </summary>
        /// <param name="str">The string to get the numeric values from.</param>
        /// <param name="start">The starting index to retrieve values from <paramref name="str"/>.</param>
        /// <param name="stringComparison">Specifies the <see cref="StringComparison"/> to use when comparing characters in the string.</param>
        /// <returns>The string beginning a index <paramref name="start"/> in <paramref name="str"/> containing only numeric values and number seperators.</returns>
        private static string ExtractNumericString(string str, int start, StringComparison stringComparison)
        {
            // When the run starts with a decimal separator, it starts with no digit yet.
            int last = char.IsDigit(str, start) ? start + 1 : start;
            for (int i = start + 1; i < str.Length && IsContinuationOfNumericSequence(str, i, stringComparison); ++i)
            {
                if (char.IsDigit(str, i))
                {
                    // The end moves only past digits, so trailing separators are left out: "12,"
                    // gives "12".
                    last = i + 1;
                }
            }

            return str.Substring(start, last - start);
        }

        /// <summary>
        /// Attempts to compare two strings representing numeric values.
        /// </summary>
        /// <param name="x">The first string to compare.</param>
        /// <param name="y">The second string to compare.</param>
        /// <param name="result">This outputted int is set to a number less than -, zero, or a number greater than zero representing the comparison
        /// result of the two strings provided.  Less than zero represents that <paramref name="x"/> is less than <paramref name="y"/>,
        /// zero representing they are equal and a number greater than zero representing that <paramref name="x"/> > <paramref name="y"/></param>
        /// <returns>True if the comparison of two strings representing numeric values to comare is successful, otherwise false.</returns>
        private static bool TryCompareNumericStrings(string x, string y, out int result)
        {
            IComparable xi;
            IComparable yi;
            if (TryExtractComparable(x, out xi)
            && TryExtractComparable(y, out yi))
            {
                result = SmartCompare(xi, yi);
                return true;
            }

            result = 0;
            return false;
        }

        /// <summary>
        /// Attempts to extract a type of of comparable object to represent the string <paramref name="str"/>, setting that
        /// value in <paramref name="result"/> and returning true if says extraction was successful, otherwise <paramref name="result"/> is set
        /// to null and false is returned.
        /// </summary>
        /// <param name="str">The string to convert to a <see cref="IComparable"/> object.</param>
        /// <param name="result">If the conversion is successful, then <paramref name="result"/> is set to a <see cref="IComparable"/>
        /// representing the string <paramref name="str"/>, otherwise it is set to null.</param>
        /// <returns>True if <paramref name="result"/> has been set to a <see cref="IComparable"/> object that represents <paramref name="str"/>,
        /// otherwise <paramref name="result"/> is set null and false is returned.</returns>
        private static bool TryExtractComparable(string str, out IComparable result)
        {
            if (string.IsNullOrEmpty(str))
            {
                result = null;
            }
            else
            {
                // Group separators are removed before parsing: "1,234" becomes 1234.
                string test = str.Replace(CultureInfo.CurrentUICulture.NumberFormat.NumberGroupSeparator, string.Empty);
                int decimalCount = test.Count(c => c.ToString() == CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator);
                switch (decimalCount)
                {
                    case 0:
                        {
                            int intVal;
                            // int first, then BigInteger for values too large for int, so long
                            // digit runs still compare as numbers.
                            if (int.TryParse(test, out intVal))
                            {
                                result = intVal;
                                break;
                            }

                            BigInteger bigIntVal;
                            result = BigInteger.TryParse(test, out bigIntVal) ? bigIntVal : null;
                        }

                        break;
                    case 1:
                        {
                            double dblVal;
                            // One decimal separator gives a double, for example "12.5".
                            result = double.TryParse(test, out dblVal) ? dblVal : null;
                        }

                        break;
                    default:
                        // Two or more separators make a dotted list, for example "1.2.10" gives
                        // [1, 2, 10], which sorts after "1.2.9".
                        string[] arr = test.Split(new string[] { CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.None);
                        result = new IntegerList(arr);
                        break;
                }
            }

            return result != null;
        }

        /// <summary>
        /// Performs an intelligent comparison of two <see cref="IComparable"/> objects.  Despite the static typing of x,
        /// this method can be used when x is not the same type as y.  Typically, if x and y are the same type then Compare will
        /// just delegate to the IComparable.CompareTo, however, if x and y are numeric types with different precision times (such
        /// as int and double) then a different, more intelligent algorithm is used to ensure proper behavior.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second enocde to compare.</param>
        /// <returns>Less than zero if <paramref name="x"/> is less than <paramref name="y"/>; zero if equal; meater than zero if greater.</returns>
        private static int SmartCompare(IComparable x, object y)
        {
            // Same runtime type: the value's own CompareTo is used.
            if (x.GetType() == y.GetType())
            {
                return x.CompareTo(y);
            }

            if (x is int)
            {
                if (y is double)
                {
                    // Negated because the helper takes the double first; the sign flips back to
                    // x-versus-y.
                    return -Compare((double)y, (int)x);
                }

                if (y is BigInteger)
                {
                    return -Compare((BigInteger)y, (int)x);
                }
            }
            else if (x is double)
            {
                if (y is int)
                {
                    return Compare((double)x, (int)y);
                }
                
                if (y is BigInteger)
                {
                    return Compare((double)x, (BigInteger)y);
                }
            }
            else if (x is BigInteger)
            {
                if (y is int)
                {
                    return Compare((BigInteger)x, (int)y);
                }
                
                if (y is double)
                {
                    return -Compare((double)y, (BigInteger)x);
                }
            }

            // An IntegerList on the right is negated so its own CompareTo can handle the mixed
            // types.
            if (y is IntegerList)
            {
                return -((IntegerList)y).CompareTo(x);
            }

            return x.CompareTo(y);
        }

        /// <summary>
        /// Performs an intelligent comparsion of a double and a <see cref="BigInteger"/> comparing exact value.  I.E. 4.0 == 4; 4.0 &gt; 3; 4.12 &lt; 5.
        /// </summary>
        /// <param name="doubleVal">The double to coimpare.</param>
        /// <param name="bigIntVal">The <see cref="BigInteger"/> to compare.</param>
        /// <returns>Less than zero if <paramref name="doubleVal"/> is less than <paramref name="bigIntVal;"/> zero if equal; greater than 0 if greater.</returns>
        private static int Compare(double doubleVal, BigInteger bigIntVal)
        {
            // if the double has no portion after the decimal
            BigInteger bigInt = (BigInteger)doubleVal;
            if (bigInt > bigIntVal)
            {
                // if bigint portion is > bigIntVal, double value is also greater
                return 1;
            }

            if (bigInt < bigIntVal)
            {
                // if bigint portion is < bigIntVal, double value is also less than
                return -1;
            }

            // if they have the same base value, compare the portion after the decimal
            double dif = doubleVal - Math.Truncate(doubleVal);
            // Fractions smaller than _epsilon count as equal, so 4.00000001 equals 4.
            return (Math.Abs(dif) < _epsilon) ? 0 : Math.Sign(dif);
        }

        /// <summary>
        /// Performs an intelligent comparsion of a double and an int comparing exact value.  I.E. 4.0 == 4; 4.0 &gt; 3; 4.12 &lt; 5.
        /// </summary>
        /// <param name="doubleVal">The double to compare.</param>
        /// <param name="intVal">The int to compare.</param>
        /// <returns>Less than zero if <paramref name="doubleVal"/> is less than <paramref name="intVal;"/> zero if equal; greater than 0 if greater.</returns>
        private static int Compare(double doubleVal, int intVal)
        {
            // if the double has no portion after the decimal
            double intPart = Math.Truncate(doubleVal);
            if (intPart > intVal)
            {
                // if bigint portion is > intVal, double value is also greater
                return 1;
            }

            if (intPart < intVal)
            {
                // if bigint portion is < intVal, double value is also less than
                return -1;
            }

            // if they have the same base value, compare the portion after the decimal
            double dif = doubleVal - intPart;
            // For example 4.12 against 4: the fraction 0.12 gives 1.
            return (Math.Abs(dif) < _epsilon) ? 0 : Math.Sign(dif);
        }

        /// <summary>
        /// Performs an intelligent comparsion of a <see cref="BigInteger"/> and an int comparing exact value.  I.E. 4.0 == 4; 4.0 &gt; 3; 4.12 &lt; 5.
        /// </summary>
        /// <param name="bigIntVal">The <see cref="BigInteger"/> to compare.</param>
        /// <param name="intVal">The int to compare.</param>
        /// <returns>Less than zero if <paramref name="bigIntVal"/> is less than <paramref name="intVal;"/> zero if equal; greater than 0 if greater.</returns>
        private static int Compare(BigInteger bigIntVal, int intVal)
        {
            return bigIntVal.CompareTo(intVal);
        }

        /// <summary>
        /// This class represents a string that is composed of integers separated by "." such as for a dewey decimal.
        /// </summary>
        private sealed class IntegerList : IComparable, IComparable<IntegerList>
        {
            /// <summary>
            /// This is the underlying storage for the comparable items in this class.
            /// </summary>
            private readonly IComparable[] _innerList;

            /// <summary>
            /// Initializes a new instance of the <see cref="IntegerList"/> class.  The items of the array correspond directly
            /// to the tokenized values of a string in which values are seperated by a ".".
            /// </summary>
            /// <param name="array">The string to be tokenized.</param>
            public IntegerList(string[] array)
            {
                if (array == null)
                {
                    throw new ArgumentNullException("array");
                }

                _innerList = new IComparable[array.Length];
                for (int i = 0; i < _innerList.Length; i++)
                {
                    int integer;
                    // Parts that are neither int nor BigInteger are stored as null and sort before
                    // any number.
                    if (int.TryParse(array[i], out integer))
                    {
                        _innerList[i] = integer;
                    }
                    else
                    {
                        BigInteger bigInt;
                        _innerList[i] = BigInteger.TryParse(array[i], out bigInt) ? bigInt : null;
                    }
                }
            }

            /// <summary>
            /// Compares this instance to a specified object and returns an indication of their relative values.
            /// </summary>
            /// <param name="obj">An object to compare, or null.</param>
            /// <returns>Less than zero if this is less than <paramref name="obj"/>; zero if equal; greater than zero if greater.</returns>
            public int CompareTo(object obj)
            {
                var other = obj as IntegerList;
                if (other != null)
                {
                    return CompareTo(other);
                }

                // An empty list, or one whose first part is null, sorts before any non-null
                // object.
                if (_innerList.Length == 0 || _innerList[0] == null)
                {
                    return (obj == null) ? 0 : -1;
                }

                // Against a single number, only the first part is compared: "3.1.4" and 3 compare
                // as 3 and 3, giving 0.
                return (obj == null) ? 1 : SmartCompare(_innerList[0], obj);
            }

            /// <summary>
            /// Compares this instance to a specified object and returns an indication of their relative values.
            /// </summary>
            /// <param name="other">An object to compare, or null.</param>
            /// <returns>Less than zero if this is less than <paramref name="other"/>; zero if equal; greater than zero if greater.</returns>
            public int CompareTo(IntegerList other)
            {
                int compLength = Math.Min(_innerList.Length, other._innerList.Length);
                for (int i = 0; i < compLength; i++)
                {
                    // Two null parts are equal and comparison goes on to the next part.
                    if (_innerList[i] == null)
                    {
                        if (other._innerList[i] != null)
                        {
                            return -1;
                        }
                    }
                    else
                    { 
                        if (other._innerList[i] == null)
                        {
                            return 1;
                        }

                        int result = SmartCompare(_innerList[i], other._innerList[i]);
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                }

                // With all shared parts equal, the list with fewer parts sorts first: "1.2" <
                // "1.2.0".
                return _innerList.Length.CompareTo(other._innerList.Length);
            }
        }
    }
}

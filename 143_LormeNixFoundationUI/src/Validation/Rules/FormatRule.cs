/*
 * Checks that a value's text matches one of a fixed set of formats chosen by Type. DoValidate
 * turns the value into a string with ToString. It then either decides inside the switch, by
 * parsing, by a converter or by the email helper, or picks a regular expression that is applied
 * once after the switch. A few failures also replace MessageId with a more specific id before the
 * shared failure result, built from Message, is returned.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using LormeNix.Foundation.Units.UI;
using LormeNix.Foundation.UI;

namespace LormeNix.Foundation.UI.Validation.Rules
{
    [Serializable]
    public class FormatRule : RuleBase
    {
        /// <summary>
        /// Every member has a case in DoValidate; numeric members map to the .NET type of the same
        /// name, and Double and Number share one case.
        /// </summary>
        public enum FormatType
        {
            Boolean, Byte, Char, Decimal, Currency, Percentage,
            Double, Number, Short, Int, Long, SByte, Float,
            UShort, UInt, ULong, Date, PositiveInteger,
            UserName, Password, Name, ZIPCode, CreditCardNumber, SSN,
            EmailAddress, EmailAddressList, URL, IPAddress,
            AlphaText, NumericText, AlphaNumericText, AreaCode, CountryCode, PhoneNumber, DisplayPhone, Extension,
            Length
        }

        private const string UserNamePattern = "^[\\w-'\\.]{2,128}$";
        /// <summary>
        /// The text must contain at least one digit, one lowercase and one uppercase ASCII letter
        /// and one of the listed symbols, in any order; the pattern sets no length limit.
        /// </summary>
        private const string PasswordPattern = @"^.*(?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[`~!@#\$%\^\&\*\(\)\-_\=\+\[\{\]\}\\\|;:',<\.>/?]).*$";
        private const string NamePattern = "^[0-9a-zA-Z-'\\.\\s]{2,50}$";
        /// <summary>
        /// Accepts 5 digits, 9 digits, or 5 and 4 digits joined by a hyphen, e.g. 12345-6789.
        /// </summary>
        private const string ZIPCodePattern = @"^(\d{5}-\d{4}|\d{5}|\d{9})$";
        private const string CreditCardNumberPattern = @"^((4\d{3})|(5[1-5]\d{2})|(6011))-?\d{4}-?\d{4}-?\d{4}|3[4,7][\d\s-]{15}$";
        /// <summary>
        /// Nine digits with an optional hyphen after the third and after the fifth digit, e.g.
        /// 123-45-6789 or 123456789.
        /// </summary>
        private const string SSNPattern = @"^\d{3}[-]?\d{2}[-]?\d{4}$";
        private const string URLPattern = @"^^(ht|f)tp(s?)\:\/\/[0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])*(:(0-9)*)*(\/?)([a-zA-Z0-9\-\.\?\,\'\/\\\+&%\$#_=]*)?$";
        private const string IPAddressPattern = @"^(?:(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(?:25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";
        private const string AlphaTextPattern = @"^[A-Za-z]+$";
        /// <summary>
        /// Optional sign, digits and an optional fraction; '+3.5' matches, while '.5' and '3.' do
        /// not.
        /// </summary>
        private const string NumericTextPattern = @"^[+-]?\d+(\.\d+)?$";
        private const string AlphaNumericTextPattern = @"^[A-Za-z0-9]+$";
        /// <summary>
        /// Area code, country code and extension patterns also match an empty string, since the
        /// digit count may be zero and a null value is tested as empty.
        /// </summary>
        private const string AreaCodePattern = @"^(\d{0,5})?$";
        private const string CountryCodePattern = @"^(\d{0,5})?$";
        /// <summary>
        /// Two runs of 1 to 12 digits with at most one hyphen or space between them, e.g. '555
        /// 1234'; because both runs are required, a single digit fails.
        /// </summary>
        private const string PhoneNumberPattern = @"^\d{1,12}[- ]?\d{1,12}$";
        private const string DisplayPhonePattern = @"^((\+\d{1,5})?(\s?\(\d{1,5}\))?(\s?[0-9 \s -]{1,12})(\s)?(x)?(\s\d{1,10})?)$";
        private const string ExtensionPhonePattern = @"^(\d{0,10})?$";
        /// <summary>
        /// Specific ids that replace MessageId when the Int, Date or PositiveInteger checks fail.
        /// </summary>
        private const string ConstantValueIntegerRangeMessageId = "ConstantValue_IntegerRange_Msg";
        private const string ConstantValueDateTimeRangeMessageId = "ConstantValue_DateTimeRange_Msg";
        private const string PositiveWholeNumberMessageId = "Validation_StrictlyPositiveWholeNumberOnly";

        private FormatType _type;
        private uint _precision;
        private uint _scale;

        [System.Xml.Serialization.XmlAttribute]
        public FormatType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Maximum number of digits after the decimal separator for the Decimal format; zero turns
        /// that check off.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public uint Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                _precision = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute]
        public uint Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                _scale = value;
            }
        }

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            bool result = false;
            // ToString is used even for non-string values; null stays null, which the plain
            // TryParse cases (Boolean, Byte, Char, SByte) reject, while the regex step reads it as
            // empty.
            string convertedValue = value != null ? value.ToString() : null;
            // Stays empty for parse-based cases, so the regex step after the switch runs only when
            // a pattern case set it.
            string formatPattern = string.Empty;

            switch (_type)
            {
                case FormatType.Boolean:
                    bool b;
                    result = bool.TryParse(convertedValue, out b);
                    break;
                case FormatType.Byte:
                    byte by;
                    result = byte.TryParse(convertedValue, out by);
                    break;
                case FormatType.Char:
                    char c;
                    result = char.TryParse(convertedValue, out c);
                    break;
                case FormatType.Percentage:
                    // Percentage and Length pass the text through StringHelper.ZeroIfEmpty and
                    // then ask a converter whether it is valid.
                    var percentConvert = new LormeNix.Foundation.Utilities.UI.Converters.PercentageConverter();
                    var percentPropertyValue = Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string);
                    result = percentConvert.IsPercent(percentPropertyValue, null, cultureInfo);
                    break;
                case FormatType.Currency:
                    // Currency receives the original object, not its text.
                    result = new CurrencyConverter().IsCurrency(value, "Default");
                    break;
                case FormatType.Length:
                    var convert = new LengthConverter();
                    var propertyValue = Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string);
                    result = convert.IsLength(propertyValue, typeof(string), "Small");
                    break;
                case FormatType.Decimal:
                    decimal d;
                    string strValue = Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string);
                    result = decimal.TryParse(strValue, out d);
                    // With Precision 2 and '.' as the culture's decimal separator, '3.145' splits
                    // into '3' and '145', three digits, and fails; '3' has no fraction part and
                    // passes.
                    if (result && this.Precision > 0)
                    {
                        string[] pair = strValue.Split(new string[] { cultureInfo.NumberFormat.NumberDecimalSeparator }, StringSplitOptions.None);
                        result = pair.Length > 1 ? pair[1].Length <= this.Precision : true;
                    }
                    break;
                case FormatType.Double:
                case FormatType.Number:
                    double db;
                    result = double.TryParse(Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string), out db);
                    break;
                case FormatType.Short:
                    short s;
                    result = short.TryParse(Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string), out s);
                    break;
                case FormatType.Int:
                    int i;
                    result = int.TryParse(Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string), out i);
                    if (!result)
                    {
                        MessageId = ConstantValueIntegerRangeMessageId;
                    }
                    break;
                case FormatType.Long:
                    long l;
                    result = long.TryParse(Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string), out l);
                    break;
                case FormatType.SByte:
                    sbyte sb;
                    result = sbyte.TryParse(convertedValue, out sb);
                    break;
                case FormatType.Float:
                    float f;
                    result = float.TryParse(Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string), out f);
                    break;
                case FormatType.UShort:
                    ushort us;
                    result = ushort.TryParse(Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string), out us);
                    break;
                case FormatType.UInt:
                    uint ui;
                    result = uint.TryParse(Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string), out ui);
                    break;
                case FormatType.ULong:
                    ulong ul;
                    result = ulong.TryParse(Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string), out ul);
                    break;
                case FormatType.Date:
                    DateTime dt;
                    // Formats come from CultureInfo.CurrentCulture. A blank value is replaced by
                    // the current time written in the first of those patterns, so it parses and an
                    // empty date passes.
                    string[] formats = CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns();
                    result = DateTime.TryParseExact(string.IsNullOrWhiteSpace(convertedValue)? DateTime.Now.ToString(formats[0], CultureInfo.CurrentCulture): convertedValue,
                        formats, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out dt);
                    if (!result)
                    {
                        MessageId = ConstantValueDateTimeRangeMessageId;
                    }
                    break;
                case FormatType.PositiveInteger:
                    // Accepts exactly what ushort.TryParse accepts, e.g. '70000' and '-5' fail.
                    ushort u;
                    result = ushort.TryParse(Foundation.Utilities.StringHelper.ZeroIfEmpty(convertedValue as string), out u);
                    if (!result)
                    {
                        MessageId = PositiveWholeNumberMessageId;
                    }
                    break;
                case FormatType.UserName:
                    formatPattern = UserNamePattern;
                    break;
                case FormatType.Password:
                    formatPattern = PasswordPattern;
                    break;
                case FormatType.Name:
                    formatPattern = NamePattern;
                    break;
                case FormatType.ZIPCode:
                    formatPattern = ZIPCodePattern;
                    break;
                case FormatType.CreditCardNumber:
                    formatPattern = CreditCardNumberPattern;
                    break;
                case FormatType.SSN:
                    formatPattern = SSNPattern;
                    break;
                case FormatType.EmailAddress:
                case FormatType.EmailAddressList:
                    // The flag tells the helper whether to accept a list of addresses rather than
                    // a single one.
                    result = Foundation.Utilities.Email.EmailHelper.IsValidEmailAddress(convertedValue, _type == FormatType.EmailAddressList);
                    break;
                case FormatType.URL:
                    formatPattern = URLPattern;
                    break;
                case FormatType.IPAddress:
                    formatPattern = IPAddressPattern;
                    break;
                case FormatType.AlphaText:
                    formatPattern = AlphaTextPattern;
                    break;
                case FormatType.NumericText:
                    formatPattern = NumericTextPattern;
                    break;
                case FormatType.AlphaNumericText:
                    formatPattern = AlphaNumericTextPattern;
                    break;
                case FormatType.AreaCode:
                    formatPattern = AreaCodePattern;
                    break;
                case FormatType.CountryCode:
                    formatPattern = CountryCodePattern;
                    break;
                case FormatType.PhoneNumber:
                    formatPattern = PhoneNumberPattern;
                    break;
                case FormatType.DisplayPhone:
                    formatPattern = DisplayPhonePattern;
                    break;
                case FormatType.Extension:
                    formatPattern = ExtensionPhonePattern;
                    break;
            }

            // Only pattern cases reach here; the match alone decides the result, replacing the
            // initial false.
            if (!string.IsNullOrEmpty(formatPattern))
            {
                result = Regex.IsMatch(convertedValue ?? string.Empty, formatPattern);
            }

            // Every failing format returns the same result shape; only MessageId differs for the
            // cases that set it.
            return !result ? new ValidationResult(false, Message) : ValidationResult.ValidResult;
        }

        /// <summary>
        /// Overrides the base default ids with this rule's generic invalid-format message ids.
        /// </summary>
        protected override string GetDefaultMessageId()
        {
            return "Validation_InvalidFormat";
        }

        protected override string GetDefaultFormattedMessageId()
        {
            return "Validation_Format_InvalidFormat";
        }
    }
}

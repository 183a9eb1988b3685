/*
 * Units that convert between a value in their own unit and a shared base unit, format values for
 * display and parse user text back into the base unit. BaseUnitOfMeasurement holds the name, extra
 * labels and optional globalizer, and works out the display symbol. DefaultUnitOfMeasurement
 * converts linearly with a scale and an offset. FeetAndInchesUnitOfMeasurement treats the base
 * unit as meters and reads and writes feet-inch-fraction text. Format expects a base-unit value
 * and TryParseInBaseUnit returns one, and the linear class routes its own calls through
 * IUnitOfMeasurement.
 */
#nullable disable
using System;
using System.Globalization;
namespace RallaVia.Report_Engine.Units;

/// <summary>
/// Shared base for the unit classes: stores the identity and labels of a unit and derives its
/// display symbols, but holds no conversion logic itself.
/// </summary>
public class BaseUnitOfMeasurement
{
    /// <summary>
    /// Extra labels given at construction; may be null. The first entry is the last fallback for
    /// DefaultSymbol, and all entries are copied into AllSymbols after the default.
    /// </summary>
    protected string[] _allLabels;

    private IUnitGlobalizer _globalizer;

    /// <summary>
    /// Explicit symbol set through DefaultSymbol; when it is null or empty the getter falls back to
    /// other sources.
    /// </summary>
    private string _defaultSymbol;

    private bool _isInternational = true;

    protected string _name = "";

    public bool IsInternationalSystem => _isInternational;

    public string DefaultSymbol
    {
        // Resolves the symbol in this order: the explicit value, then the globalizer keyed by the
        // name, then a non-null resource string keyed by the name, then the first extra label, and
        // finally an empty string. The result is not cached, so a later change to the globalizer
        // or the explicit value shows on the next read.
        get
        {
            if (!string.IsNullOrEmpty(_defaultSymbol))
            {
                return _defaultSymbol;
            }

            if (_globalizer != null)
            {
                return _globalizer.GetGlobalizeDefaultSymbol(_name);
            }

            string text = UnitLabelResource.ResourceManager.GetString(_name);
            if (text != null)
            {
                return text;
            }

            if (_allLabels != null)
            {
                return _allLabels[0];
            }

            return "";
        }
        set => _defaultSymbol = value;
    }

    public IUnitGlobalizer Globalizer
    {
        get => _globalizer;
        set => _globalizer = value;
    }

    public string Name => _name;

    /// <summary>
    /// Builds a fresh array on each call, with the default symbol at index 0, the extra labels from
    /// index 1 and the exponent variants in the trailing slots. Example with default "m²" and no
    /// labels: the variants are ["m2", "m^2"], the array has three slots, and the result is ["m²",
    /// "m^2", "m2"].
    /// </summary>
    public string[] AllSymbols
    {
        get
        {
            string[] array = SymbolExponentVariant();
            int num = 0;
            if (array != null)
            {
                num = array.Length;
            }

            string[] array2;
            if (_allLabels != null)
            {
                array2 = new string[_allLabels.Length + 1 + num];
                for (int i = 0; i < _allLabels.Length; i++)
                {
                    array2[i + 1] = _allLabels[i];
                }
            }
            else
            {
                array2 = new string[1 + num];
            }

            int num2 = array2.Length - 1;
            // Variants are written from the end backwards, starting at the last slot.
            for (int j = 0; j < num; j++)
            {
                array2[num2 - j] = array[j];
            }

            array2[0] = DefaultSymbol;
            return array2;
        }
    }

    /// <summary>
    /// Rejects a null or empty name with ArgumentNullException, since the name keys the globalizer
    /// and resource lookups and is what ToString returns; the labels and the globalizer may be
    /// null.
    /// </summary>
    protected BaseUnitOfMeasurement(string name, string[] supLabels, bool isInternational, IUnitGlobalizer globalizer)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException("name");
        }

        _allLabels = supLabels;
        _isInternational = isInternational;
        _name = name;
        _globalizer = globalizer;
    }

    /// <summary>
    /// Produces spellings of the default symbol with superscript ² and ³ written as plain digits or
    /// with a caret, so "m³" gives ["m3", "m^3"]. When both superscripts appear, each branch also
    /// adds the combined forms, so the same string can occur twice. Returns null rather than an
    /// empty array when neither superscript is present.
    /// </summary>
    internal string[] SymbolExponentVariant()
    {
        string defaultSymbol = DefaultSymbol;
        string text = defaultSymbol.Replace("²", "2");
        string text2 = defaultSymbol.Replace("³", "3");
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        if (text != defaultSymbol)
        {
            string item = defaultSymbol.Replace("²", "^2");
            list.Add(text);
            list.Add(item);
            if (text2 != defaultSymbol)
            {
                list.Add(text.Replace("³", "3"));
                list.Add(text.Replace("³", "^3"));
                list.Add(item.Replace("³", "3"));
                list.Add(item.Replace("³", "^3"));
            }
        }

        if (text2 != defaultSymbol)
        {
            string item2 = defaultSymbol.Replace("³", "^3");
            list.Add(text2);
            list.Add(item2);
            if (text != defaultSymbol)
            {
                list.Add(text2.Replace("²", "2"));
                list.Add(text2.Replace("²", "^2"));
                list.Add(item2.Replace("²", "2"));
                list.Add(item2.Replace("²", "^2"));
            }
        }

        if (list.Count > 0)
        {
            return list.ToArray();
        }

        return null;
    }

    public override string ToString()
    {
        return _name;
    }
}

/// <summary>
/// Linear unit: a value in this unit times the scale factor, plus the add factor, gives the
/// base-unit value. The shorter internal constructors only pass defaults to the full one: scale 1,
/// offset 0, international and no globalizer.
/// </summary>
public class DefaultUnitOfMeasurement : BaseUnitOfMeasurement, IUnitOfMeasurement, ICloneable
{
    private double _scaleFactor = 1.0;

    private double _addFactor;

    /// <summary>
    /// A unit counts as the base unit only when its conversion leaves values unchanged.
    /// </summary>
    bool IUnitOfMeasurement.IsBaseUnit => _addFactor == 0.0 && _scaleFactor == 1.0;

    internal DefaultUnitOfMeasurement(string Label)
        : this(Label, null)
    {
    }

    internal DefaultUnitOfMeasurement(string Label, string[] SupLabel)
        : this(Label, SupLabel, 1.0, 0.0)
    {
    }

    internal DefaultUnitOfMeasurement(string label, double scaleFactor, double addFactor)
        : this(label, null, scaleFactor, addFactor)
    {
    }

    internal DefaultUnitOfMeasurement(string label, double scaleFactor)
        : this(label, null, scaleFactor, 0.0)
    {
    }

    internal DefaultUnitOfMeasurement(string label, double scaleFactor, bool isInternational)
        : this(label, null, scaleFactor, 0.0, isInternational, null)
    {
    }

    internal DefaultUnitOfMeasurement(string label, string[] supLabels, double scaleFactor, double addFactor)
        : this(label, supLabels, scaleFactor, addFactor, isInternational: true, null)
    {
    }

    internal DefaultUnitOfMeasurement(string label, string[] supLabels, double scaleFactor, double addFactor, bool isInternational, IUnitGlobalizer globalizer)
        : base(label, supLabels, isInternational, globalizer)
    {
        _addFactor = addFactor;
        _scaleFactor = scaleFactor;
    }

    internal DefaultUnitOfMeasurement(string label, string[] supLabel, double scaleFactor)
        : this(label, supLabel, scaleFactor, 0.0)
    {
    }

    internal DefaultUnitOfMeasurement(string label, string[] supLabel, double scaleFactor, bool isInternational)
        : this(label, supLabel, scaleFactor, 0.0, isInternational, null)
    {
    }

    internal DefaultUnitOfMeasurement(string label, string[] supLabel, double scaleFactor, bool isInternational, IUnitGlobalizer globalizer)
        : this(label, supLabel, scaleFactor, 0.0, isInternational, globalizer)
    {
    }

    /// <summary>
    /// Converts in two steps through the base unit and stops at the first step that yields NaN or
    /// infinity; in that case value may already hold the intermediate base-unit figure.
    /// </summary>
    public static bool Convert(ref double value, IUnitOfMeasurement from, IUnitOfMeasurement to)
    {
        if (!from.TryConvertToBaseUnit(ref value))
        {
            return false;
        }

        if (!to.TryConvertToUnit(ref value))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Example with scale 2 and offset 3: 5 becomes 5*2+3 = 13. Returns false when the result is
    /// NaN or infinite, but the parameter has already been overwritten by then.
    /// </summary>
    bool IUnitOfMeasurement.TryConvertToBaseUnit(ref double valueInActiveUnit)
    {
        valueInActiveUnit *= _scaleFactor;
        valueInActiveUnit += _addFactor;
        if (double.IsNaN(valueInActiveUnit) || double.IsInfinity(valueInActiveUnit))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Goes through the interface to reach the explicit implementation. The success flag is
    /// dropped, so a failed conversion returns NaN or infinity.
    /// </summary>
    double IUnitOfMeasurement.ConvertToBaseUnit(double valueInActiveUnit)
    {
        double value = valueInActiveUnit;
        GetInterface().TryConvertToBaseUnit(ref value);
        return value;
    }

    /// <summary>
    /// Inverse of TryConvertToBaseUnit: with scale 2 and offset 3, 13 becomes (13-3)/2 = 5. A scale
    /// factor of zero makes the division yield infinity or NaN, which is reported as false.
    /// </summary>
    bool IUnitOfMeasurement.TryConvertToUnit(ref double valueInBaseUnit)
    {
        valueInBaseUnit -= _addFactor;
        valueInBaseUnit /= _scaleFactor;
        if (double.IsInfinity(valueInBaseUnit) || double.IsNaN(valueInBaseUnit))
        {
            return false;
        }

        return true;
    }

    double IUnitOfMeasurement.ConvertToUnit(double valueInBaseUnit)
    {
        double value = valueInBaseUnit;
        GetInterface().TryConvertToUnit(ref value);
        return value;
    }

    /// <summary>
    /// Converts the base-unit value into this unit and prints a fixed number of decimals. With the
    /// invariant culture, GetStringPrecision gives "1.00" for precision 2, and replacing 1 with 0
    /// turns that into "0.00", so 1234.5678 prints as 1234.57. The number itself is formatted with
    /// the current culture.
    /// </summary>
    public string Format(double valueInBaseUnit, int precision, bool symbol)
    {
        double value = GetInterface().ConvertToUnit(valueInBaseUnit);
        string stringPrecision = GetStringPrecision(precision, CultureInfo.InvariantCulture);
        stringPrecision = stringPrecision.Replace("1", "0");
        if (!symbol)
        {
            return value.ToString(stringPrecision);
        }

        return value.ToString(stringPrecision) + " " + DefaultSymbol;
    }

    /// <summary>
    /// Removes the last occurrence of the default symbol and parses the rest, first with the
    /// current culture and then with the invariant culture and any number style. It then converts
    /// the number from this unit to the base unit. Fails on null or empty text, on text that does
    /// not parse, and when the conversion yields NaN or infinity.
    /// </summary>
    public bool TryParseInBaseUnit(string str, out double resultInBaseUnit)
    {
        resultInBaseUnit = double.NaN;
        if (string.IsNullOrEmpty(str))
        {
            resultInBaseUnit = double.NaN;
            return false;
        }

        int num = str.LastIndexOf(DefaultSymbol);
        if (num != -1)
        {
            str = str.Remove(num, DefaultSymbol.Length);
        }

        bool flag = false;
        flag = double.TryParse(str, out resultInBaseUnit);
        if (!flag)
        {
            flag = double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out resultInBaseUnit);
        }

        if (flag && GetInterface().TryConvertToBaseUnit(ref resultInBaseUnit))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a pattern of a 1, the culture's decimal separator and one zero per decimal, e.g.
    /// "1.000" for precision 3 with the invariant culture; precision 0 or less gives just "1".
    /// </summary>
    public string GetStringPrecision(int precision, CultureInfo culture)
    {
        string text = "1";
        if (precision > 0)
        {
            text += culture.NumberFormat.NumberDecimalSeparator;
        }

        for (byte b = 0; b < precision; b++)
        {
            text += "0";
        }

        return text;
    }

    /// <summary>
    /// Copies the name, the labels array, both factors, the system flag and the globalizer; an
    /// explicitly set DefaultSymbol is not passed to the new instance.
    /// </summary>
    public object Clone()
    {
        return new DefaultUnitOfMeasurement(_name, _allLabels, _scaleFactor, _addFactor, IsInternationalSystem, Globalizer);
    }

    /// <summary>
    /// Lets public members call this class's explicit interface implementations.
    /// </summary>
    private IUnitOfMeasurement GetInterface()
    {
        return this;
    }
}

/// <summary>
/// Unit shown as feet, inches and a binary fraction of an inch. The conversion methods treat the
/// unit value as decimal feet and the base unit as meters, while Format and the parsers work
/// directly between meters and feet-inch text.
/// </summary>
internal class FeetAndInchesUnitOfMeasurement : BaseUnitOfMeasurement, IUnitOfMeasurement, ICloneable
{
    private const double _footFactor = 0.3048;

    private const double _inchFactor = 0.0254;

    /// <summary>
    /// Never the base unit, since its conversion factor is not 1.
    /// </summary>
    public bool IsBaseUnit => false;

    internal FeetAndInchesUnitOfMeasurement()
        : base("FeetAndInches", null, isInternational: false, null)
    {
    }

    public double ConvertToUnit(double value)
    {
        double value2 = value;
        TryConvertToUnit(ref value2);
        return value2;
    }

    public double ConvertToBaseUnit(double valueInActiveUnit)
    {
        double value = valueInActiveUnit;
        TryConvertToBaseUnit(ref value);
        return value;
    }

    public bool TryConvertToBaseUnit(ref double value)
    {
        value *= 0.3048;
        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            return false;
        }

        return true;
    }

    public bool TryConvertToUnit(ref double value)
    {
        value /= 0.3048;
        if (double.IsInfinity(value) || double.IsNaN(value))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Rounds the absolute meter value to the nearest 1/2^precision inch, splits it into whole
    /// feet, whole inches and a fraction, carries any overflow upward and reduces the fraction.
    /// Example: 1.0 m at precision 2 has a step of 0.0254/4 m, and 157 steps give 0.99695 m, which
    /// splits into 3 feet, 3 inches and 1/4 and prints as 3'-3 1/4". The sign is handled
    /// separately, so negative values print with a leading minus.
    /// </summary>
    public string Format(double valueInBaseUnit, int precision, bool symbol)
    {
        string text = "";
        if (valueInBaseUnit < 0.0)
        {
            text = "-";
            valueInBaseUnit = Math.Abs(valueInBaseUnit);
        }

        // Denominator of the fraction: 2^precision, or 1 at precision 0, which drops the fraction.
        int num = ((precision > 0) ? ((int)Math.Pow(2.0, (double)precision)) : 1);
        double num2 = 0.0254 / (double)num;
        valueInBaseUnit = Math.Round(valueInBaseUnit / num2, 0) * num2;
        int num3 = (int)(valueInBaseUnit / 0.3048);
        valueInBaseUnit -= (double)num3 * 0.3048;
        int num4 = (int)(valueInBaseUnit / 0.0254);
        valueInBaseUnit -= (double)num4 * 0.0254;
        int num5 = (int)Math.Round(valueInBaseUnit / num2, 0);
        // Truncating after the earlier rounding can leave a remainder worth a full inch or a full
        // foot; these two steps carry it upward.
        if (num5 / num >= 1)
        {
            num4 += num5 / num;
            num5 %= num;
        }

        if (num4 > 11)
        {
            num3 += num4 / 12;
            num4 %= 12;
        }

        // Reduces the fraction by halving both parts while the numerator is even, so 2/4 becomes
        // 1/2.
        if (num5 > 0)
        {
            while (num != 1 && num5 % 2 == 0)
            {
                num5 /= 2;
                num /= 2;
            }
        }

        if (num != 1 && num5 > 0)
        {
            return text + num3 + "'-" + num4 + " " + num5 + "/" + num + "\"";
        }

        return text + num3 + "'-" + num4 + "\"";
    }

    /// <summary>
    /// Tries the patterns from most to least specific, so text with more parts is not taken for a
    /// shorter form. A bare number such as "5" is read as feet and gives 1.524 m. The result is in
    /// meters.
    /// </summary>
    public bool TryParseInBaseUnit(string str, out double result)
    {
        if (string.IsNullOrEmpty(str))
        {
            result = double.NaN;
            return false;
        }

        if (TryParseFeetInchesFraction(str, out result))
        {
            return true;
        }

        if (TryParseInchesFraction(str, out result))
        {
            return true;
        }

        if (TryParseFeetInches(str, out result))
        {
            return true;
        }

        if (TryParseInches(str, out result))
        {
            return true;
        }

        if (TryParseFeet(str, out result))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Describes the finest fraction Format can show, e.g. "[1/4]" for precision 2 and "[1]" for
    /// whole inches.
    /// </summary>
    public string GetStringPrecision(int precision, CultureInfo culture)
    {
        if (precision == 0)
        {
            return "[1]";
        }

        int num = (int)Math.Pow(2.0, (double)precision);
        return "[1/" + num + "]";
    }

    /// <summary>
    /// Gives the inches the sign of the feet, and the fraction the sign of either, so the whole
    /// value shares one sign; a zero denominator drops the fraction. Example: -2 feet, 6 inches and
    /// 1/2 give -2*0.3048 + (-6.5)*0.0254 = -0.7747 m.
    /// </summary>
    private double ConvertToMeter(int feet, int inches, int num, int denum)
    {
        if (feet != 0 && feet < 0 && inches > 0)
        {
            inches *= -1;
        }

        if ((inches < 0 || feet < 0) && num > 0)
        {
            num *= -1;
        }

        if (denum == 0)
        {
            num = 0;
            denum = 1;
        }

        double num2 = (double)num / (double)denum;
        return (double)feet * 0.3048 + ((double)inches + num2) * 0.0254;
    }

    /// <summary>
    /// Accepts three layouts: 5'-7 1/2", three space-separated numbers such as 5 7 1/2, and 5'-7"
    /// 1/2. A number too large for int makes int.Parse throw; the exception is swallowed and the
    /// next pattern is tried.
    /// </summary>
    private bool TryParseFeetInchesFraction(string str, out double result)
    {
        result = double.NaN;
        System.Text.RegularExpressions.Regex[] array = new System.Text.RegularExpressions.Regex[3]
        {
            new System.Text.RegularExpressions.Regex("^(?<feet>-?\\d+)'\\s*-?\\s*?(?<inches>\\d+)\\s*(?<num>\\d+)/(?<denum>\\d+)\\s*\"$"),
            new System.Text.RegularExpressions.Regex("^(?<feet>-?\\d+)\\s+?(?<inches>\\d+)\\s+?(?<num>\\d+)/(?<denum>\\d+)\\s*$"),
            new System.Text.RegularExpressions.Regex("^(?<feet>-?\\d+)'\\s*-?\\s*?(?<inches>\\d+)\"\\s*(?<num>\\d+)/(?<denum>\\d+)\\s*$")
        };
        System.Text.RegularExpressions.Regex[] array2 = array;
        foreach (System.Text.RegularExpressions.Regex regex in array2)
        {
            System.Text.RegularExpressions.Match match = regex.Match(str);
            if (!match.Success)
            {
                continue;
            }

            try
            {
                result = ConvertToMeter(int.Parse(match.Result("${feet}")), int.Parse(match.Result("${inches}")), int.Parse(match.Result("${num}")), int.Parse(match.Result("${denum}")));
                return true;
            }
            catch (Exception)
            {
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts inches with a fraction, written as 7" 1/2 or 7 1/2; these are the only patterns
    /// where the inches may carry a minus sign.
    /// </summary>
    private bool TryParseInchesFraction(string str, out double result)
    {
        result = double.NaN;
        System.Text.RegularExpressions.Regex[] array = new System.Text.RegularExpressions.Regex[2]
        {
            new System.Text.RegularExpressions.Regex("^(?<inches>-?\\d+)\"\\s*?(?<num>\\d+)/(?<denum>\\d+)\\s*$"),
            new System.Text.RegularExpressions.Regex("^(?<inches>-?\\d+)\\s+?(?<num>\\d+)/(?<denum>\\d+)\\s*$")
        };
        System.Text.RegularExpressions.Regex[] array2 = array;
        foreach (System.Text.RegularExpressions.Regex regex in array2)
        {
            System.Text.RegularExpressions.Match match = regex.Match(str);
            if (!match.Success)
            {
                continue;
            }

            try
            {
                result = ConvertToMeter(0, int.Parse(match.Result("${inches}")), int.Parse(match.Result("${num}")), int.Parse(match.Result("${denum}")));
                return true;
            }
            catch (Exception)
            {
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts 5'-7" or two space-separated whole numbers such as 5 7.
    /// </summary>
    private bool TryParseFeetInches(string str, out double result)
    {
        result = double.NaN;
        System.Text.RegularExpressions.Regex[] array = new System.Text.RegularExpressions.Regex[2]
        {
            new System.Text.RegularExpressions.Regex("^(?<feet>-?\\d+)'-?\\s*(?<inches>\\d+)\"\\s*$"),
            new System.Text.RegularExpressions.Regex("^(?<feet>-?\\d+)\\s+(?<inches>\\d+)\\s*$")
        };
        System.Text.RegularExpressions.Regex[] array2 = array;
        foreach (System.Text.RegularExpressions.Regex regex in array2)
        {
            System.Text.RegularExpressions.Match match = regex.Match(str);
            if (!match.Success)
            {
                continue;
            }

            try
            {
                result = ConvertToMeter(int.Parse(match.Result("${feet}")), int.Parse(match.Result("${inches}")), 0, 1);
                return true;
            }
            catch (Exception)
            {
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts a whole number of feet with an optional apostrophe.
    /// </summary>
    private bool TryParseFeet(string str, out double result)
    {
        result = double.NaN;
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^(?<feet>-?\\d+)'?\\s*$");
        System.Text.RegularExpressions.Match match = regex.Match(str);
        if (match.Success)
        {
            try
            {
                result = ConvertToMeter(int.Parse(match.Result("${feet}")), 0, 0, 1);
                return true;
            }
            catch (Exception)
            {
            }
        }

        return false;
    }

    /// <summary>
    /// Accepts whole inches only when a double quote follows directly, so a bare number falls
    /// through to feet.
    /// </summary>
    private bool TryParseInches(string str, out double result)
    {
        result = double.NaN;
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^(?<inches>\\d+)\"$");
        System.Text.RegularExpressions.Match match = regex.Match(str);
        if (match.Success)
        {
            try
            {
                result = ConvertToMeter(0, int.Parse(match.Result("${inches}")), 0, 1);
                return true;
            }
            catch (Exception)
            {
            }
        }

        return false;
    }

    /// <summary>
    /// Returns a fresh instance; any explicit symbol or globalizer set on this one is not copied.
    /// </summary>
    public object Clone()
    {
        return new FeetAndInchesUnitOfMeasurement();
    }
}

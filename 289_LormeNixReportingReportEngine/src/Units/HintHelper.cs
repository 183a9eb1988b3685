/*
 * Parses a unit hint string into optional formatting settings that converters read and then fill
 * in with their own defaults. The constructor picks the imperial or metric half of a '/'-separated
 * hint. GetTokens splits that half into alternating key and value tokens, and ProcessTokens
 * applies each pair in order, so an earlier O hint can make later F and S hints be skipped. Output
 * and input units are kept as strings and resolved to enum values only when a
 * Get...MeasurementUnit call supplies the unit type, so a bad unit name surfaces there. Every
 * rejected hint raises ArgumentException with a localized message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;

using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// HintHelper supports specific hints about unit formatting via the unit hint API.
    /// Hints are <see cref="DisplayFormat"/>, <see cref="UnitFormat"/>, precision, TrailingZeros suppression, and output unit.
    /// Hints are parsed from a supplied string and an instance will be constructed based on that string.
    /// 
    /// A user-supplied hint string is built from key-value pairs delimited by a semi-colon.
    /// The syntax for the hints is as follows:
    /// [key]=[value];
    ///
    /// Example: "P=3;F=DashedInchesSixteenths;"
    /// The precision will be set to 3 and the unit format will be set to DashedInchesSixteenths for the output.
    /// 
    /// Since all hint strings should end with a ';', one will be appended for operation if it isn't already present.
    /// The appended ';' will not be kept after parsing.
    /// 
    /// Keys and values may be enclosed in single quotes; within quotes a single quote is written as two single quotes.
    ///
    /// Key Value Pairs:
    ///     P - Precision
    ///         Value: Integer precision value.
    ///     F - Set the output unit format - CASE SENSITIVE.
    ///         Value: The Id string for a UnitFormat retrieved from UnitsAPI.GetUnitFormat(Id).
    ///     O - Set the output unit - CASE SENSITIVE.
    ///         Value: Measurement unit string like: "Inch" or "Millimeter" or Id string of a UnitFormat retrieved from UnitsAPI.GetUnitFormat(Id).
    ///     I - Set the input unit.
    ///         Value: Measurement unit string like: "Inch" or "Millimeter".
    ///     S - Symbol Display Format.
    ///         Value: "NONE", "ABBREVIATION", "SYMBOL".
    ///     T - Trimming Hints.
    ///         Value: 'M' = Middle, 'S' = Start, 'E' = End, combinations allowed.
    ///     Z - Zero Tolerance.
    ///         Value: A double; its absolute value is used.
    /// </summary>
    class HintHelper
    {
        #region Properties
        /// <summary>
        /// Set only through the Precision setter: true after a negative precision, false after a
        /// non-negative one, null when precision is cleared.
        /// </summary>
        public bool? NoTrailingZeros
        {
            get { return _noTrailingZeros; }
            private set { _noTrailingZeros = value; }
        }
        /// <summary>
        /// Combined flags from a T hint; null when no T hint was parsed.
        /// </summary>
        public TrimHint? Trimming
        {
            get { return _trimming; }
            private set { _trimming = value; }
        }
        public int? Precision
        {
            get
            {
                return _precision;
            }

            // The sign of the value carries the trailing-zero choice and the magnitude becomes the
            // precision. Example: "P=-3" stores 3 with NoTrailingZeros true, while "P=3" stores 3
            // with false.
            set
            {
                if (value.HasValue)
                {
                    _precision = Math.Abs(value.Value);
                    this.NoTrailingZeros = value.Value < 0;
                }
                else
                {
                    _precision = null;
                    this.NoTrailingZeros = null;
                }
            }
        }
        public DisplayFormat? SymbolDisplayFormat
        {
            get { return _symbolDisplayFormat; }
            set { _symbolDisplayFormat = value; }
        }
        public UnitFormat UnitFormat
        {
            get { return _unitFormat; }

            // Assigning a format whose id is TickFDecimalInches or FID writes precision 2 straight
            // into the field, overwriting an earlier P hint and leaving NoTrailingZeros untouched.
            // Hint order therefore matters: if the lookup finds FID, "P=4;F=FID" ends with
            // precision 2 while "F=FID;P=4" ends with 4.
            set
            {
                _unitFormat = value;
                if (_unitFormat != null)
                {
                    string unitFormatId = _unitFormat.Id;
                    if (unitFormatId == "TickFDecimalInches" || unitFormatId == "FID")
                    {
                        _precision = 2;
                    }
                }
            }
        }

        public double? ZeroTolerance 
        {
            get { return _zeroTolerance; }

            // Only the magnitude is kept, so "Z=-0.01" stores 0.01.
            private set
            {
                if (value.HasValue)
                {
                    _zeroTolerance = Math.Abs(value.Value);
                }
                else
                {
                    _zeroTolerance = null;
                }
            }
        }

        /// <summary>
        /// True for any non-empty string, even one that later fails to resolve to a unit.
        /// </summary>
        public bool HasOutputMeasurementUnit { get { return string.IsNullOrEmpty(_outputMeasurementUnit) == false; } }
        public bool HasInputMeasurementUnit { get { return string.IsNullOrEmpty(_inputMeasurementUnit) == false; } }
        #endregion

        #region Ctor
        /// <summary>
        /// A hint may hold two alternatives separated by '/': the first for imperial output, the
        /// second otherwise. Example: "P=2/P=3" uses "P=2" for imperial and "P=3" for metric. A
        /// hint without '/' serves both, and text after a second '/' is ignored. A null or blank
        /// hint, or a blank chosen half such as metric output for "P=2/", leaves every setting
        /// null.
        /// </summary>
        internal HintHelper(string hintText, bool imperialOutput)
        {
            if (!string.IsNullOrWhiteSpace(hintText))
            {
                string[] hintStrings = hintText.Split(new char[] { '/' });
                if (hintStrings.Length == 1 || imperialOutput)
                {
                    hintText = hintStrings[0];
                }
                else
                {
                    hintText = hintStrings[1];
                }

                if (!string.IsNullOrWhiteSpace(hintText))
                {
                    ParseHintText(hintText, imperialOutput);
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Resolution order: metric alias mapping (for LengthMeasurementUnit only), then a
        /// case-insensitive enum-name parse, then a case-insensitive match against each unit
        /// symbol's ValidInputStrings. A symbol match rewrites the stored unit to the enum name so
        /// later calls parse directly.
        /// </summary>
        public TMeasurementUnit GetOutputMeasurementUnit<TMeasurementUnit>() 
            where TMeasurementUnit : struct, IComparable
        {
            TMeasurementUnit result;
            if (!Enum.TryParse<TMeasurementUnit>(this.CheckHintAliases(typeof(TMeasurementUnit), _outputMeasurementUnit), true, out result))
            {
                // try see if the output unit format is a valid input string...
                bool success = false;

                var unitSymbols = UnitsAPI.Instance.GetUnitSymbols<TMeasurementUnit>();
                foreach (UnitSymbol<TMeasurementUnit> symbol in unitSymbols)
                {
                    if (symbol.ValidInputStrings.Any(s => StringComparer.InvariantCultureIgnoreCase.Compare(s, _outputMeasurementUnit) == 0))
                    {
                        result = symbol.MeasurementUnit;
                        _outputMeasurementUnit = result.ToString();
                        success = true;
                        break;
                    }
                }

                if (!success)
                {
                    string exceptionMessage;
                    // The flag is set by an F hint that named no known UnitFormat, so the error
                    // points to the imperial format help rather than the generic invalid-unit
                    // message.
                    if (_formatDescribesOutputUnits)
                    {
                        exceptionMessage = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitsHintImperialHelp"), this._outputMeasurementUnit);
                    }
                    else
                    {
                        exceptionMessage = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitsHintInvalid"), this._outputMeasurementUnit, typeof(TMeasurementUnit).ToString());
                    }

                    throw new ArgumentException(exceptionMessage);
                }
            }

            return result;
        }

        /// <summary>
        /// Same resolution as the generic overload, with the enum type looked up from
        /// measurementType. A symbol match clears the caught parse exception so no error is raised.
        /// If UnitsAPI yields no type, nothing is parsed and null is returned without error.
        /// </summary>
        public Enum GetOutputMeasurementUnit(MeasurementType measurementType)
        {
            Type outputUnitType = UnitsAPI.GetMeasurementUnit(measurementType);
            Enum result = null;
            Exception caught = null;
            if (outputUnitType != null)
            {
                try
                {
                    result = (Enum)Enum.Parse(outputUnitType, this.CheckHintAliases(outputUnitType, _outputMeasurementUnit), true);
                }
                catch (Exception e)
                {
                    caught = e;
                    // try see if the output unit format is a valid input string...
                    var unitSymbols = UnitsAPI.Instance.GetUnitSymbols(measurementType);
                    foreach (IUnitSymbol symbol in unitSymbols)
                    {
                        if (symbol.ValidInputStrings.Any(s => StringComparer.InvariantCultureIgnoreCase.Compare(s, _outputMeasurementUnit) == 0))
                        {
                            result = symbol.MeasurementUnit;
                            _outputMeasurementUnit = result.ToString();
                            caught = null;
                            break;
                        }
                    }
                }
            }

            if (caught != null)
            {
                string exceptionMessage;
                if (_formatDescribesOutputUnits)
                {
                    exceptionMessage = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitsHintImperialHelp"), this._outputMeasurementUnit);
                }
                else
                {
                    exceptionMessage = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitsHintInvalid"), this._outputMeasurementUnit, outputUnitType != null ? outputUnitType.ToString() : "null");
                }
                // The original parse exception travels along as the inner exception.
                throw new ArgumentException(exceptionMessage, caught);
            }

            return result;
        }

        public void SetOutputMeasurementUnit<TMeasurementUnit>(TMeasurementUnit value)
        {
            // Stores the enum name as text, which the getters parse back case-insensitively.
            _outputMeasurementUnit = value.ToString();
        }

        /// <summary>
        /// Unlike the output unit, the input unit gets no alias mapping or symbol fallback: only a
        /// case-insensitive enum-name parse is tried.
        /// </summary>
        public TMeasurementUnit GetInputMeasurementUnit<TMeasurementUnit>()
            where TMeasurementUnit : struct, IComparable
        {
            TMeasurementUnit result;
            if (!Enum.TryParse<TMeasurementUnit>(_inputMeasurementUnit, true, out result))
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_InputUnitsHintInvalid"), this._inputMeasurementUnit, typeof(TMeasurementUnit).ToString()));
            }

            return result;
        }

        public Enum GetInputMeasurementUnit(MeasurementType measurementType)
        {
            Type inputUnitType = UnitsAPI.GetMeasurementUnit(measurementType);
            // Any parse failure, including one caused by a null unit type, is rethrown as
            // ArgumentException with the original as its inner exception.
            try
            {
                return (Enum)Enum.Parse(inputUnitType, _inputMeasurementUnit, true);
            }
            catch (Exception e)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_InputUnitsHintInvalid"), this._inputMeasurementUnit, inputUnitType != null ? inputUnitType.ToString() : "null"), e);
            }
        }

        public void SetInputMeasurementUnit<TMeasurementUnit>(TMeasurementUnit value)
        {
            _inputMeasurementUnit = value.ToString();
        }

        public HintHelper Clone()
        {
            // The copy is shallow, but every field is a value, a string or the UnitFormat
            // reference. Setters on the copy therefore leave the original unchanged, while both
            // share the same UnitFormat object.
            return (HintHelper)this.MemberwiseClone();
        }
        #endregion

        #region Private Methods
        #region Hint Parsing
        private void ParseHintText(string hintText, bool imperialOutput)
        {
            List<string> tokens = GetTokens(hintText);
            ProcessTokens(hintText, tokens, imperialOutput);
        }

        private static List<string> GetTokens(string inputHintText)
        {
            string hintText;
            // The trailing ';' guarantees that the last value is terminated, and it also means the
            // final character is never a quote, so the i + 1 lookahead for doubled quotes stays in
            // range.
            if (inputHintText.EndsWith(";", StringComparison.Ordinal))
            {
                hintText = inputHintText;
            }
            else
            {
                hintText = inputHintText + ';';
            }

            List<string> tokens = new List<string>();
            StringBuilder token = new StringBuilder();
            bool inQuote = false;

            for (int i = 0; i < hintText.Length; i++)
            {
                // Inside quotes every character is kept, including whitespace, '=' and ';', and a
                // doubled quote yields one literal quote. Example: "P = 3; F='a''b'" becomes the
                // tokens P, 3, F, a'b.
                if (inQuote)
                {
                    if (hintText[i] == '\'')
                    {
                        if (hintText[i + 1] == '\'')
                        {
                            token.Append(hintText[i]);
                            i++;
                        }
                        else
                        {
                            inQuote = false;
                        }
                    }
                    else
                    {
                        token.Append(hintText[i]);
                    }
                }
                else if (!Char.IsWhiteSpace(hintText[i]))
                {
                    if (hintText[i] == '=' || hintText[i] == ';')
                    {
                        // An empty token before a separator is rejected, so "=3", "P==3" and ";;"
                        // all throw.
                        if (token.Length > 0)
                        {
                            tokens.Add(token.ToString());
                            token.Length = 0;
                        }
                        else
                        {
                            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitHintTextTokenInvalid"), inputHintText)); 
                        }
                    }
                    else if (hintText[i] == '\'')
                    {
                        inQuote = true;
                    }
                    else
                    {
                        token.Append(hintText[i]);
                    }
                }
            }

            if (inQuote)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitUnterminatedQuotes"), inputHintText));
            }

            // Keys and values must pair up. Example: "P=3;F" gives three tokens and throws.
            if (tokens.Count % 2 != 0)
            {
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_HintOddTokenCount"), inputHintText));
            }

            return tokens;
        }

        /// <summary>
        /// Keys are single letters matched in either case, and any other key throws. The local
        /// outputFormatted becomes true once an O hint sets a complete output format, meaning a
        /// known UnitFormat id or one of the four named imperial forms. After that, later F and S
        /// hints are skipped. An O naming a plain unit leaves it false.
        /// </summary>
        private void ProcessTokens(string inputHintText, List<string> tokens, bool imperialOutput)
        {
            string token;
            string value;
            bool outputFormatted = false;

            for (int i = 0; i < tokens.Count; i+=2)
            {
                token = tokens[i];
                if (i == tokens.Count)
                {
                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitHintNoText"), inputHintText, token));
                }
                value = tokens[i + 1];

                switch (token)
                {
                    case "P":
                    case "p":
                        int precision;
                        // On failure the ArgumentException reports the rejected value, not the
                        // key.
                        if (!Int32.TryParse(value, out precision))
                        {
                            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitPrecisionHintInvalid"), value));
                        }
                        this.Precision = precision;
                        break;
                    case "F":
                    case "f":
                        // F hints take effect only for imperial output and are silently ignored
                        // otherwise.
                        if (imperialOutput)
                        {
                            if (!outputFormatted) // if O was already processed, then we ignore the F hint.
                            {
                                UnitFormat unitFormat = UnitsAPI.Instance.GetUnitFormat(value);
                                if (unitFormat != null)
                                {
                                    this.UnitFormat = unitFormat;
                                }
                                else
                                {
                                    // An F value that is not a UnitFormat id is treated as a named
                                    // imperial form or a unit name. Example: "F=decimalfeet"
                                    // yields Foot, StandardValue and a value-only display. The
                                    // return value is not kept, so F never blocks later S hints.
                                    this.ConfigureOutputUnitFormat(value);
                                    _formatDescribesOutputUnits = true;
                                }
                            }
                        }
                        break;
                    case "O":
                    case "o":
                        // typically output unit hint is used with metric setting, however we support an output unit format for compatibility with metric only users
                        UnitFormat unitFormatOutput = UnitsAPI.Instance.GetUnitFormat(value);
                        if (unitFormatOutput != null)
                        {
                            this.UnitFormat = unitFormatOutput;
                            // A known format given through O clears any earlier output unit, so
                            // the format alone decides the output.
                            _outputMeasurementUnit = null;
                            outputFormatted = true;
                        }
                        else
                        {
                            outputFormatted = this.ConfigureOutputUnitFormat(value);
                        }
                        break;
                    case "I":
                    case "i":
                        // Stored unchecked; it is validated only when GetInputMeasurementUnit is
                        // called.
                        _inputMeasurementUnit = value;
                        break;
                    case "S":
                    case "s":
                        if (!outputFormatted)
                        {
                            // Matched case-insensitively: NONE shows the bare value, ABBREVIATION
                            // appends the abbreviation and SYMBOL appends the unit symbol.
                            string symbolDisplayFormat = value.ToUpperInvariant();
                            switch (symbolDisplayFormat)
                            {
                                case "NONE":
                                    this.SymbolDisplayFormat = DisplayFormat.Value;
                                    break;
                                case "ABBREVIATION":
                                    this.SymbolDisplayFormat = DisplayFormat.ValueWithMeasurementAbbreviation;
                                    break;
                                case "SYMBOL":
                                    this.SymbolDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol;
                                    break;
                                default:
                                    throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitSymbolDisplayFormatHintInvalid"), value));
                            }
                        }
                        break;
                    case "T":
                    case "t":
                        {
                            // Each letter adds a flag, case-insensitively, and repeats are
                            // harmless. Example: "me" gives Middle | End, while "mx" throws at the
                            // x.
                            TrimHint trimming = TrimHint.None;
                            bool isValidTrimValue = !String.IsNullOrEmpty(value);
                            if (isValidTrimValue)
                            {
                                string trimValue = value.ToUpperInvariant();
                                for (int v = 0; v < trimValue.Length; v++)
                                {
                                    switch (trimValue[v])
                                    {
                                        case 'M':
                                            trimming = trimming | TrimHint.Middle;
                                            break;
                                        case 'E':
                                            trimming = trimming | TrimHint.End;
                                            break;
                                        case 'S':
                                            trimming = trimming | TrimHint.Start;
                                            break;
                                        default:
                                            isValidTrimValue = false;
                                            break;
                                    }

                                    if (!isValidTrimValue)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (!isValidTrimValue)
                            {
                                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_TrimHintInvalid"), value));
                            }

                            this.Trimming = trimming; 
                        }
                        break;
                    case "Z":
                    case "z":
                        {
                            double tolerance;
                            // Parsed with the invariant culture and NumberStyles.Float, so the
                            // decimal separator is always '.' and exponents such as "1e-3" are
                            // accepted.
                            if (!Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out tolerance))
                            {
                                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitZeroToleranceHintInvalid"), value));
                            }
                            this.ZeroTolerance = tolerance;
                        }
                        break;
                    default:
                        // Multi-letter keys such as "PP" also land here.
                        throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_UnitHintKeyInvalid"), token));
                }
            }
        }

        /// <summary>
        /// Four names, matched case-insensitively, set Foot or Inch together with either
        /// StandardValue and no unit text, or StandardSymbolNoSpace with the unit symbol, and
        /// return true. Any other value is stored as the output unit text for later resolution,
        /// gets StandardValue only if no format was chosen yet, and returns false.
        /// </summary>
        private bool ConfigureOutputUnitFormat(string value)
        {
            bool outputFormatted = false;
            switch (value.ToUpperInvariant())
            {
                case "DECIMALFEET":
                    this.SetOutputMeasurementUnit(LengthMeasurementUnit.Foot);
                    this.UnitFormat = UnitsAPI.Instance.GetUnitFormat("StandardValue");
                    this.SymbolDisplayFormat = DisplayFormat.Value;
                    outputFormatted = true;
                    break;
                case "TICKDECIMALFEET":
                    this.SetOutputMeasurementUnit(LengthMeasurementUnit.Foot);
                    this.UnitFormat = UnitsAPI.Instance.GetUnitFormat("StandardSymbolNoSpace");
                    this.SymbolDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol;
                    outputFormatted = true;
                    break;
                case "DECIMALINCHES":
                    this.SetOutputMeasurementUnit(LengthMeasurementUnit.Inch);
                    this.UnitFormat = UnitsAPI.Instance.GetUnitFormat("StandardValue");
                    this.SymbolDisplayFormat = DisplayFormat.Value;
                    outputFormatted = true;
                    break;
                case "TICKDECIMALINCHES":
                    this.SetOutputMeasurementUnit(LengthMeasurementUnit.Inch);
                    this.UnitFormat = UnitsAPI.Instance.GetUnitFormat("StandardSymbolNoSpace");
                    this.SymbolDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol;
                    outputFormatted = true;
                    break;
                default:
                    _outputMeasurementUnit = value;
                    if (this.UnitFormat == null)
                    {
                        this.UnitFormat = UnitsAPI.Instance.GetUnitFormat("StandardValue");
                    }
                    break;
            }
            return outputFormatted;
        }

        /// <summary>
        /// Applies only to LengthMeasurementUnit. The mm, cm, dm and m abbreviations and the -metre
        /// spellings, in any case, map to the -meter enum names. Example: "cm" becomes
        /// "Centimeter". Every other text is returned in its original case, which the callers'
        /// case-insensitive parse still accepts.
        /// </summary>
        private string CheckHintAliases(Type unitType, string hintText)
        {
            string updatedHintText = hintText;

            if (unitType == typeof(LengthMeasurementUnit))
            {
                hintText = hintText.ToUpperInvariant();
                switch (hintText)
                {
                    case "MM":
                    case "MILLIMETRE":
                        updatedHintText = "Millimeter";
                        break;
                    case "CM":
                    case "CENTIMETRE":
                        updatedHintText = "Centimeter";
                        break;
                    case "DM":
                    case "DECIMETRE":
                        updatedHintText = "Decimeter";
                        break;
                    case "METRE":
                    case "M":
                        updatedHintText = "Meter";
                        break;
                }
            }

            return updatedHintText;
        }
        #endregion

        #endregion

        #region Fields
        private bool? _noTrailingZeros;
        private TrimHint? _trimming;
        private int? _precision;
        private DisplayFormat? _symbolDisplayFormat;
        private UnitFormat _unitFormat;
        private double? _zeroTolerance;
        /// <summary>
        /// May hold an enum name, an alias or a symbol input string until a getter resolves it.
        /// </summary>
        private string _outputMeasurementUnit;
        private string _inputMeasurementUnit;
        /// <summary>
        /// Set by any F value that is not a known UnitFormat id; it only chooses which error
        /// message an unresolved output unit produces.
        /// </summary>
        private bool _formatDescribesOutputUnits;
        #endregion
    }
}

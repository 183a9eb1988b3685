using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared
{
    #region Units
    /// <summary>
    /// This class represents a set of units.
    /// </summary>
    public partial class Units : Daldaren.Interfaces.IPersist, ISerializable
    {
        #region UnitConverter

        /// <summary>
        /// Defines the length conversion values.
        /// </summary>
        private partial class LengthConverter : UnitConverter
        {
            /// <summary>
            /// Converts the input argument from a string that may be in imperial or metric formatting to a string with imperial or 
            /// metric formatting and without the formatting marks.
            /// </summary>
            /// <param name="parentObj">The units object that supplies the display unit.</param>
            /// <param name="unitType">The type of unit being displayed in the passed input.</param>
            /// <param name="numberIn">The input number in a string with formatting characters, but no units label.</param>
            /// <param name="spaceCnt">The number of spaces in the input string.</param>
            /// <param name="hyphenCnt">The number of hyphens in the input string.</param>
            /// <param name="plusCnt">The number of plus signs in the input string, or a negative number.</param>
            /// <param name="label">The unit label to add to the input string.</param>
            /// <param name="negative">Indicates whether to return a negative number.</param>
            /// <param name="positiveIndicated">Indicates whether the number was indicted as positive.</param>
            /// <param name="allowFisHyphens">Indicates whether to allow FIS style hyphen formatting in the string.</param>
            /// <returns>The number with unit and formatting removed, or an empty string if the input is not valid.</returns>
            private string ProcessFormattedDistance(Units parentObj, Type unitType, string numberIn, int spaceCnt, int hyphenCnt, int plusCnt,
                                                    ref string label, bool negative, bool positiveIndicated, bool allowFisHyphens)
            {
                // Parses one length entry into decimal feet; any exception while parsing makes the
                // result an empty string.
                int ftInchPosition, ftPosition, decPosition, decSpacePosition;
                try
                {
                    char[] charAr;
                    // Position of the inch mark, or -1 if there is none.
                    ftInchPosition = numberIn.IndexOf("\"");
                    ftPosition = numberIn.IndexOf("'");
                    decPosition = numberIn.IndexOf("/");
                    decSpacePosition = numberIn.IndexOf(".");
                    numberIn.IndexOf(" ");
                    // test to see if in proper form
                    if ((((ftPosition > ftInchPosition) && (ftInchPosition != -1)) ||
                        ((ftPosition > decPosition) && (decPosition != -1)) ||
                        ((decPosition > ftInchPosition) && (ftInchPosition != -1)) ||
                        (decPosition == 0) || (ftPosition == 0) || (ftInchPosition == 0)))
                    {
                        return String.Empty;
                    }
                    charAr = null;
                    // kind of messy string parsing here to get to usable data from strings like
                    // ex: 3'-10 1/2" or 10'-1/16" etc
                    if (decPosition != -1)
                    {
                        // A hyphen is accepted only as the sign of a negative entry, and a plus
                        // only when the entry was marked positive.
                        if (!negative && hyphenCnt > 0)
                        {
                            return String.Empty;
                        }
                        if (!positiveIndicated && plusCnt > 0)
                        {
                            return String.Empty;
                        }
                        string ft = string.Empty;
                        string decNumerator = string.Empty;
                        string decDenominator = string.Empty;
                        string inches = string.Empty;
                        float ftNum = 0;
                        float inchesNum = 0;
                        float denominatorNum = 0;
                        float numeratorNum = 0;
                        bool foundLowDec = false;
                        bool foundLowDec2 = false;
                        bool foundFt = false;
                        // The trailing inch mark is dropped so the scan does not add it to a
                        // number.
                        if (numberIn.EndsWith("\""))
                            numberIn = numberIn.TrimEnd('"');
                        charAr = numberIn.ToCharArray();
                        // The first space or foot mark ends the feet part and the first slash
                        // starts the fraction. Text already gathered moves between the buffers as
                        // each separator is found.
                        for (int i = 0; i < charAr.Length; i++)
                        {
                            if (!foundFt)
                            {
                                if (charAr[i] == ' ' || charAr[i] == '\'')
                                {
                                    foundFt = true;
                                    i++;
                                    // eat the little hyphen ' - ' if found after the '
                                    for (; charAr[i] == ' '; i++)
                                        ;
                                }
                            }
                            if (!foundLowDec2)
                            {
                                if (charAr[i] == ' ')
                                {
                                    foundLowDec2 = true;
                                    if (!foundFt)
                                    {
                                        decDenominator = inches;
                                        inches = string.Empty;
                                    }
                                    i++;
                                }
                            }
                            // account for the '/'
                            if (charAr[i] == '/')
                            {
                                foundLowDec = true;
                                if (!foundLowDec2)
                                {
                                    if (foundFt)
                                    {
                                        if (ftPosition != -1)
                                        {
                                            // Feet mark with no whole inches, for example
                                            // 10'-1/16". The gathered digits become whole inches
                                            // and the feet value becomes "0".
                                            ft = decDenominator;
                                            decDenominator = "0";
                                            foundLowDec2 = true;
                                        }
                                        else
                                        {
                                            ft = decDenominator;
                                            decDenominator = inches;
                                            inches = string.Empty;
                                            foundLowDec2 = true;
                                        }
                                    }
                                    else
                                    {
                                        // No feet mark before the slash, for example 1/2. The
                                        // digits before the slash go into ft.
                                        ft = inches;
                                        inches = String.Empty;
                                        decDenominator = String.Empty;
                                        foundFt = true;
                                        foundLowDec2 = true;
                                    }
                                }
                                i++;
                            }
                            if (!foundFt && !foundLowDec2 && !foundLowDec)
                            {
                                inches = inches + charAr[i].ToString();
                            }
                            else if (foundFt && !foundLowDec2 && !foundLowDec)
                            {
                                decDenominator = decDenominator + charAr[i].ToString();
                            }
                            else if (foundFt && foundLowDec2 && !foundLowDec)
                            {
                                ft = ft + charAr[i].ToString();
                            }
                            else
                            {
                                decNumerator = decNumerator + charAr[i].ToString();
                            }
                        }
                        // Each buffer is parsed only if it is not empty, so a missing part counts
                        // as zero. Text that is not a number throws and yields an empty string.
                        if (inches != String.Empty) { inchesNum = Single.Parse(inches); }
                        if (decDenominator != String.Empty) { denominatorNum = Single.Parse(decDenominator); }
                        if (ft != String.Empty) { ftNum = Single.Parse(ft); }
                        if (decNumerator != String.Empty) { numeratorNum = Single.Parse(decNumerator); }
                        // The values go into the five-argument overload positionally, so the
                        // buffer names do not match the parameter names there. For 3'-10 1/2",
                        // feet 3, inches 10, numerator 1 and denominator 2 give 3 + 10/12 + 0.5/12
                        // = 3.875.
                        string sreturn = string.Format("{0:F6}", ConvertToDecimalFeet(inchesNum, denominatorNum, ftNum, numeratorNum, negative));
                        // The result is always in feet, so the feet label is set.
                        label = "'";
                        return sreturn;
                    }
                    else if ((decSpacePosition != -1) && (ftInchPosition == -1) && (ftPosition == -1) && (spaceCnt > 0))
                    {
                        // The entry must end with an inch mark or contain a space. Otherwise it is
                        // an ordinary decimal and is handled by the metric/plain branch.
                        if (!(numberIn.EndsWith("\"") || spaceCnt > 0))
                        {
                            return String.Empty;
                        }
                        numberIn = numberIn.TrimEnd('"');
                        label = string.Empty;
                        charAr = numberIn.ToCharArray();
                        bool foundFt = false;
                        bool foundInc = false;
                        string ft = string.Empty;
                        string inches = string.Empty;
                        string sxth = string.Empty;
                        float ftNum = 0;
                        float inchesNum = 0;
                        float sxthNum = 0;
                        for (int i = 0; i < charAr.Length; i++)
                        {
                            if (charAr[i] == ' ' || charAr[i] == '\'')
                            {
                                foundFt = true;
                                i++;
                            }
                            // A dot before any foot separator means the digits gathered so far
                            // were inches, not feet.
                            if (charAr[i] == '.')
                            {
                                foundInc = true;
                                if (!foundFt)
                                {
                                    inches = ft;
                                    ft = string.Empty;
                                }
                            }
                            if (!foundFt && !foundInc)
                            {
                                ft = ft + charAr[i].ToString();
                            }
                            else if (foundFt && !foundInc)
                            {
                                // eat the little hyphen ' - ' if found after the '
                                for (; charAr[i] == ' '; i++)
                                    ;
                                inches = inches + charAr[i].ToString();
                            }
                            else
                            {
                                sxth = sxth + charAr[i].ToString();
                            }
                        }
                        if (ft != String.Empty)
                        {
                            ftNum = Single.Parse(ft);
                        }
                        if (inches != String.Empty)
                        {
                            inchesNum = Single.Parse(inches);
                        }
                        if (sxth != String.Empty)
                        {
                            sxthNum = Single.Parse(sxth);
                        }
                        // The digits after the dot are passed as sxth and divided by 12, the same
                        // as inches. For example, 5 6.8 gives 5 + 6/12 + 8/12.
                        string sreturn = string.Format("{0:F6}", ConvertToDecimalFeet(ftNum, inchesNum, sxthNum, negative));
                        label = "'";
                        return sreturn;
                    }
                    else if ((ftInchPosition != -1) || (ftPosition != -1))
                    {
                        // messy double comma evaluation for hyphenation
                        if (!negative && hyphenCnt > 0)
                        {
                            return String.Empty;
                        }
                        if (!positiveIndicated && plusCnt > 0)
                        {
                            return String.Empty;
                        }
                        float ft = 0;
                        float inch = 0;
                        string ftl = string.Empty;
                        string inchl = string.Empty;
                        if (numberIn.EndsWith("\""))
                        {
                            numberIn = numberIn.TrimEnd('"');
                        }
                        // Split into feet and inches when there is a foot mark or a space. A lone
                        // inch value such as 7" is converted on its own below.
                        if ((ftPosition != -1) || (spaceCnt != 0))
                        {
                            charAr = numberIn.ToCharArray();
                            bool foundInc = false;
                            for (int i = 0; i < numberIn.Length; i++)
                            {
                                if (charAr[i] == '\'' || charAr[i] == ' ')
                                {
                                    foundInc = true;
                                    i++; // bump out of the ' portion
                                    // eat the little hyphen ' - ' if found after the '
                                    for (; i < (numberIn.Length - 1) && (charAr[i] == ' ' || charAr[i] == '"'); i++)
                                        ;
                                }
                                if (!foundInc)
                                {
                                    ftl = ftl + charAr[i].ToString();
                                }
                                else
                                {
                                    inchl = inchl + charAr[i].ToString();
                                }
                            }
                            label = "'";
                            if (ftl.Length > 0)
                            {
                                ft = Single.Parse(ftl);
                            }
                            if (inchl.Length > 0)
                            {
                                inch = Single.Parse(inchl);
                            }
                        }
                        else
                        {
                            // With no foot mark and no space, the whole entry is inches, for
                            // example 7" gives 7/12 feet. The value returned is in feet, so the
                            // feet label is set.
                            label = "'";
                            inch = Single.Parse(numberIn);
                        }
                        return string.Format("{0:F6}", ConvertToDecimalFeet(ft, inch, 0, negative));
                    }
                    else // not feet and inches or decimal inches
                    {
                        // this is a regular string parse using the same logic above to remove 
                        // unneeded special char formatting marks left over from the format 
                        // functions above.
                        string rv = string.Empty;
                        // Plain numbers keep the user's display unit. Any unit not listed falls
                        // back to the FIS label.
                        int display = (int)parentObj.GetDisplayUnitIndex(unitType);
                        if (display == (int)LengthType.Cm)
                        {
                            label = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UnitLabels_Distance_CM);
                        }
                        else if (display == (int)LengthType.Mm)
                        {
                            label = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UnitLabels_Distance_MM);
                        }
                        else if (display == (int)LengthType.M)
                        {
                            label = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UnitLabels_Distance_M);
                        }
                        else if (display == (int)LengthType.Mi)
                        {
                            label = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UnitLabels_Distance_Mile);
                        }
                        else if (display == (int)LengthType.Km)
                        {
                            label = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UnitLabels_Distance_KM);
                        }
                        else
                        {
                            label = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UnitLabels_Distance_FIS);
                        }
                        // Only FIS entries get hyphen padding. It turns a one-digit field after a
                        // hyphen into two digits, for example 48-11 to 48-011 or 4-1 to 4-01.
                        if (label == LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UnitLabels_Distance_FIS))
                        {
                            int hyphen = numberIn.IndexOf('-', 0);
                            int hyphen2 = numberIn.IndexOf('-', hyphen + 1);
                            // if we edit 48-11 to 48-0 11/16, then shift hyphen 
                            if (((hyphen) > 0) && (hyphen2 > -1) && ((hyphen2 - hyphen) == 2))
                            {
                                // Padding the first field adds one character, so hyphen2 is moved
                                // forward by one to keep pointing at the same hyphen.
                                numberIn = numberIn.Substring(0, hyphen) + "-0" + numberIn.Substring(hyphen + 1);
                                if (hyphen2 > -1)
                                    hyphen2++;
                            }
                            if (((hyphen) > 0) && (hyphen2 > -1) && ((numberIn.Length - hyphen2) == 2))
                            {
                                numberIn = numberIn.Substring(0, hyphen2) + "-0" + numberIn.Substring(hyphen2 + 1);
                            }
                            else if (((hyphen) > 0) && (hyphen2 == -1) && ((numberIn.Length - hyphen) == 2))
                            {
                                numberIn = numberIn.Substring(0, hyphen) + "-0" + numberIn.Substring(hyphen + 1);
                            }
                        }
                        int i = 0;
                        // Spaces are always removed. In FIS mode a hyphen is removed only when
                        // allowFisHyphens is set, and the first character is kept when the entry
                        // is negative.
                        foreach (char c in numberIn)
                        {
                            if (label == LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.UnitLabels_Distance_FIS))
                            {
                                if (c != ' ')
                                {
                                    if (((i == 0) & negative))
                                    {
                                        rv = rv + c.ToString();
                                    }
                                    else if (!((allowFisHyphens == true) && (c == '-')))
                                    {
                                        rv = rv + c.ToString();
                                    }
                                }
                            }
                            else
                            {
                                // check for FIS and non-metric minus signs, this is rejected
                                if (!negative && hyphenCnt > 0)
                                {
                                    return String.Empty;
                                }
                                if (c != ' ')
                                    rv = rv + c.ToString();
                            }
                            i++;
                        }
                        return rv;
                    }
                }
                catch (Exception)
                {
                    return String.Empty;
                }
            }

            /// <summary>
            /// Factors are given per metre, and each conversion is a division by the source factor
            /// followed by a multiplication by the target factor. The -1 entries mark units that
            /// these factors cannot convert. The factors round to float precision, so feet values
            /// can drift by small amounts.
            /// </summary>
            private static float[] LengthConversions =
            {
                39.37008f /* inch to metre*/,
                3.28084f /* foot to metre */, // lots of rounding off of tenths when converting feet here, be careful of mods
                -1f, // this conversion cannot be directly performed, but is calculated in a special formula on inch and feet
                629.92126f /* sixteenths of an inch to metre */,
                0.000621f /* miles */,
                1000f /*millimetres*/,
                100f /*centimetres*/,
                1f /*metre*/,
                0.001f /*kilometres*/,
                -1f, // same as above
                12f // 12 inches to the foot
            };

            /// <summary>
            /// Fraction labels indexed by sixteenths. Only whole eighths have text, for example
            /// index 8 gives "1/2\"" and odd indexes give an empty string.
            /// </summary>
            private static string[] sxLookup =
                new string[]
                        {
                            String.Empty, String.Empty, "1/8\"", String.Empty, "1/4\"", String.Empty, "3/8\"",
                            String.Empty, "1/2\"", String.Empty, "5/8\"", String.Empty, "3/4\"", String.Empty,
                            "7/8\"", String.Empty
                        };

            /// <summary>
            /// Converts a float value to a string representation for length values and determines if the value is 
            /// negative.
            /// </summary>
            /// <param name="feet">Digits to
            /// the left of the decimal point.</param>
            /// <param name="inches">Digits to the right of the decimal point.</param>
            /// <param name="sxth">The number of sixteenths in the input.</param>
            /// <param name="negative">True if the input value is negative.</param>
            /// <returns>The float value as a string.</returns>
            private string ConvertToDecimalFeet(float feet, float inches, float sxth, bool negative)
            {
                // For a negative entry, only the first nonzero part is negated, and then the whole
                // sum is negated. For example, 10' with 6 inches gives -(-10 + 0.5) = 9.5, so the
                // returned value is positive even though the entry was negative.
                float val = 0;
                // incorrect calc ex: 10' -1/16", formula would have returned -10.67' not -10.50'
                float inch = inches / 12;
                // sxth is divided by 12, the same as inches.
                float sixteenth = sxth / 12;
                if (negative)
                {
                    if (feet != 0)
                    {
                        feet = feet * -1;
                    }
                    else
                    {
                        if (inches != 0)
                        {
                            inch = inch * -1;
                        }
                        else
                        {
                            sixteenth = sixteenth * -1;
                        }
                    }
                }
                val = feet + inch + sixteenth;
                if (negative)
                {
                    val = val * -1;
                }
                // The result is formatted with the current culture, and the caller then parses it
                // again through string.Format.
                return val.ToString();
            }

            /// <summary>
            /// Converts a float value to a string representation for length values including fractional input and determines if the value is negative.
            /// </summary>
            /// <param name="feet">Digits to the left of the decimal point.</param>
            /// <param name="inches">Digits to the right of the decimal point.</param>
            /// <param name="numerator">The numerator value of the fractional input.</param>
            /// <param name="denominator">The denominator value of the fractional input. </param>
            /// <param name="negative">True if the input value is negative.</param>
            /// <returns>The float value as a string.</returns>
            private string ConvertToDecimalFeet(float feet, float inches, float numerator, float denominator, bool negative)
            {
                // Uses the same sign rule as the four-argument overload. Only the first nonzero
                // part is negated before the final negation.
                float val = 0;
                // incorrect calc ex: 10' -1/16", formula would have returned -10.67' not -10.50'
                float inch = inches / 12;
                // A zero denominator gives infinity or NaN here and does not throw. The caller
                // passes denominatorNum into this numerator slot.
                float partial = ((numerator / denominator) / 12);
                if (negative)
                {
                    if (feet != 0)
                    {
                        feet = feet * -1;
                    }
                    else
                    {
                        if (inches != 0)
                        {
                            inch = inch * -1;
                        }
                        else
                        {
                            partial = partial * -1;
                        }
                    }
                }
                val = feet + inch + partial;
                if (negative)
                {
                    val = val * -1;
                }
                return val.ToString();
            }

            /// <summary>
            /// Default constructor for the LengthConverter class.
            /// </summary>
            public LengthConverter()
            {
            }
        }

        /// <summary>
        /// Defines the flexural rigidity conversion values.
        /// </summary>
        private class FlexuralRigidityConverter : UnitConverter
        {
            public override Category GetSupportedCategory()
            {
                return Category.FlexuralRigidity;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                // Converts through the base unit by dividing by the source factor and multiplying
                // by the target factor. For example, 1 N mm² gives 0.000348455 lb in².
                return val / flexuralRigidityConverter[indexFrom] * flexuralRigidityConverter[indexTo];
            }
            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the FlexuralRigidityType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_N_m2,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_lb_in2,
                    };
                }
            }

            protected override string FormatMagnitudeForOutput(float val, BaseUnits unitInfo, ref FormatOptions displayOptions)
            {
                // Always shown in scientific notation with up to three decimals.
                return val.ToString("0.###E+0");
            }

            public override string FormatOutputString(float val, BaseUnits unitInfo, Units.Type type, FormatOptions displayOptions)
            {
                // Adds superscript to the exponent marks in the finished string.
                return ApplySupersctipt(base.FormatOutputString(val, unitInfo, type, displayOptions));
            }

            private static float[] flexuralRigidityConverter =
            {
                1 /* N mm2*/,
                0.000348455f /* lb in2*/,
            };
        }
        /// <summary>
        /// Defines the frequency conversion values.
        /// </summary>
        private class FrequencyConverter : UnitConverter
        {
            public override Category GetSupportedCategory()
            {
                return Category.Frequency;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / frequencyConverter[indexFrom] * frequencyConverter[indexTo];
            }
            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the FrequencyType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Frequency_Hz
                    };
                }
            }
            private static float[] frequencyConverter =
            {
                1 /* Hz */
            };
        }

        /// <summary>
        /// Defines the time conversion values.
        /// </summary>
        private class TimeConverter : UnitConverter
        {
            public override Category GetSupportedCategory()
            {
                return Category.Time;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / timeConverter[indexFrom] * timeConverter[indexTo];
            }
            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the TimeType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Time_s
                    };
                }
            }

            private static float[] timeConverter =
            {
                1f, /* s */
            };
        }

        /// <summary>
        /// Defines the angle conversion values.
        /// </summary>
        private class AngleConverter : UnitConverter
        {
            public override Category GetSupportedCategory()
            {
                return Category.Angle;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                float rv;
                // Rise inputs are not ratio units. They are changed to radians first, or to
                // degrees for a vertical slope, and indexFrom is updated to match.
                if (indexFrom == (int)AngleType.Rise10 || indexFrom == (int)AngleType.Rise12)
                {
                    val = ConvertByXXToRadians(val, ref indexFrom);
                }

                if (indexTo == (int)AngleType.Rise10 || indexTo == (int)AngleType.Rise12)
                {
                    // Changes to radians with the factor table, then to rise with the tangent.
                    rv = val / AngleConversions[indexFrom] * AngleConversions[(int)AngleType.Radians];
                    rv = ConvertRadiansToByXX(rv, indexTo);
                }
                else
                {
                    rv = val / AngleConversions[indexFrom] * AngleConversions[indexTo];
                }
                return rv;
            }

            protected override string FormatMagnitudeForOutput(float val, BaseUnits unitInfo, ref FormatOptions displayOptions)
            {
                if (unitInfo.UnitIndex == (int)AngleType.Rise10 || unitInfo.UnitIndex == (int)AngleType.Rise12)
                {
                    // if rise is unbounded, don't display a secondary units section.
                    if (Math.Abs(val) == 90)
                    {
                        displayOptions &= ~Units.FormatOptions.ShowSecondaryUnits;
                    }

                    if (unitInfo.Precision> 0)
                    {
                        // Shows up to Precision decimals with no trailing zeros.
                        return String.Format("{0:0." + new string('#', unitInfo.Precision) + "}", val);
                    }
                }
                return base.FormatMagnitudeForOutput(val, unitInfo, ref displayOptions);
            }

            /// <summary>
            /// Converts a by x/y angle to it's radians equivalent.
            /// </summary>
            /// <remarks>
            /// <para>Unlike other angle conversions which are based off a unit ratio, by 10/x and by 12/x conversions
            /// must calculated using an inverse tangent along with a special case to test against the unbounded case.</para>
            /// <para>This calculation assumes that the initial angle is input as a positive angle.</para>
            /// </remarks>
            /// <param name="rise">The initial angle.</param>
            /// <param name="convertFrom">Out. The x/y by angle type is converted to Radians type.</param>
            /// <returns>The converted angle.</returns>
            private float ConvertByXXToRadians(float rise, ref int convertFrom)
            {
                float bounded = rise;
                // The angle is reduced to the range 0–180 only to test for vertical. The
                // arctangent below uses the original rise.
                while (bounded < 0)
                {
                    bounded = bounded + 180;
                }
                while  (bounded > 180)
                {
                     bounded = bounded - 180;
                 }

                float rv;
                // test for unbounded
                if (Math.Abs(bounded - 90) > 0.001f)
                {                
                    int convertBy = convertFrom == (int)AngleType.Rise10 ? 10 : 12;
                    rv = (float)Math.Atan(rise / convertBy);
                    convertFrom = (int)AngleType.Radians;
                }
                else
                {
                    // The value is returned in degrees, and convertFrom is switched to match.
                    rv = bounded;
                    convertFrom = (int)AngleType.Degrees;
                }
                return rv;
            }

            /// <summary>
            /// Converts a radians angle to an x/y by angle.
            /// </summary>
            /// <remarks>
            /// Unlike other angle conversions which are based off a unit ratio, by 10/x and by 12/x conversions
            /// must calculated using an tangent along with a special case to test against the unbounded case.
            /// This calculation assumes that the initial angle is input as a positive angle.</remarks>
            /// <param name="rise">The original angle.</param>
            /// <param name="convertTo">The x/y by type.</param>
            /// <returns>The converted angle.</returns>
            private float ConvertRadiansToByXX(float rise, int convertTo)
            {
                double bounded = rise;
                // The angle is reduced to the range 0–π only to test for vertical, and the tangent
                // below uses the original angle.
                while (bounded < 0)
                {
                    bounded = bounded + Math.PI;
                }
                while (bounded > Math.PI)
                {
                    bounded = bounded - Math.PI;
                }

                float rv;
                // test for unbounded
                if (Math.Abs(bounded - (Math.PI / 2)) > 0.001f)
                {
                    // Rise is the run times the tangent. For example, 0.7854 rad on a 12 run gives
                    // about 12.
                    rv = (float)((convertTo == (int)AngleType.Rise10 ? 10 : 12) * Math.Tan(rise));
                }
                else
                {
                    // Rise at 90 degrees is infinite, so 90 is returned as a marker for a vertical
                    // slope.
                    rv = 90;
                }
                return rv;
            }

            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the AngleType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Angle_Degrees,
                        LocalizedStrings.Strings.ID.UnitLabels_Angle_Radians,
                        LocalizedStrings.Strings.ID.UnitLabels_Angle_Grad,
                        LocalizedStrings.Strings.ID.UnitLabels_Angle_Rise12,
                        LocalizedStrings.Strings.ID.UnitLabels_Angle_Rise10,
                    };
                }
            }

            /// <summary>
            /// Factors per radian, for example 1 rad ≈ 57.29578°. The rise entries are -1 because
            /// rise is converted with the tangent, not with these factors.
            /// </summary>
            private static float[] AngleConversions =
            {
                57.29578f /* degrees */,
                1f /*radians*/,
                63.66198f /* grads */,
                -1f,
                -1f,
            };
        }

        /// <summary>
        /// Defines the area conversion values.
        /// </summary>
        private class AreaConverter : UnitConverter
        {
            public override Category GetSupportedCategory()
            {
                return Category.Area;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                
                // For example, 1 m² gives 10.7639 ft², and 1 ft² gives 1550 / 10.7639 ≈ 144 in².
                return val / AreaConversions[indexFrom] * AreaConversions[indexTo];
            }
            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the AreaType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Area_MM2,
                        LocalizedStrings.Strings.ID.UnitLabels_Area_CM2,
                        LocalizedStrings.Strings.ID.UnitLabels_Area_M2,
                        LocalizedStrings.Strings.ID.UnitLabels_Area_In2,
                        LocalizedStrings.Strings.ID.UnitLabels_Area_Ft2,
                    };
                }
            }

            public override string FormatOutputString(float val, BaseUnits unitInfo, Units.Type type, FormatOptions displayOptions)
            {
                return 
                    ApplySupersctipt(
                    base.FormatOutputString(val, unitInfo, type, displayOptions));
            }

            /// <summary>
            /// Factors are per square metre, and their order must match the label list.
            /// </summary>
            private static float[] AreaConversions =
            {
                1000000f /* square millimetre to square metre*/,
                10000f /* square centimetre to square metre */,
                1f, /* square metre */
                1550f /* square inch to square metre */,
                10.7639f /* square foot to square metre */,
            };
        }

        /// <summary>
        /// Defines the volume conversion values.
        /// </summary>
        private class VolumeConverter : UnitConverter
        {
            public override Units.Category GetSupportedCategory()
            {
                return Category.Volume;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                // For example, 1 ft³ gives 61023.7 / 35.3146 ≈ 1728 in³.
                return val / VolumeConversions[indexFrom] * VolumeConversions[indexTo];
            }
            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the VolumeType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Volume_MM3,
                        LocalizedStrings.Strings.ID.UnitLabels_Volume_CM3,
                        LocalizedStrings.Strings.ID.UnitLabels_Volume_M3,
                        LocalizedStrings.Strings.ID.UnitLabels_Volume_In3,
                        LocalizedStrings.Strings.ID.UnitLabels_Volume_Ft3,
                    };
                }
            }

            public override string FormatOutputString(float val, BaseUnits unitInfo, Units.Type type, FormatOptions displayOptions)
            {
                return
                    ApplySupersctipt(
                    base.FormatOutputString(val, unitInfo, type, displayOptions));
            }

            /// <summary>
            /// Factors are per cubic metre, and their order must match the label list.
            /// </summary>
            private static float[] VolumeConversions =
            {
                1e9f /* mm3 to m3 */,
                1e6f /* cm3 to m3 */,
                1f, /* m3 */
                61023.7f /* in3 to m3 */,
                35.3146f /* ft3 to m3 */,
            };
        }

        /// <summary>
        /// Defines the mass conversion values.
        /// </summary>
        private class MassConverter : UnitConverter
        {
            public override Units.Category GetSupportedCategory()
            {
                return Category.Mass;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / MassConversions[indexFrom] * MassConversions[indexTo];
            }
            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the MassType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Mass_MG,
                        LocalizedStrings.Strings.ID.UnitLabels_Mass_Gram,
                        LocalizedStrings.Strings.ID.UnitLabels_Mass_KG,
                        LocalizedStrings.Strings.ID.UnitLabels_Mass_Tonne,
                        LocalizedStrings.Strings.ID.UnitLabels_Mass_Ounce,
                        LocalizedStrings.Strings.ID.UnitLabels_Mass_LB,
                        LocalizedStrings.Strings.ID.UnitLabels_Mass_ShortTon,
                    };
                }
            }
            /// <summary>
            /// Factors are per kilogram. For example, 1 lb gives 1000 / 2.2046 ≈ 453.6 g.
            /// </summary>
            private static float[] MassConversions =
            {
                1e6f /* mg to kg */,
                1000f /* g to kg */,
                1f, /* kg */
                0.001f /* tonnes (ie 1000kg) to kg */,
                35.274f /* oz to kg */,
                2.2046f /* lb to kg */,
                0.0011023f /* short ton (2000 lb) to kg */,
            };
        }

        /// <summary>
        /// Defines the density conversion values.
        /// </summary>
        private class DensityConverter : UnitConverter
        {
            public override Units.Category GetSupportedCategory()
            {
                return Category.Density;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / DensityConversions[indexFrom] * DensityConversions[indexTo];
            }
            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the DensityType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Density_N_MM3,
                        LocalizedStrings.Strings.ID.UnitLabels_Density_KN_M3,
                        LocalizedStrings.Strings.ID.UnitLabels_Density_KG_M3,
                        LocalizedStrings.Strings.ID.UnitLabels_Density_LB_IN3,
                        LocalizedStrings.Strings.ID.UnitLabels_Density_LB_FT3,
                    };
                }
            }

            public override string FormatOutputString(float val, BaseUnits unitInfo, Units.Type type, FormatOptions displayOptions)
            {
                return ApplySupersctipt(
                    base.FormatOutputString(val, unitInfo, type, displayOptions));
            }

            /// <summary>
            /// Factors are per kN/m³, and their order must match the label list.
            /// </summary>
            private static float[] DensityConversions =
            {
                1e-6f /* N/mm3 to kN/m3 */,
                1 /* kN/m3 to kN/m3 */,
                101.9716f /* kg/m3 to kN/m3 */,
                0.003684f /* lb/in3 to kN/m3 */,
                6.3659f /* lb/ft3 to kN/m3 */,
            };
        }

        /// <summary>
        /// Defines the force convert values.
        /// </summary>
        private class ForceConverter : UnitConverter
        {
            public override Units.Category GetSupportedCategory()
            {
                return Category.Force;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / ForceConversions[indexFrom] * ForceConversions[indexTo];
            }
            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the ForceType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Force_N,
                        LocalizedStrings.Strings.ID.UnitLabels_Force_KN,
                        LocalizedStrings.Strings.ID.UnitLabels_Force_KG,
                        LocalizedStrings.Strings.ID.UnitLabels_Force_LB,
                    };
                }
            }
            /// <summary>
            /// Factors are per newton. For example, 1 kN gives 0.22481 / 0.001 ≈ 224.8 lb.
            /// </summary>
            private static float[] ForceConversions =
            {
                1f /* N to N */,
                1f/1000f /* kN to N */,
                0.101972f /* kg to N */,
                0.22481f /* lb to N */,
            };
        }

        /// <summary>
        /// Defines the moment conversion values.
        /// </summary>
        private class MomentConverter : UnitConverter
        {
            public override Units.Category GetSupportedCategory()
            {
                return Category.Moment;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / MomentConversions[indexFrom] * MomentConversions[indexTo];
            }

            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the MomentType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Moment_NM,
                        LocalizedStrings.Strings.ID.UnitLabels_Moment_KNM,
                        LocalizedStrings.Strings.ID.UnitLabels_Moment_NMM,
                        LocalizedStrings.Strings.ID.UnitLabels_Moment_KGM,
                        LocalizedStrings.Strings.ID.UnitLabels_Moment_KGCM,
                        LocalizedStrings.Strings.ID.UnitLabels_Moment_LBIN,
                        LocalizedStrings.Strings.ID.UnitLabels_Moment_LBFT,
                    };
                }
            }

            /// <summary>
            /// Factors are per N·m. For example, 1 lb·ft gives 8.850744 / 0.737562 ≈ 12 lb·in.
            /// </summary>
            private static float[] MomentConversions =
            {
                1 /* N m to N m */,
                0.001f /* kN m to N m */,
                1000 /* N mm to N m */,
                0.101971f /* kg m to N m */,
                10.1971f /* kg cm to N m */,
                8.850744f /* lb in to N m */,
                0.737562f /* lb ft to N m */,
            };
        }

        /// <summary>
        /// Defines the pressure convert values.
        /// </summary>
        private class PressureConverter : UnitConverter
        {
            public override Units.Category GetSupportedCategory()
            {
                return Category.Pressure;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / PressureConversions[indexFrom] * PressureConversions[indexTo];
            }
            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the PressureType enum
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_Pa,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_N_m2,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_kPa,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_kN_m2,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_N_cm2,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_kg_cm2,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_kg_m2,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_lb_in2,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_lb_ft2,
                        LocalizedStrings.Strings.ID.UnitLabels_Pressure_kN_mm2,
                    };
                }
            }

            public override string FormatOutputString(float val, BaseUnits unitInfo, Type type, FormatOptions displayOptions)
            {
                return ApplySupersctipt(
                    base.FormatOutputString(val, unitInfo, type, displayOptions));
            }

            /// <summary>
            /// Factors are per pascal. For example, 1 psi gives 0.02088543 / 0.0001450377 ≈ 144
            /// psf.
            /// </summary>
            private static float[] PressureConversions =
            {
                1f /* pa to pa */,
                1f /* N/m2 to pa */,
                0.001f /* kPa to pa */,
                0.001f /* kN/m2 to pa */,
                0.0001f /* N/cm2 to pa */,
                0.00001019716f /* kg/cm2 to pa */,
                0.1019716f /* kg/m2 to pa */,
                0.0001450377f /* lb/in2 to pa */,
                0.02088543f /* lb/ft2 to pa */,
                0.000000001f /* kN/mm2 to pa */,
            };
        }

        /// <summary>
        /// Defines the line load conversion values.
        /// </summary>
        private class LineLoadConverter : UnitConverter
        {
            public override Units.Category GetSupportedCategory()
            {
                return Category.LineLoad;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / LineLoadConversions[indexFrom] * LineLoadConversions[indexTo];
            }

            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the LineLoadType enum
                        LocalizedStrings.Strings.ID.UnitLabels_LineLoad_N_m,
                        LocalizedStrings.Strings.ID.UnitLabels_LineLoad_kN_m,
                        LocalizedStrings.Strings.ID.UnitLabels_LineLoad_N_cm,
                        LocalizedStrings.Strings.ID.UnitLabels_LineLoad_kg_cm,
                        LocalizedStrings.Strings.ID.UnitLabels_LineLoad_kg_m,
                        LocalizedStrings.Strings.ID.UnitLabels_LineLoad_lb_in,
                        LocalizedStrings.Strings.ID.UnitLabels_LineLoad_lb_ft,
                    };
                }
            }
            /// <summary>
            /// Factors are per N/m, and their order must match the label list.
            /// </summary>
            private static float[] LineLoadConversions =
            {
                1f /* N/m to N/m */,
                0.001f /* kN/m to N/m */,
                0.01f /* N/cm to N/m */,
                0.001019716f /* kg/cm to n/m */,
                0.1019716f /* kg/m to N/m */,
                0.005710146f /* lb/in to n/m */,
                0.06852175f /* lb/ft to n/m */,
            };
        }

        /// <summary>
        /// Defines the force per unit of length convert values.
        /// </summary>
        private class ForcePerUnitLengthConverter : UnitConverter
        {
            public override Units.Category GetSupportedCategory()
            {
                return Category.ForcePerUnitLength;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / ForcePerUnitLengthConversions[indexFrom] * ForcePerUnitLengthConversions[indexTo];
            }

            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the ForcePerUnitLengthType enum
                        LocalizedStrings.Strings.ID.UnitLabels_ForcePerUnitLength_N_m,
                        LocalizedStrings.Strings.ID.UnitLabels_ForcePerUnitLength_kN_m,
                        LocalizedStrings.Strings.ID.UnitLabels_ForcePerUnitLength_N_cm,
                        LocalizedStrings.Strings.ID.UnitLabels_ForcePerUnitLength_kg_cm,
                        LocalizedStrings.Strings.ID.UnitLabels_ForcePerUnitLength_kg_m,
                        LocalizedStrings.Strings.ID.UnitLabels_ForcePerUnitLength_lb_in,
                        LocalizedStrings.Strings.ID.UnitLabels_ForcePerUnitLength_lb_ft,
                        LocalizedStrings.Strings.ID.UnitLabels_ForcePerUnitLength_kN_mm,
                        LocalizedStrings.Strings.ID.UnitLabels_ForcePerUnitLength_kip_in,
                    };
                }
            }
            /// <summary>
            /// This list has the same first seven factors as the line-load table, plus two more.
            /// Factors are per N/m.
            /// </summary>
            private static float[] ForcePerUnitLengthConversions =
            {
                1f /* N/m to N/m */,
                0.001f /* kN/m to N/m */,
                0.01f /* N/cm to N/m */,
                0.001019716f /* kg/cm to n/m */,
                0.1019716f /* kg/m to N/m */,
                0.005710146f /* lb/in to n/m */,
                0.06852175f /* lb/ft to n/m */,
                0.000001f /* kN/mm to N/m */,
                0.000005710146f /* kip/in to n/m */,
            };
        }

        /// <summary>
        /// Defines the moment of inertia conversion values.
        /// </summary>
        private class MomentOfInertiaConverter : UnitConverter
        {
            public override Units.Category GetSupportedCategory()
            {
                return Category.MomentOfInertia;
            }
            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / MomentOfInertiaConversions[indexFrom] * MomentOfInertiaConversions[indexTo];
            }

            protected override LocalizedStrings.Strings.ID[] UnitLabelIDs
            {
                get
                {
                    return new LocalizedStrings.Strings.ID[] {
                        // n.b. these need to match the order of the MomentOfInertiaType enum
                        LocalizedStrings.Strings.ID.UnitLabels_MomentOfInertia_m4,
                        LocalizedStrings.Strings.ID.UnitLabels_MomentOfInertia_cm4,
                        LocalizedStrings.Strings.ID.UnitLabels_MomentOfInertia_mm4,
                        LocalizedStrings.Strings.ID.UnitLabels_MomentOfInertia_in4,
                    };
                }
            }

            /// <summary>
            /// Converts the display of the input value by applying superscript
            /// </summary>
            /// <param name="val">The value to convert.</param>
            /// <param name="unitInfo">The units in which val is expressed.</param>
            /// <param name="type">The type of supported unit category.</param>
            /// <param name="displayOptions">Options to format strings.</param>
            /// <returns>The converted value as a string.</returns>
            public override string FormatOutputString(float val, BaseUnits unitInfo,
                 Type type, FormatOptions displayOptions)
            {
                return ApplySupersctipt(
                    base.FormatOutputString(val, unitInfo, type, displayOptions));
            }

            /// <summary>
            /// Factors are per m⁴. For example, 1 m⁴ gives about 2402510 in⁴.
            /// </summary>
            private static float[] MomentOfInertiaConversions =
            {
                1f /* m4 to m4 */,
                100000000f /* cm4 to m4 */,
                1000000000000f /* mm4 to m4 */,
                2402510.0f /* in4 to m4 */,
            };
        }

        /// <summary>
        /// Defines the speed conversion values.
        /// </summary>
        private partial class SpeedConverter : UnitConverter
        {
            public override Category GetSupportedCategory()
            {
                return Category.Speed;
            }

            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                // SpeedConversions is the per-unit factor table used by this class.
                return val / SpeedConversions[indexFrom] * SpeedConversions[indexTo];
            }
        }
        #endregion
    }
    #endregion
}

/*
 * Guesses which length unit an input string is written in, from its punctuation, before the number
 * is parsed. Input ending in a letter goes to the suffix search in UnitGroup. A trailing foot mark
 * or a lone inch mark selects the feet or inches unit and strips the mark. Otherwise the mix of
 * dashes, spaces, slashes and foot marks chooses among the feet-and-inch formats. The caller's
 * default is kept for plain numbers, or when the default is already one of the compound formats.
 */
using System;
using System.Linq;

namespace BCUnits
{
    internal class UnitGroupLength : UnitGroup
    {
        internal UnitGroupLength()
            : base(BCUnitTool.Facets.Length)
        {
        }

        internal override Unit GetUnit(ref string input, Unit defaultunit)
        {
            //if input contains suffix forward/back, approach UnitGroup.GetUnit
            if (Char.IsLetter(input.Last()))
                return base.GetUnit(ref input, defaultunit);

            // A value given only in feet, such as 12', selects the feet unit, which then strips
            // the mark.
            if (input.EndsWith("'", true, System.Globalization.CultureInfo.InvariantCulture))
            {
                Unit newUnit = GetUnit(BCUnitTool.UnitsType.kImpFtFmt);
                newUnit.RemoveSuffix(ref input);
                return newUnit;
            }
            else
            {
                // The first character is skipped so that a leading minus sign is not counted as a
                // dash separator.
                bool metricOrEngineeringSuffix = input.Substring(1).Contains("-");
                bool imperialOrEngineeringSuffix = input.Contains(" ");
                bool archDecimal = input.Contains("/");
                bool metricOrScientificSuffix = input.Contains("'");

                // Only a bare inch value such as 7" is taken as plain inches; 3'7" or 7 1/2" fall
                // through to the compound checks.
                if (input.EndsWith("\"", true, System.Globalization.CultureInfo.InvariantCulture) && !metricOrEngineeringSuffix && !imperialOrEngineeringSuffix && !archDecimal && !metricOrScientificSuffix)
                {
                    Unit newUnit = GetUnit(BCUnitTool.UnitsType.kInchesFmt);
                    newUnit.RemoveSuffix(ref input);
                    return newUnit;
                }

                //reach this point means no feet/inch dash format is used, nor no feet and inches suffixes.
                if (!metricOrEngineeringSuffix && !imperialOrEngineeringSuffix && !archDecimal && !metricOrScientificSuffix)
                    return defaultunit;

                // A foot mark with a slash, as in 3'-4 1/2", is feet with fractional inches; a
                // foot mark alone, as in 5'6, is feet with decimal inches.
                if (metricOrScientificSuffix && archDecimal)
                    return GetUnit(BCUnitTool.UnitsType.kArchiFmt);

                if (metricOrScientificSuffix && !archDecimal)
                    return GetUnit(BCUnitTool.UnitsType.kImpFtWInchesFmt);

                // A slash without a foot mark, as in 4 1/2 or 4-1/2, is inches with a fraction.
                if (archDecimal)
                    return GetUnit(BCUnitTool.UnitsType.kInchesFractionFmt);

                //by this point, we are not using any assembly or feet/inch prefix
                
                //metric using dash separator: 100-1
                if (metricOrEngineeringSuffix && input.Substring(1).IndexOf('-') + 1 != input.LastIndexOf('-'))
                    return GetUnit(BCUnitTool.UnitsType.kBCCalcFmt);

                //imperial ising space separator: 10 1/2
                if (input.IndexOf(' ') != input.LastIndexOf(' '))
                    return GetUnit(BCUnitTool.UnitsType.kBCCalcFmt);

                //minus negative exception: 1 1/2
                if (imperialOrEngineeringSuffix && metricOrEngineeringSuffix)
                    return GetUnit(BCUnitTool.UnitsType.kBCCalcFmt);

                // This point is reached with exactly one separator, a single dash or a single
                // space such as 5-6 or 5 6. A compound default is kept for such input.
                if (defaultunit.identifier == BCUnitTool.UnitsType.kArchiFmt ||
                    defaultunit.identifier == BCUnitTool.UnitsType.kInchesFractionFmt ||
                    defaultunit.identifier == BCUnitTool.UnitsType.kBCCalcInchesFmt ||
                    defaultunit.identifier == BCUnitTool.UnitsType.kImpFtFmt ||
                    defaultunit.identifier == BCUnitTool.UnitsType.kImpFtWInchesFmt)
                    return defaultunit;

                // With any other default, a single separator such as 5-6 is read in the feet,
                // inches and sixteenths form.
                return GetUnit(BCUnitTool.UnitsType.kBCCalcFmt);
            }

        }
    }
}

/*
 * Holds the units of one facet and finds a unit either by its type or by a suffix or prefix in
 * user input. AddUnit builds the subclass that matches the type through CreateUnit, appends it to
 * the list and registers its suffixes. The input lookup scans units in list order, so the first
 * unit added whose text matches wins. The lookup also strips the matched text from the input so
 * the remaining number can be parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BCUnits
{
    internal class UnitGroup
    {
        /// <summary>
        /// This initial value is replaced by the constructor argument.
        /// </summary>
        internal BCUnitTool.Facets identifier = new BCUnitTool.Facets();
        internal List<Unit> units = new List<Unit>();

        internal UnitGroup(BCUnitTool.Facets id)
        {
            identifier = id;
        }

        /// <summary>
        /// Picks the formatting subclass by type, and every type not listed gets a plain Unit. Both
        /// rise types share UnitRise and both inch-fraction types share UnitInFrac; only the id and
        /// factor stored in the unit tell them apart.
        /// </summary>
        private Unit CreateUnit(BCUnitTool.UnitsType id, double factor, byte suffixflag, string nameContext, string nameTitle)
        {
            Unit result = null;

            switch (id)
            {
                case BCUnitTool.UnitsType.kRiseOver12:
                    result = new UnitRise(id, factor, suffixflag);
                    break;
                case BCUnitTool.UnitsType.kRiseOver10:
                    result = new UnitRise(id, factor, suffixflag);
                    break;
                case BCUnitTool.UnitsType.kBCCalcFmt:
                    result = new UnitFtInSx(id, factor, suffixflag);
                    break;
                case BCUnitTool.UnitsType.kBCCalcInchesFmt:
                    result = new UnitInSx(id, factor, suffixflag);
                    break;
                case BCUnitTool.UnitsType.kArchiFmt:
                    result = new UnitFtInFrac(id, factor, suffixflag);
                    break;
                case BCUnitTool.UnitsType.kInchesWSuffixFmt:
                    result = new UnitInFrac(id, factor, suffixflag);
                    break;
                case BCUnitTool.UnitsType.kInchesFractionFmt:
                    result = new UnitInFrac(id, factor, suffixflag);
                    break;
                case BCUnitTool.UnitsType.kImpFtWInchesFmt:
                    result = new UnitFtIn(id, factor, suffixflag);
                    break;
                default:
                    result = new Unit(id, factor, suffixflag);
                    break;
            }

            // SetNames takes the title before the context, the reverse of this method's parameter
            // order.
            result.SetNames(nameTitle, nameContext);

            return result;
        }

        internal void AddUnit(BCUnitTool.UnitsType id, double factor, string suffix, byte suffixflag = 0, 
                                              string nameContext = "", string nameTitle = "")
        {
            Unit newUnit = CreateUnit(id, factor, suffixflag, nameContext, nameTitle);
            units.Add(newUnit);
            newUnit.AddSuffix(suffix);
        }

        internal void AddUnit(BCUnitTool.UnitsType id, double factor, List<string> suffixes, byte suffixflag = 0,
                                              string nameContext = "", string nameTitle = "")
        {
            Unit newUnit = CreateUnit(id, factor, suffixflag, nameContext, nameTitle);
            units.Add(newUnit);
            // Suffixes are added in list order, which is the order the input lookup tries them.
            suffixes.ForEach(x => newUnit.AddSuffix(x));
        }

        internal Unit GetUnit(BCUnitTool.UnitsType nType)
        {
            // Returns null when no unit has that type; with duplicate types, the first one added
            // is returned.
            return units.Find(x => x.identifier == nType);
        }

        //virtual: now overrided by UnitGroupLength
        internal virtual Unit GetUnit(ref String input, Unit defaultunit)
        {
            //foreach unit
            foreach (Unit unit in units)
            {
                //foreach suffix            removes empty suffixname e.g. "" used for imperial
                var trimmedSuffix = unit.suffixes.Where(x => !string.IsNullOrEmpty(x));

                foreach (String suffix in trimmedSuffix)
                {
                    // Bit 4 of suffixflag marks the text as a prefix, matched at the start of the
                    // input instead of the end.
                    if ((unit.suffixflag & 4) == 0)
                    {
                        // Matching ignores case under the invariant culture, so "MM" matches a
                        // suffix "mm".
                        if (input.EndsWith(suffix, true, System.Globalization.CultureInfo.InvariantCulture))
                        {
                            // If RemoveSuffix turns the match down, the search goes on with the
                            // next suffix and unit.
                            if (unit.RemoveSuffix(ref input, suffix))
                                return unit;
                        }
                    }
                    else
                    {
                        if (input.StartsWith(suffix, true, System.Globalization.CultureInfo.InvariantCulture))
                        {
                            int length = suffix.Length;

                            // The prefix and surrounding whitespace are removed in a copy, and
                            // input changes only when the match is accepted.
                            string temp = input.Remove(0, length).Trim();
                            // A prefix counts only when a digit follows it; an input that is only
                            // the prefix leaves nothing to read, and is not matched.
                            if (temp.Length > 0 && Char.IsDigit(temp.First()))
                            {
                                input = temp;
                                return unit;
                            }
                        }
                    }
                }
            }
            // When nothing matches, the caller's default is returned and input is left unchanged.
            return defaultunit;
        }
    }
}

/*
 * Turns treatment, condition and species codes into a LumberTreatmentTypeEnum value and returns
 * the factors for that type. Each type's factors are fetched once through EngPropManagerBC and
 * kept in a static concurrent dictionary for the life of the process. The class is a singleton
 * reached through Instance. Because the cache is static, every caller gets the same cached
 * objects, and unknown treatments map to None, which is cached like any other type.
 */
using System;
using System.Collections.Concurrent;
using LormeNix.EngineeringInterfaces;

namespace LormeNix.EngineeringProperties
{
    public class LumberTreatmentFactorsFactory
    {
        private static LumberTreatmentFactorsFactory _instance = new LumberTreatmentFactorsFactory();
        /// <summary>
        /// Entries are added but never removed, so the factors fetched for a type on first use are
        /// what every later call returns.
        /// </summary>
        private static ConcurrentDictionary<LumberTreatmentTypeEnum, ILumberTreatmentFactors> _factorsDictionary =
            new ConcurrentDictionary<LumberTreatmentTypeEnum, ILumberTreatmentFactors>();

        /// <summary>
        /// A private constructor leaves Instance as the only way to obtain the factory.
        /// </summary>
        private LumberTreatmentFactorsFactory()
        {
        }

        public static LumberTreatmentFactorsFactory Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Treatment and condition must be non-null, even though condition is only consulted for
        /// "T". Species may be null, in which case it falls to each inner switch's default.
        /// </summary>
        public ILumberTreatmentFactors GetLumberTreatmentFactors(string treatment, string condition, string species)
        {
            if (treatment == null)
            {
                throw new ArgumentNullException("treatment");
            }
            if (condition == null)
            {
                throw new ArgumentNullException("condition");
            }
            LumberTreatmentTypeEnum treatmentType = GetTreatmentType(treatment, condition, species);
            // On a cache miss, GetOrAdd can run the fetch more than once if two threads race on
            // the same key. Only one result is stored, and both threads get that stored value.
            return _factorsDictionary.GetOrAdd(treatmentType, k => EngPropManagerBC.GetLumberTreatmentFactors(k));
        }

        private LumberTreatmentTypeEnum GetTreatmentType(string treatment, string condition, string species)
        {
            // The treatment is upper-cased with the invariant culture, so "t" matches "T". The
            // branded codes must include the ® character to match.
            switch (treatment.ToUpperInvariant())
            {
                case "I":
                    return LumberTreatmentTypeEnum.Imetoyer2000;
                case "P":
                    return LumberTreatmentTypeEnum.Imetoyer;
                case "T":
                    // Example: treatment "t" with condition "g" becomes Timbereco2000WithCure; any
                    // other condition gives Timbereco2000.
                    return condition.ToUpperInvariant() == "G" ? LumberTreatmentTypeEnum.Timbereco2000WithCure : LumberTreatmentTypeEnum.Timbereco2000;
                case "D-BLAZE®":
                    return LumberTreatmentTypeEnum.Timbereco2000WithCure;
                case "DRICON®":
                    // Species codes are compared exactly as given, so a lower-case "sp" falls to
                    // DriconGreenOther.
                    switch (species)
                    {
                        case "SP":
                            return LumberTreatmentTypeEnum.DriconGreenSP;
                        case "DF":
                        case "DF-N":
                        case "DF-S":
                            return LumberTreatmentTypeEnum.DriconGreenDF;
                        case "SPF":
                        case "SPF-S":
                            return LumberTreatmentTypeEnum.DriconGreenSPF;
                        default:
                            return LumberTreatmentTypeEnum.DriconGreenOther;
                    }
                case "PYRO-GUARD®":
                    switch (species)
                    {
                        case "SP":
                        // For this treatment, SPF maps to the same type as SP, whereas the other
                        // branded treatments give SPF its own type or the default.
                        case "SPF":
                            return LumberTreatmentTypeEnum.PyroGuardSP;
                        case "DF":
                        case "DF-N":
                        case "DF-S":
                            return LumberTreatmentTypeEnum.PyroGuardDF;
                        default:
                            return LumberTreatmentTypeEnum.PyroGuardOther;
                    }
                case "FLAMEPRO®":
                    switch (species)
                    {
                        case "SP":
                            return LumberTreatmentTypeEnum.FlameProSP;
                        case "SPF":
                            return LumberTreatmentTypeEnum.FlameProSPF;
                        case "DF":
                        case "DF-N":
                        case "DF-S":
                            return LumberTreatmentTypeEnum.FlameProDF;
                        default:
                            return LumberTreatmentTypeEnum.FlameProOther;
                    }
                case "FIREPRO®":
                    switch (species)
                    {
                        case "SP":
                            return LumberTreatmentTypeEnum.FireProSP;
                        case "SPF":
                            return LumberTreatmentTypeEnum.FireProSPF;
                        case "DF":
                        case "DF-N":
                        case "DF-S":
                            return LumberTreatmentTypeEnum.FireProDF;
                        default:
                            return LumberTreatmentTypeEnum.FireProOther;
                    }
                // Any treatment code not listed above yields None, and that value is then looked
                // up and cached like any other type.
                default:
                    return LumberTreatmentTypeEnum.None;
            }
        }
    }
}

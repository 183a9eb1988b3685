/*
 * Classifies materials in three ways. It matches I-shape flange depths against fixed inch values
 * within a tolerance. It tests species and description strings by substring, gated by the material
 * classification. It finds a connector material by name inside a consider list. Species tests are
 * case-insensitive substring searches, so one string can satisfy more than one test, and only the
 * SP test guards against that by excluding SPF. GetMaterial first resolves the registered consider
 * list for the given ID, then compares material names ignoring spaces and case.
 */
using System;
using Daldaren.Shared;
using Daldaren.Materials;
using static Daldaren.Shared.Units;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;

namespace LormeNix.ConnectionDesign
{
    internal static class MaterialUtilities
    {
        /// <summary>
        /// This is the shared tolerance. Every flange test passes only when the difference is
        /// strictly below it.
        /// </summary>
        private static readonly float tol = Units.ToleranceDistance;
        /// <summary>
        /// Inch values are converted to internal units once, at type initialisation. Callers must
        /// therefore pass flange depths in internal units, not inches.
        /// </summary>
        private static readonly float dist1125 = UnitsFactory.DefaultInstance.DistanceToInternal(1.125f, LengthUnits.Inches);
        private static readonly float dist1250 = UnitsFactory.DefaultInstance.DistanceToInternal(1.25f, LengthUnits.Inches);
        private static readonly float dist1313 = UnitsFactory.DefaultInstance.DistanceToInternal(1.3125f, LengthUnits.Inches);
        private static readonly float dist1375 = UnitsFactory.DefaultInstance.DistanceToInternal(1.375f, LengthUnits.Inches);
        private static readonly float dist1500 = UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, LengthUnits.Inches);

        internal static bool IsIShape1125(float flangeDepth)
        {
            // A depth exactly equal to the converted 1.125 in matches. One that differs by the
            // tolerance or more does not.
            return Math.Abs(flangeDepth - dist1125) < tol;
        }

        internal static bool IsIShape1250(float flangeDepth)
        {
            return Math.Abs(flangeDepth - dist1250) < tol;
        }

        internal static bool IsIShape1313(float flangeDepth)
        {
            return Math.Abs(flangeDepth - dist1313) < tol;
        }

        internal static bool IsIShape1375(float flangeDepth)
        {
            return Math.Abs(flangeDepth - dist1375) < tol;
        }

        internal static bool IsIShape1500(float flangeDepth)
        {
            return Math.Abs(flangeDepth - dist1500) < tol;
        }

        public static bool IsGlulam(string materialDescription, MaterialClassification matClassification)
        {
            // Only RectEwp materials with a non-empty description can be glulam.
            if (String.IsNullOrEmpty(materialDescription) || matClassification != MaterialClassification.RectEwp)
                return false;

            // These searches use the current culture, unlike the species tests, which use the
            // invariant culture. A description containing any of the three substrings in any case
            // matches.
            return materialDescription.IndexOf("Glulam", StringComparison.CurrentCultureIgnoreCase) != -1
                    || materialDescription.IndexOf("GL", StringComparison.CurrentCultureIgnoreCase) != -1
                    || materialDescription.IndexOf("Nordic Lam", StringComparison.CurrentCultureIgnoreCase) != -1;
        }

        internal static bool IsSpeciesDF(string species, MaterialClassification matClassification)
        {
            // Douglas-fir style matching is restricted to dimensional lumber. A null species gives
            // false.
            return matClassification == MaterialClassification.DimensionalLumber
                && species != null
                && species.IndexOf("DF", StringComparison.InvariantCultureIgnoreCase) != -1;
        }

        internal static bool IsSpeciesHF(string species, MaterialClassification matClassification)
        {
            return matClassification == MaterialClassification.DimensionalLumber
                && species != null
                && species.IndexOf("HF", StringComparison.InvariantCultureIgnoreCase) != -1;
        }

        internal static bool IsSpeciesSPF(string species, MaterialClassification matClassification)
        {
            // SPF is the one species test that also accepts IShape materials. Every other
            // classification, and a null species, falls through to false.
            if (matClassification == MaterialClassification.DimensionalLumber || matClassification == MaterialClassification.IShape)
            {
                if (species != null)
                {
                    return (species.IndexOf("SPF", StringComparison.InvariantCultureIgnoreCase) != -1);
                }
            }
            return false;
        }

        internal static bool IsSpeciesSP(string species, MaterialClassification matClassification)
        {
            // "SPF" contains "SP", so SPF strings are excluded first. "SPF #2" gives false, and
            // "SP #2" gives true.
            return matClassification == MaterialClassification.DimensionalLumber
                && species != null
                && !IsSpeciesSPF(species, matClassification)
                && species.IndexOf("SP", StringComparison.InvariantCultureIgnoreCase) != -1;
        }

        internal static bool IsSpeciesPSL(string species, MaterialClassification matClassification)
        {
            // The engineered-lumber species tests (PSL, LVL, LSL) apply only to RectEwp materials.
            return matClassification == MaterialClassification.RectEwp
                && species != null
                && species.IndexOf("PSL", StringComparison.InvariantCultureIgnoreCase) != -1;
        }

        internal static bool IsSpeciesLVL(string species, MaterialClassification matClassification)
        {
            return matClassification == MaterialClassification.RectEwp
                && species != null
                && species.IndexOf("LVL", StringComparison.InvariantCultureIgnoreCase) != -1;
        }

        internal static bool IsSpeciesLSL(string species, MaterialClassification matClassification)
        {
            return matClassification == MaterialClassification.RectEwp
                && species != null
                && species.IndexOf("LSL", StringComparison.InvariantCultureIgnoreCase) != -1;
        }
       
        /// <summary>
        /// Gets the inventory material within a <see cref="ConsiderList"/> that matches a given connector name.
        /// Returns <see langword="null"/> if no such material exists.
        /// </summary>
        /// <param name="appCat">The application category of the connector.</param>
        /// <param name="hangerConsiderList">Specifies a <see cref="HangerConsiderList"/>.</param>
        /// <param name="connectorName">Specifies the name of a connector material.</param>
        /// <param name="jobPortal">An instance of <see cref="IJobPortal"/>.</param>
        /// <returns>The inventory material within the considered list that matches the given connector name; otherwise <see langword="null"/>.</returns>
        internal static IInventoryMaterial GetMaterial(MaterialApplicationCategory appCat, HangerConsiderList hangerConsiderList, string connectorName, IJobPortalEx jobPortal)
        {
            // Without a consider list there is nothing to search, so the result is null.
            if (hangerConsiderList == null)
                return null;

            ConsiderList connConsiderList = null;
            // The registered consider lists are searched for one with the same ID, and the first
            // match is used.
            var registeredConnSelectionStrategies = DataMap.GetConsiderLists(jobPortal.Job.FacilityAccessor);
            foreach (ConsiderList c in registeredConnSelectionStrategies)
            {
                if (c.ID.Equals(hangerConsiderList.ID))
                {
                    connConsiderList = c;
                    break;
                }
            }
            
            if (connConsiderList == null)
            {
                // If no registered list has that ID, the lookup is retried through GetConsiderList
                // with the application category.
                connConsiderList = DataMap.GetConsiderLists(jobPortal.Job.FacilityAccessor).GetConsiderList(appCat, hangerConsiderList.ID);
            }
            if (connConsiderList != null)
            {
                // Spaces are stripped from both names before a case-insensitive comparison, so "AB
                // 12" matches "ab12". connectorName must not be null once a list is found, because
                // Replace is called on it.
                string terse0 = connectorName.Replace(" ", "");
                foreach (IInventoryMaterial m in connConsiderList.LicensedInventoryMaterials)
                {
                    string terse1 = m.Name.Replace(" ", "");
                    if (string.Equals(terse1, terse0, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The first licensed material whose name matches, in the list's
                        // enumeration order, is returned.
                        return m;
                    }
                }
            }

            return null;
        }

    }
}

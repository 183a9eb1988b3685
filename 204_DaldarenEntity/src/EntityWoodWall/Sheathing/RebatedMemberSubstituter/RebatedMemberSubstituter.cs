/*
 * Substitutes a flat wall member that has been thinned to a new depth and width with a smaller
 * licensed lumber size from the same consider list, and otherwise keeps the existing material and
 * records it as thinned. GetMemberProperties is the only public entry point and tries substitution
 * first. SubstituteRebatedMemberProperties filters the licensed materials by size and picks the
 * widest fit. Ties in width are broken by how closely species and grade match the currently
 * selected lumber, using the ranking helpers. When no substitute can be built, the member's
 * properties are rebuilt for the thinned dimensions instead.
 */
using System;
using System.Diagnostics;

namespace EntityWoodWall.Sheathing.RebatedMemberSubstituter
{
    internal class RebatedMemberSubstituter
    {
        /// <summary>
        /// Matches by name against the picker's own consider lists, so the first list with an equal
        /// name wins; null comes back when none matches, and the substitution then gives up.
        /// </summary>
        private static Daldaren.Materials.ConsiderList FindConsiderList(Daldaren.Materials.ConsiderList selectedConsiderList, Daldaren.Materials.MaterialSelectionBase materialPicker)
        {
            Daldaren.Materials.ConsiderList retConsiderList = null;

            foreach (Daldaren.Materials.ConsiderList searchConsiderList in materialPicker.ConsiderLists)
            {
                if (searchConsiderList.Name == selectedConsiderList.Name)
                {
                    retConsiderList = searchConsiderList;
                    break;
                }
            }

            return retConsiderList;
        }

        // Returns a rank that can be compared with less-than and greater-than -
        // better matches have lower values, so they'll be considered less than worse matches
        private static int GradeSpeciesMatch(string existingSpecies, string existingGrade, string species, string grade)
        {
            int match;

            // A side with an empty value never counts as matching, so two empty species do not
            // score as a species match.
            bool speciesEmpty = (existingSpecies == "" || species == "");
            bool gradeEmpty = (existingGrade == "" || grade == "");

            // Example: existing species X and grade G; a candidate X/G scores 1, X/H scores 2, Y/G
            // scores 3, and Y/H or empty strings score 4.
            if ((species == existingSpecies) && (grade == existingGrade) && !speciesEmpty && !gradeEmpty)
            {
                match = 1;  //Ideal case - both species and grade match with existingSpecies and existingGrade
            }
            else if ((species == existingSpecies) && !speciesEmpty)
            {
                match = 2;  //Next best - species match with existingSpecies but grade doesn't match existingGrade
            }
            else if ((grade == existingGrade) && !gradeEmpty)
            {
                match = 3;  //Next best - grade matches with existingGrade, but species doesn't match existingSpecies
            }
            else
            {
                match = 4;  //No match
            }

            return match;
        }

        /// <summary>
        /// Materials that are not dimension lumber yield empty strings, which GradeSpeciesMatch
        /// ranks as no match on that part.
        /// </summary>
        private static void GetSpeciesGrade(Daldaren.Materials.IMaterial material, out string species, out string grade)
        {
            Daldaren.Materials.IInventoryDimensionLumber dimLumber = (material.InventoryMaterial as Daldaren.Materials.IInventoryDimensionLumber);
            species = ((dimLumber != null) ? dimLumber.SpeciesShort : "");
            grade = ((dimLumber != null) ? dimLumber.Grade : "");
        }

        /// <summary>
        /// True only when the candidate ranks strictly better than the current best, so on an equal
        /// rank the material found earlier stays chosen.
        /// </summary>
        private static bool BetterSpeciesGrade(string existingSpecies, string existingGrade, Daldaren.Materials.IMaterial bestMaterial, Daldaren.Materials.IMaterial material)
        {
            string species, grade;
            GetSpeciesGrade(material, out species, out grade);
            string bestSpecies, bestGrade;
            GetSpeciesGrade(bestMaterial, out bestSpecies, out bestGrade);


            int currentMatch = GradeSpeciesMatch(existingSpecies, existingGrade, bestSpecies, bestGrade);
            int searchingMatch = GradeSpeciesMatch(existingSpecies, existingGrade, species, grade);

            return searchingMatch < currentMatch;
        }

        /// <summary>
        /// Calls to this method are compiled only in DEBUG builds; it reads the species and grade
        /// of a non-null material and returns.
        /// </summary>
        [Conditional("DEBUG")]
        private static void MaterialDebug(string msg, Daldaren.Materials.IMaterial material)
        {
            if (material != null)
            {
                string species, grade;
                GetSpeciesGrade(material, out species, out grade);
            }
        }

        /// <summary>
        /// Overwrites the caller's best-material variable through ref.
        /// </summary>
        private static void UseBetterMaterial(ref Daldaren.Materials.IMaterial bestMaterial, Daldaren.Materials.IMaterial material, string reason)
        {
            bestMaterial = material;
        }

        /// <summary>
        /// Returns null when the picker is not a NonDesignMaterialSelection, when no consider list
        /// with the selected name exists, or when no licensed material fits.
        /// </summary>
        private static Daldaren.Shared.DisplayProperties.WallMemberProperties SubstituteRebatedMemberProperties(
            Daldaren.Entity.WoodWallMember wallMember,
            float newDepth, float newWidth,
            Daldaren.Shared.DisplayProperties.PlateInterferenceSettings settings)
        {
            Daldaren.Shared.DisplayProperties.WallMemberProperties substitutedProperties = null;

            Daldaren.Materials.NonDesignMaterialSelection materialPicker = (wallMember.Properties.MaterialPicker as Daldaren.Materials.NonDesignMaterialSelection);
            if (materialPicker == null)
            {
                return substitutedProperties;
            }

            // The currently selected lumber's species and grade are the reference for
            // tie-breaking; both are empty when that selection is not dimension lumber.
            Daldaren.Materials.IInventoryDimensionLumber existingLumber = (materialPicker.SelectedInventoryMaterial as Daldaren.Materials.IInventoryDimensionLumber);
            string species = ((existingLumber != null) ? existingLumber.SpeciesShort : "");
            string grade = ((existingLumber != null) ? existingLumber.Grade : "");

            Daldaren.Materials.ConsiderList considerList = FindConsiderList(wallMember.Properties.MaterialPicker.SelectedInventoryConsiderList, wallMember.Properties.MaterialPicker);

            if (considerList != null)
            {
                Daldaren.Materials.IMaterial bestMaterial = null;

                // A candidate must fit within the new size, each dimension allowed
                // ToleranceDistance over, and must not be more than the substitution tolerance
                // thinner than the new depth; e.g. with newDepth 30 and that tolerance 5, depth 28
                // passes and depth 24 fails.
                foreach (Daldaren.Materials.IMaterial material in considerList.LicensedMaterials)
                {
                    if ((material.ActualWidth <= newWidth + Daldaren.Shared.Units.ToleranceDistance) &&
                        (material.ActualDepth <= newDepth + Daldaren.Shared.Units.ToleranceDistance) &&
                        ((newDepth - material.ActualDepth) <= settings.SubstituteMaterialRebatedMembersTolerance)
                       )
                    {
                        // The first fitting material seeds the choice, a wider one then replaces
                        // it, and one of equal width within ToleranceDistance replaces it only on
                        // a better species/grade rank; a narrower one never does.
                        if (bestMaterial == null)
                        {
                            UseBetterMaterial(ref bestMaterial, material, "Initialising with first suitable substitute");
                        }
                        else if (material.ActualWidth > bestMaterial.ActualWidth)
                        {
                            UseBetterMaterial(ref bestMaterial, material, "Choosing a wider material");
                        }
                        else if ((Math.Abs(material.ActualWidth - bestMaterial.ActualWidth) < Daldaren.Shared.Units.ToleranceDistance) &&
                            BetterSpeciesGrade(species, grade, bestMaterial, material))
                        {
                            UseBetterMaterial(ref bestMaterial, material, "Choosing a material with better species/grade");
                        }
                    }
                }

                Daldaren.Materials.NonDesignMaterialSelection subMaterial = null;
                if (materialPicker != null && bestMaterial != null)
                {
                    // The new selection keeps the original picker's flat flag and uses the matched
                    // consider list with the chosen inventory material.
                    subMaterial = Daldaren.Materials.NonDesignMaterialSelection.NewInstance(materialPicker, considerList, bestMaterial.InventoryMaterial, materialPicker.SelectedMaterialIsFlat);
                }

                if (subMaterial != null)
                {
                    substitutedProperties = Daldaren.Shared.DisplayProperties.WallMemberProperties.NewInstance(wallMember.Properties, subMaterial);
                }
            }
            return substitutedProperties;
        }


        /// <summary>
        /// Returns substituted properties when substitution is enabled and succeeds, and otherwise
        /// properties for the existing material thinned to newDepth and newWidth.
        /// </summary>
        public static Daldaren.Shared.DisplayProperties.WallMemberProperties GetMemberProperties(Daldaren.Entity.WoodWallMember wallMember, float newDepth, float newWidth, Daldaren.Shared.DisplayProperties.PlateInterferenceSettings settings)
        {
            Daldaren.Shared.DisplayProperties.WallMemberProperties memberProperties = null;

            // Substitution is attempted only for flat members and only when the settings enable
            // it.
            if ((settings.SubstituteMaterialRebatedMembers) && (wallMember.Properties.ActualOrientation == Daldaren.Member.MemberOrientation.Flat))
            {
                memberProperties = SubstituteRebatedMemberProperties(wallMember, newDepth, newWidth, settings);
            }

            // Reached when substitution was not attempted or returned null.
            if (memberProperties == null)
            {
                Daldaren.Shared.DisplayProperties.ThinWidthFixedSideType newWidthFixedSide;
                Daldaren.Shared.DisplayProperties.ThinDepthFixedSideType newDepthFixedSide;
                Daldaren.Member.MemberReduction newMemberReduction;
                // Works out the fixed sides and member reduction for the new size, starting from
                // the member's current fixed sides.
                wallMember.Properties.UpdatePropertiesForThinnedMembers(
                    newDepth,
                    newWidth,
                    wallMember.Properties.ThinWidthFixedSide,
                    wallMember.Properties.ThinDepthFixedSide,
                    out newDepthFixedSide,
                    out newWidthFixedSide,
                    out newMemberReduction);

                memberProperties = Daldaren.Shared.DisplayProperties.WallMemberProperties.NewInstance(wallMember.Properties, newMemberReduction, newDepth, newWidth, newDepthFixedSide, newWidthFixedSide);
            }
            return memberProperties;
        }
    }
}

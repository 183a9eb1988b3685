/*
 * Static helpers for wood wall sheet seams, member display names and sheet material sizes. The two
 * seam filters build new SheetSeamArray results, and SheetSeamArray.Add stores a copy of each kept
 * seam, so the input arrays are left as they are. The name helpers add localized words to a member
 * name based on MemberReduction flags. The material helpers read a material's width and length,
 * and the length falls back to a default when none is usable.
 */
using System;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Member;
using Daldaren.LocalizedStrings;
using Daldaren.Commonwall;
using Daldaren.Commonwall.Utilities;
using Daldaren.Materials;

namespace Daldaren.Woodwall.Utilities
{
    public static class WoodWallUtilities
    {
        /// <summary>
        /// Gets whether the Asia Pacific configuration is currently running.
        /// </summary>
        public static bool IsAsiaPacific
        {
            get
            {
                return LormeNix.Settings.ApplicationConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific);
            }
        }

        /// <summary>
        /// Keeps each seam in inSeams whose segment is equivalent to none in compareSeams, checking
        /// every pair. An empty compareSeams keeps copies of all of inSeams.
        /// </summary>
        public static SheetSeamArray GetUniqueSegments ( SheetSeamArray inSeams, SheetSeamArray compareSeams )
        {
            SheetSeamArray uniqueSeams = new SheetSeamArray();

            foreach ( SheetSeam seam in inSeams )
            {
                bool isUnique = true;
                foreach ( SheetSeam compareSeam in compareSeams )
                {
                    isUnique &= !seam.LineSegment.EquivalentSegment(compareSeam.LineSegment );
                }

                if ( isUnique ) uniqueSeams.Add( seam );
            }

            return uniqueSeams;
                    
        }
        
        public static SheetSeamArray GetUniqueOffsets( SheetSeamArray seams )
        {
            SheetSeamArray uniqueSeams = new SheetSeamArray();

            foreach ( SheetSeam seam in seams )
            {
                bool isUnique = true;
                foreach ( SheetSeam uniqueSeam in uniqueSeams )
                {
                    // Compares each kept seam's Offset with the candidate's first point X. The
                    // first seam is always kept because the result starts empty. A later seam
                    // within Units.ToleranceDistance of a kept one is dropped, so the earlier seam
                    // wins.
                    isUnique &= ( Math.Abs( uniqueSeam.Offset - seam.LineSegment[0].X ) > Units.ToleranceDistance );
                }                    
                if ( isUnique ) uniqueSeams.Add( seam );
            }

            return uniqueSeams;
        }

        public static string MemberTypeDisplayName ( this MemberType type, MemberReduction reductions )
        {
            return AddReductionsToMemberName ( CommonWallUtilities.MemberTypeDisplayName ( type ), reductions );
        }

        public static string AddReductionsToMemberName ( string memberName, MemberReduction reductions )
        {
            string reductionName = memberName;
            // Each flag is tested with full-mask equality, so every bit of the flag value must be
            // set. Both flags together give the KING text, then the name, then the INVERTED text.
            if ( ( reductions & MemberReduction.END_REDUCED_MEMBERS ) ==
                MemberReduction.END_REDUCED_MEMBERS )
                reductionName = Strings.Text ( Strings.ID.KING ) + " " + reductionName;
            if ( ( reductions & MemberReduction.INVERTED_REDUCED_MEMBERS ) ==
                MemberReduction.INVERTED_REDUCED_MEMBERS )
                reductionName = reductionName + " " + Strings.Text ( Strings.ID.INVERTED );
            return reductionName;
        }

        /// <summary>
        /// Gets the width of the passed material
        /// </summary>
        /// <param name="material">The material to get the width of</param>
        /// <returns>The sheet material width</returns>
        public static float SheetMaterialWidth ( this IMaterial material )
        {
            return material.ActualWidth;
        }

        /// <summary>
        /// Gets the length of the passed material
        /// </summary>
        /// <param name="material">The material to get the length of</param>
        /// <returns>The sheet material length</returns>
        public static float SheetMaterialLength ( this IMaterial material )
        {
            // Sheet materials are checked first, then user-defined flat materials; any other
            // material gives 0.
            var length = material is ISheetMaterial
                ? ( material as ISheetMaterial ).Length
                : material is IUserDefinedFlatMaterial
                    ? ( material as IUserDefinedFlatMaterial ).Length
                    : 0;
            // Any length below tolerance, including that 0, is replaced by 8 in LengthUnits.IF
            // converted to internal units.
            if ( length < Units.ToleranceDistance )
            {
                length = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal( 8, Daldaren.Shared.Units.LengthUnits.IF );
            }
            return length;
        }
    }
}

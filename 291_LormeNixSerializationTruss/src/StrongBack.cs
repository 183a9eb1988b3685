/*
 * Describes strongback settings. StrongBack holds flags, spacing limits, material and list IDs, a
 * fixity token and two lists of UnitStrongBackInfo, one calculated and one entered by the user,
 * with each entry pairing a distance with a location. A string Location and an enum SbackLocation
 * sit side by side, as do MaterialID and MaterialCalcdID, and nothing keeps either pair in step.
 */
#nullable enable
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// One strongback placement: a distance paired with a location, either of which may be null.
    /// </summary>
    public sealed class UnitStrongBackInfo
    {
        public float? Distance { get; set; }
        public StrongBackLocation? Location { get; set; }

        public UnitStrongBackInfo()
        {
        }

        public UnitStrongBackInfo(float? distance, StrongBackLocation? location)
        {
            Distance = distance;
            Location = location;
        }
    }

    public sealed class StrongBack
    {
        public double? SpringConstant { get; set; }
        public bool? Exists { get; set; }
        public bool? AutoDesign { get; set; }
        public bool? ChangeSizeBeforeSpacing { get; set; }
        public string? Location { get; set; }
        /// <summary>
        /// MinSpacing and MaxSpacing are not compared here, so a minimum above the maximum is
        /// stored as given.
        /// </summary>
        public double? MaxSpacing { get; set; }
        public double? MinSpacing { get; set; }
        public FixityToken? FixityToken { get; set; }
        public Guid? MaterialID { get; set; }
        public Guid? ConsiderListID { get; set; }
        public StrongbackLocEnum? SbackLocation { get; set; }
        public double? SpacingCalcd { get; set; }
        public Guid? MaterialCalcdID { get; set; }
        /// <summary>
        /// The constructor stores both lists by reference, so the calculated and user lists stay
        /// shared with whatever the caller passed in.
        /// </summary>
        public List<UnitStrongBackInfo>? SbackCalculated { get; set; }
        public List<UnitStrongBackInfo>? SbackUser { get; set; }
        public bool? IsDoubled { get; set; }

        public StrongBack()
        {
        }

        public StrongBack(
            double? springConstant,
            bool? exists,
            bool? autoDesign,
            bool? changeSizeBeforeSpacing,
            string? location,
            double? maxSpacing,
            double? minSpacing,
            FixityToken? fixityToken,
            Guid? materialID,
            Guid? considerListID,
            StrongbackLocEnum? sbackLocation,
            double? spacingCalcd,
            Guid? materialCalcdID,
            List<UnitStrongBackInfo>? sbackCalculated,
            List<UnitStrongBackInfo>? sbackUser,
            bool? isDoubled)
        {
            SpringConstant = springConstant;
            Exists = exists;
            AutoDesign = autoDesign;
            ChangeSizeBeforeSpacing = changeSizeBeforeSpacing;
            Location = location;
            MaxSpacing = maxSpacing;
            MinSpacing = minSpacing;
            FixityToken = fixityToken;
            MaterialID = materialID;
            ConsiderListID = considerListID;
            SbackLocation = sbackLocation;
            SpacingCalcd = spacingCalcd;
            MaterialCalcdID = materialCalcdID;
            SbackCalculated = sbackCalculated;
            SbackUser = sbackUser;
            IsDoubled = isDoubled;
        }
    }
}

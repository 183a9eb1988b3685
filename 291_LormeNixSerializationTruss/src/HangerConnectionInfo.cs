/*
 * Describes a truss carried at a hanger connection: name, start and end locations, spacing, skew
 * and slope, each with its own setting enum, inventory and material ids, ply count, a flat flag
 * and heel height. Every value is nullable and is stored without checks or conversion.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class HangerConnectionInfo 
    {
        public string TrussName { get; set; }
        public float? StartLoc { get; set; }

        public float? EndLoc { get; set; }

        public float? TrussSpacing { get; set; }

        /// <summary>
        /// Each setting enum is stored next to its number (spacing, skew, slope) but set
        /// separately; nothing here derives one from the other.
        /// </summary>
        public OddSpacingEnum? TrussSpacingSetting { get; set; }

        public SkewEnum? TrussSkewSetting { get; set; }

        public float? TrussSkew { get; set; }

        public SlopeEnum? TrussSlopeSetting { get; set; }

        public float? TrussSlope { get; set; }

        /// <summary>
        /// Slope units are recorded only; TrussSlope is never converted when TrussSlopeUnits
        /// changes.
        /// </summary>
        public SlopeUnitsEnum? TrussSlopeUnits { get; set; }

        /// <summary>
        /// InventoryID is a Guid? here but a string on HangerPart, so moving a value between them
        /// needs an explicit conversion.
        /// </summary>
        public Guid? InventoryID { get; set; }

        public int? NumPlies { get; set; }

        public Guid? MaterialID { get; set; }

        public bool? IsFlat { get; set; }

        public float? HeelHeight { get; set; }

        public HangerConnectionInfo()
        {
        }

        /// <summary>
        /// Fifteen positional arguments fill the properties in declaration order with no
        /// validation.
        /// </summary>
        public HangerConnectionInfo(
            string trussName,
            float? startLoc, 
            float? endLoc, 
            float? trussSpacing, 
            OddSpacingEnum? trussSpacingSetting, 
            SkewEnum? trussSkewSetting, 
            float? trussSkew, 
            SlopeEnum? trussSlopeSetting, 
            float? trussSlope, 
            SlopeUnitsEnum? trussSlopeUnits, 
            Guid? inventoryID, 
            int? numPlies, 
            Guid? materialID, 
            bool? isFlat,
            float? heelHeight
        )
        {
            TrussName = trussName;
            StartLoc = startLoc;
            EndLoc = endLoc;
            TrussSpacing = trussSpacing;
            TrussSpacingSetting = trussSpacingSetting;
            TrussSkewSetting = trussSkewSetting;
            TrussSkew = trussSkew;
            TrussSlopeSetting = trussSlopeSetting;
            TrussSlope = trussSlope;
            TrussSlopeUnits = trussSlopeUnits;
            InventoryID = inventoryID;
            NumPlies = numPlies;
            MaterialID = materialID;
            IsFlat = isFlat;
            HeelHeight = heelHeight;
        }
    }
}

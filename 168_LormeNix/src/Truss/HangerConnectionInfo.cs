/*
 * Holds the settings of a truss carried by a hanger connection as plain fields behind get/set
 * properties: name, start and end locations, spacing, skew, slope, inventory and material
 * identifiers, ply count, flatness and heel height. An instance starts from fixed defaults or is
 * filled from any ITrussUserLoadConnectionInfo, either when it is built or later through Copy.
 * AreSame compares two such objects value by value. Nothing is validated or derived: each property
 * reads or writes its field directly.
 */
using LormeNix.ModeledTruss;
using System;

namespace LormeNix.Truss {
    [Serializable]
    public class HangerConnectionInfo : ITrussUserLoadConnectionInfo, ITrussConnectingGeometryInfo, ITrussCarriedTrussInfo {
        public string TrussName { get { return trussName; } set { trussName = value; } }
        public float StartLoc { get { return startLoc; } set { startLoc = value; } }
        public float EndLoc { get { return endLoc; } set { endLoc = value; } }
        public float TrussSpacing { get { return trussSpacing; } set { trussSpacing = value; } }
        public OddSpacingEnum TrussSpacingSetting { get { return trussSpacingSetting; } set { trussSpacingSetting = value; } }
        public SkewEnum TrussSkewSetting { get { return trussSkewSetting; } set { trussSkewSetting = value; } }
        public float TrussSkew { get { return trussSkew; } set { trussSkew = value; } }
        public SlopeEnum TrussSlopeSetting { get { return trussSlopeSetting; } set { trussSlopeSetting = value; } }
        public float TrussSlope { get { return trussSlope; } set { trussSlope = value; } }
        public SlopeUnitsEnum TrussSlopeUnits { get { return trussSlopeUnits; } set { trussSlopeUnits = value; } }
        public Guid InventoryID { get { return inventoryID; } set { inventoryID = value; } }
        public int NumPlies { get { return numPlies; } set { numPlies = value; } }
        public Guid MaterialID { get { return materialID; } set { materialID = value; } }
        public bool IsFlat { get { return isFlat; } set { isFlat = value; } }
        public float HeelHeight { get { return heelHeight; } set { heelHeight = value; } }

        private string trussName;
        private float startLoc;
        private float endLoc;
        private float trussSpacing;
        private OddSpacingEnum trussSpacingSetting;
        private SkewEnum trussSkewSetting;
        private float trussSkew;
        private SlopeEnum trussSlopeSetting;
        private float trussSlope;
        private SlopeUnitsEnum trussSlopeUnits;
        private Guid inventoryID;
        private int numPlies;
        private Guid materialID;
        private bool isFlat;
        private float heelHeight;

        #region Constructors

        /// <summary>
        /// The defaults describe an unnamed truss with no spacing, skew or slope, odd spacing set
        /// to Start, skew Right, slope Horizontal in pitch units, and empty inventory and material
        /// identifiers.
        /// </summary>
        public HangerConnectionInfo() {
            trussName = "";
            startLoc = 0;
            endLoc = 0;
            trussSpacing = 0.0f;
            trussSpacingSetting = OddSpacingEnum.Start;
            trussSkewSetting = SkewEnum.Right;
            trussSkew = 0.0f;
            trussSlopeSetting = SlopeEnum.Horizontal;
            trussSlope = 0.0f;
            trussSlopeUnits = SlopeUnitsEnum.Pitch;
            inventoryID = Guid.Empty;
            // One ply is the only nonzero numeric default; every location, spacing, skew, slope
            // and height starts at 0.
            numPlies = 1;
            materialID = Guid.Empty;
            isFlat = false;
            heelHeight = 0.0f;
        }

        /// <summary>
        /// Copies all fifteen values through the properties. The source must not be null, and
        /// because it is typed as the interface, any implementation can seed a
        /// HangerConnectionInfo.
        /// </summary>
        public HangerConnectionInfo( ITrussUserLoadConnectionInfo copy ) {
            TrussName = copy.TrussName;
            StartLoc = copy.StartLoc;
            EndLoc = copy.EndLoc;
            TrussSpacing = copy.TrussSpacing;
            TrussSpacingSetting = copy.TrussSpacingSetting;
            TrussSkewSetting = copy.TrussSkewSetting;
            TrussSkew = copy.TrussSkew;
            TrussSlopeSetting = copy.TrussSlopeSetting;
            TrussSlope = copy.TrussSlope;
            TrussSlopeUnits = copy.TrussSlopeUnits;
            InventoryID = copy.InventoryID;
            NumPlies = copy.NumPlies;
            MaterialID = copy.MaterialID;
            IsFlat = copy.IsFlat;
            HeelHeight = copy.HeelHeight;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false at the first value that differs and true only when all fifteen match.
        /// Floats use exact equality, so a StartLoc of 12.0 against 12.0001 counts as different.
        /// The argument must not be null.
        /// </summary>
        public Boolean AreSame( ITrussUserLoadConnectionInfo connectionInfo ) {
            if( TrussName != connectionInfo.TrussName )
                return false;
            if( StartLoc != connectionInfo.StartLoc )
                return false;
            if( EndLoc != connectionInfo.EndLoc )
                return false;
            if( TrussSpacing != connectionInfo.TrussSpacing )
                return false;
            if( TrussSpacingSetting != connectionInfo.TrussSpacingSetting )
                return false;
            if( TrussSkewSetting != connectionInfo.TrussSkewSetting )
                return false;
            if( TrussSkew != connectionInfo.TrussSkew )
                return false;
            if( TrussSlopeSetting != connectionInfo.TrussSlopeSetting )
                return false;
            if( TrussSlope != connectionInfo.TrussSlope )
                return false;
            if( TrussSlopeUnits != connectionInfo.TrussSlopeUnits )
                return false;
            if( InventoryID != connectionInfo.InventoryID )
                return false;
            if( NumPlies != connectionInfo.NumPlies )
                return false;
            if( MaterialID != connectionInfo.MaterialID )
                return false;
            if( IsFlat != connectionInfo.IsFlat )
                return false;
            if( HeelHeight != connectionInfo.HeelHeight )
                return false;
            return true;
        }

        /// <summary>
        /// Overwrites every field of this existing instance from the source, as the copy
        /// constructor does, so other code holding this object keeps its reference and sees the new
        /// values.
        /// </summary>
        public void Copy( ITrussUserLoadConnectionInfo from ) {

            trussName = from.TrussName;
            startLoc = from.StartLoc;
            endLoc = from.EndLoc;
            trussSpacing = from.TrussSpacing;
            trussSpacingSetting = from.TrussSpacingSetting;
            trussSkewSetting = from.TrussSkewSetting;
            trussSkew = from.TrussSkew;
            trussSlopeSetting = from.TrussSlopeSetting;
            trussSlope = from.TrussSlope;
            trussSlopeUnits = from.TrussSlopeUnits;
            inventoryID = from.InventoryID;
            numPlies = from.NumPlies;
            materialID = from.MaterialID;
            isFlat = from.IsFlat;
            heelHeight = from.HeelHeight;
        }
        #endregion
    }
}

using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode.Display
{
    /// <summary>
    /// The bearing plate stresses of a building code as the settings grid shows them: one row per
    /// supporting member kind, each edited in place on the code's BearingPlateStressProperties. The
    /// North American codes add it as a composite of their settings.
    /// </summary>
    public class BearingPlateStressDisplayProperties : DisplayPropertiesBase
    {
        private readonly BearingPlateStressProperties bearingPlateStress;
        private readonly BuildingCodeType code;

        public BearingPlateStressDisplayProperties(BearingPlateStressProperties bearingPlateStress, BuildingCodeType code)
        {
            this.bearingPlateStress = bearingPlateStress;
            this.code = code;
        }

        private bool IsCanadian => code.Family() == BuildingCodeFamily.NBCC;

        private static Stress ToStress(float value)
        {
            return new Stress(value, BuildingCodeUtility.BearingPlateMin, BuildingCodeUtility.BearingPlateMax);
        }

        public override string DisplayPropertyName => Strings.Text(IsCanadian ? BuildingCodeStrings.Category_Bearing_Plate_Stress_Canada : BuildingCodeStrings.Category_Bearing_Plate_Stress);

        public override string DisplayPropertyTypeName => DisplayPropertyName;

        [SortHint(0)]
        [LocDisplayName(BuildingCodeStrings.Property_Bearing_Plate_Stress_Beam_SCL)]
        public Stress BeamSCL
        {
            get { return ToStress(bearingPlateStress.BearingPlateBeamSCL); }
            set { bearingPlateStress.BearingPlateBeamSCL = value.Value; }
        }

        [SortHint(1)]
        [LocDisplayName(BuildingCodeStrings.Property_Bearing_Plate_Stress_Beam_Dimension)]
        public Stress BeamDimension
        {
            get { return ToStress(bearingPlateStress.BearingPlateBeamDimension); }
            set { bearingPlateStress.BearingPlateBeamDimension = value.Value; }
        }

        [SortHint(2)]
        [LocDisplayName(BuildingCodeStrings.Property_Bearing_Plate_Stress_Beam_UDM)]
        public Stress BeamUDM
        {
            get { return ToStress(bearingPlateStress.BearingPlateBeamUDM); }
            set { bearingPlateStress.BearingPlateBeamUDM = value.Value; }
        }

        [SortHint(3)]
        [LocDisplayName(BuildingCodeStrings.Property_Bearing_Plate_Stress_Other)]
        public Stress Other
        {
            get { return ToStress(bearingPlateStress.BearingPlateOther); }
            set { bearingPlateStress.BearingPlateOther = value.Value; }
        }

        [SortHint(4)]
        [LocDisplayName(BuildingCodeStrings.Property_Bearing_Plate_Stress_Plate)]
        public Stress Plate
        {
            get { return ToStress(bearingPlateStress.BearingPlatePlate); }
            set { bearingPlateStress.BearingPlatePlate = value.Value; }
        }

        [SortHint(5)]
        [LocDisplayName(BuildingCodeStrings.Property_Bearing_Plate_Stress_Solid_Wall_Pocket)]
        public Stress SolidWallPocket
        {
            get { return ToStress(bearingPlateStress.BearingPlateSolidWallPocket); }
            set { bearingPlateStress.BearingPlateSolidWallPocket = value.Value; }
        }

        [SortHint(6)]
        [LocDisplayName(BuildingCodeStrings.Property_Bearing_Plate_Stress_Vertical_Member)]
        public Stress VerticalMember
        {
            get { return ToStress(bearingPlateStress.BearingPlateVerticalMember); }
            set { bearingPlateStress.BearingPlateVerticalMember = value.Value; }
        }
    }
}

using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The framing materials part 204's callers read beside the ones of WoodWallMaterialProperties.cs:
    /// pads, sill cripples, the outer studs (square, angled and ripped), temporary sheathing nailers
    /// and thinned members. A kind the wall holds no selection for is framed with the material of
    /// the kind it stands for: pads with packing studs, sill cripples with cripples, outer and
    /// thinned studs with studs, temporary nailers with nailers.
    /// </summary>
    public sealed partial class WoodWallMaterialProperties
    {
        public NonDesignMaterialSelection PadMaterialPicker => Get(WoodWallMaterialSelectionType.PadMaterialPicker) ?? PackingStudMaterialPicker;

        public NonDesignMaterialSelection SillCrippleMaterialPicker => Get(WoodWallMaterialSelectionType.SillCrippleMaterialPicker) ?? CrippleMaterialPicker;

        public NonDesignMaterialSelection OuterStudMaterialSelector => Get(WoodWallMaterialSelectionType.OuterStudMaterialPicker) ?? StudMaterialPicker;

        public NonDesignMaterialSelection AngledOuterStudMaterialSelector => Get(WoodWallMaterialSelectionType.AngledOuterStudMaterialPicker) ?? OuterStudMaterialSelector;

        public NonDesignMaterialSelection RippedOuterStudMaterialSelector => Get(WoodWallMaterialSelectionType.RippedOuterStudMaterialPicker) ?? OuterStudMaterialSelector;

        public NonDesignMaterialSelection TemporarySheathingNailerPicker => Get(WoodWallMaterialSelectionType.TemporarySheathingNailerPicker) ?? NailerMaterialPicker;

        public NonDesignMaterialSelection ThinnedMaterialPicker => Get(WoodWallMaterialSelectionType.ThinnedMaterialPicker) ?? StudMaterialPicker;
    }
}

using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The wall settings part 204's wood wall reads beside the ones of WoodWallProperties.cs: its
    /// studs' material, the splice settings its plate rows share, the alternate ladder junction
    /// template, whether it is a portal's cripple wall, the bracing notch, its top height as shown,
    /// the height of its loose plates and whether its sheathing sits in the cladding gap.
    /// </summary>
    public partial class WoodWallProperties
    {
        /// <summary>The material of the wall's studs (MaterialProperties.StudMaterialPicker).</summary>
        public NonDesignMaterialSelection StudMaterialSelector => MaterialProperties?.StudMaterialPicker;

        /// <summary>The splice settings shared by the wall's top and bottom plate rows (no least splice offsets on a new wall).</summary>
        public PerWallPlateProperties PerWallPlateProps { get; set; } = PerWallPlateProperties.Intern(new PerWallPlateProperties(0f, 0f));

        /// <summary>The library ladder template a junction is framed from when its own ladder does not fit (none chosen on a new wall).</summary>
        public JunctionTemplateSelection AlternateLadderTemplateSelection { get; set; } = JunctionTemplateSelection.NewInstance();

        /// <summary>True for the short wall a portal frame stands on (drawn with the cripples).</summary>
        public bool IsPortalCrippleWall { get; set; }

        /// <summary>The depth the studs are notched for let-in bracing (none on a new wall).</summary>
        public float NotchForBracing { get; set; }

        /// <summary>True when the sheathing lies inside the cladding gap, so the gap left is the cladding gap less the sheathing.</summary>
        public bool SheathingInsideCladdingGap { get; set; }

        /// <summary>The wall's top height as its settings show it.</summary>
        public float DisplayTopHeight => TopHeight;

        /// <summary>
        /// The height of the plates that ship loose with the wall rather than fixed in the panel:
        /// a loose very top plate and a loose very bottom plate, each its material's thickness
        /// (the material's width, as a plate lies).
        /// </summary>
        public float TotalLoosePlateHeight
        {
            get
            {
                float height = 0f;
                if (TopPlateProps != null && TopPlateProps.HasLooseOuterPlate)
                    height += PlateThickness(MaterialProperties?.VeryTopPlateMaterialPicker);
                if (BottomPlateProps != null && BottomPlateProps.HasLooseOuterPlate)
                    height += PlateThickness(MaterialProperties?.VeryBottomPlateMaterialPicker);
                return height;
            }
        }

        private static float PlateThickness(NonDesignMaterialSelection material)
        {
            IMaterial instance = material?.SelectedInstanceMaterial;
            return instance == null ? 0f : Daldaren.Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(instance);
        }

        /// <summary>
        /// What the wall's junctions do with a fixed ladder that the studs there can not make:
        /// leave it as framed (a new wall's choice), or shift the studs into a true frame.
        /// </summary>
        public JunctionFixedLadderNotCreatedOptions JunctionLadderNotCreate { get; set; }

        private void CopyWallFrom(WoodWallProperties source)
        {
            PerWallPlateProps = source.PerWallPlateProps;
            AlternateLadderTemplateSelection = source.AlternateLadderTemplateSelection;
            IsPortalCrippleWall = source.IsPortalCrippleWall;
            NotchForBracing = source.NotchForBracing;
            SheathingInsideCladdingGap = source.SheathingInsideCladdingGap;
            JunctionLadderNotCreate = source.JunctionLadderNotCreate;
            CopyWallLoadingFrom(source);
        }
    }
}

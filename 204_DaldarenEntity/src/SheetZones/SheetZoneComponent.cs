using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// The sheet zone's part as a wood wall component: where it is built among the wall's
    /// components, its breaking, its copy and its material.
    /// </summary>
    internal partial class SheetZone
    {
        /// <summary>
        /// Sheets are laid after the wall's framing (plates 100-200, openings and critical studs
        /// 600-650, end studs 900), so the framing's vertical members can nail them, and before
        /// what is built against the sheets or their seams: gang boxes (2005), nailer critical
        /// studs (2020), manual pieces (2050), seam blocking (2150) and blocking (2200), which
        /// skip the sheet zones below them.
        /// </summary>
        public override int SortValue => 2000;

        /// <summary>A wall break splits the zone (it distributes itself on a break).</summary>
        public override bool CanBeBroken => true;

        public override bool CanBeAutoBroken => true;

        public override IEntity CreateCopy()
        {
            return new SheetZone(this);
        }

        /// <summary>
        /// Only the sheets (sheathing panels) take a new material: the zone's primary sheet
        /// material, from the replacement's inventory list and material. A zone with no sheet
        /// material keeps none.
        /// </summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
            if (memberType != MemberType.SheathingPanel || replacementMaterial == null || Properties?.PrimaryMaterialPicker == null)
                return;
            NonDesignMaterialSelection sheetMaterial = NonDesignMaterialSelection.NewInstance(Properties.PrimaryMaterialPicker,
                replacementMaterial.SelectedInventoryConsiderList, replacementMaterial.SelectedInventoryMaterial);
            Properties = new SheetZoneProperties(Properties, SheetZoneProperties.Property.PrimaryMaterial, sheetMaterial);
        }
    }
}

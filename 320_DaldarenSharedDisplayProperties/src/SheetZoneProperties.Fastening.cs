namespace Daldaren.Shared.DisplayProperties
{
    // The primary layer's fastener set-out and the rebated bracing, as the structure integration
    // (part 185) and the point and panel reports (part 186) read them of a zone's settings.
    public partial class SheetZoneProperties
    {
        /// <summary>
        /// The nailing of the zone's sheets: the sheathing region of the zone's wall nailing
        /// template, else the region its panel fastener gives; null without a template.
        /// </summary>
        private NailingRegionProperties SheathingNailing
        {
            get
            {
                WallNailingLibraryTemplate template = SelectedWallNailingLibraryTemplate;
                if (template == null)
                {
                    return null;
                }
                return template.GetContainedNailingRegionPropertiesOfType(global::Daldaren.ServiceInterfaces.PanelNailingLibraryPropertiesType.Sheathing)
                    ?? template.GetContainedNailingRegionPropertiesOfType(global::Daldaren.ServiceInterfaces.PanelNailingLibraryPropertiesType.Panel);
            }
        }

        /// <summary>The most spacing of the primary layer's fasteners along the sheets' edges (0 without nailing).</summary>
        public float PerimeterSpacingPrimary => SheathingNailing?.EdgeFastening.MaxNailSpacing ?? 0f;

        /// <summary>The most spacing of the primary layer's fasteners in the sheets' field (0 without nailing).</summary>
        public float InteriorSpacingPrimary => SheathingNailing?.FieldFastening.MaxNailSpacing ?? 0f;

        /// <summary>The gap kept at each end of the primary layer's lines of fasteners (0 without nailing).</summary>
        public float FastenerEndGapPrimary => SheathingNailing?.EdgeFastening.FastenerEndGap ?? 0f;

        /// <summary>The rows of fasteners along the sheets' edges (0 without nailing).</summary>
        public int RowCount => SheathingNailing?.EdgeFastening.DesiredRowCount ?? 0;

        /// <summary>True for a bracing zone whose sheets sit in a rebate of the framing.</summary>
        public bool RebateBracing => IsZoneRebated &&
            (ZoneType == SheetZoneType.Bracing || ZoneType == SheetZoneType.ShearBracing || ZoneType == SheetZoneType.ShearBraceSheet);
    }
}

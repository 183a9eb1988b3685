namespace Daldaren.Shared.DisplayProperties
{
    public partial class SheetZoneProperties
    {
        /// <summary>A copy of the settings (new settings when there are none).</summary>
        public SheetZoneProperties(SheetZoneProperties source)
        {
            if (source != null)
                CopyFrom(source);
        }

        /// <summary>
        /// The zone's sheathing fastener: the panel fastener of the wall nailing template chosen
        /// for the zone (null when none is chosen). Part 204 builds a wall's nailing regions from
        /// its zone settings with it (NailingRegionProperties.New(zone, type, name)).
        /// </summary>
        public static implicit operator SheathingFastenerProperties(SheetZoneProperties zone)
        {
            WallNailingLibraryTemplate template = zone == null ? null : zone.SelectedWallNailingLibraryTemplate;
            if (template == null || template.PanelNailingProperties == null)
            {
                return null;
            }
            return template.PanelNailingProperties.Properties as SheathingFastenerProperties;
        }
    }
}

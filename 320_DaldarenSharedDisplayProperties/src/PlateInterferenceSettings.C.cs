namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The job's plate interference settings part 204's walls read beside the ones of
    /// PlateInterferenceSettings.cs: what a mirrored wall turns with it, the library collection of
    /// interference resolutions its components are resolved by, and whether interfering
    /// components are coloured.
    /// </summary>
    public partial class PlateInterferenceSettings
    {
        /// <summary>True when a mirrored wall's stud layout (and its sheathing's start) is turned with it.</summary>
        public bool ChangeLayoutOnMirrorWall { get; set; }

        /// <summary>True when a mirrored wall's junctions are mirrored with it.</summary>
        public bool MirrorJunctionsOnMirrorWall { get; set; }

        /// <summary>The name of the library collection of interference resolutions the walls' components are resolved by (none: no automatic resolution).</summary>
        public string AutoInterferenceCollection { get; set; }

        /// <summary>True when components that interfere with each other are drawn in the interference colours.</summary>
        public bool PlateInterferenceColorCoding { get; set; }

        private void CopyMirroringFrom(PlateInterferenceSettings source)
        {
            ChangeLayoutOnMirrorWall = source.ChangeLayoutOnMirrorWall;
            MirrorJunctionsOnMirrorWall = source.MirrorJunctionsOnMirrorWall;
            AutoInterferenceCollection = source.AutoInterferenceCollection;
            PlateInterferenceColorCoding = source.PlateInterferenceColorCoding;
        }
    }
}

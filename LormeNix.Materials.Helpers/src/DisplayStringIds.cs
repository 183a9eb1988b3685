namespace LormeNix.Materials.Helpers
{
    /// <summary>
    /// Column captions of the material grids: resource ids that DisplayName attributes carry.
    /// </summary>
    public static class DisplayStringIds
    {
        public const string Description = "LormeNixProperty_Description";
        public const string Manufacturer = "LormeNixProperty_Manufacturer";
        public const string Series = "LormeNixProperty_Series";
        public const string Type = "LormeNixProperty_GeneralHardwareType";
        public const string Weight = "LormeNixProperty_Weight";
    }
}

namespace LormeNix.Defaults
{
    /// <summary>
    /// The names of the standard North American load case templates that a loading standard starts
    /// from (read by part 226 for the office moving loads).
    /// </summary>
    public static class NAStandardLC
    {
        public const string StandardOfficeMovingLoadFloorTemplate = "Office Moving Load Floor";

        public const string StandardOfficeMovingLoadAtticTemplate = "Office Moving Load Attic";
    }
}

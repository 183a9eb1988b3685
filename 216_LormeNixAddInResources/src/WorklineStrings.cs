namespace LormeNix.AddIn.Resources
{
    using LormeNix.Infrastructure.Resources.Strings;

    public static partial class AddInStrings
    {
        /// <summary>
        /// Resolves through the shared Strings service, as the concrete strings do.
        /// </summary>
        public static string Text(WorklineStrings stringID)
        {
            return Strings.Text(stringID);
        }
    }

    /// <summary>
    /// Keys of the work line's texts (part 321's properties and settings name them).
    /// </summary>
    public enum WorklineStrings
    {
        ID_LS_WORKLINELOCALIZATION,
        ID_LS_WORKLINELOCALIZATION_CATEGORY,
        ID_LSCATEGORY_STRING_SETTINGS,
        ID_LSDISPLAYNAME_STRING_DEFAULT_SAME_ELEVATION,
        ID_LSDESCRIPTION_STRING_DEFAULT_SAME_ELEVATION,
        ID_LSDISPLAYNAME_STRING_START_ELEVATION,
        ID_LSDESCRIPTION_STRING_START_ELEVATION,
        ID_LSDISPLAYNAME_STRING_END_ELEVATION,
        ID_LSDESCRIPTION_STRING_END_ELEVATION,
        ID_LSDISPLAYNAME_STRING_ELEVATION_OFFSET,
        ID_LSDESCRIPTION_STRING_ELEVATION_OFFSET,
    }
}

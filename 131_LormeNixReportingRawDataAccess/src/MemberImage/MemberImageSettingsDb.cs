namespace LormeNix.Reporting.RawDataAccess.MemberImage
{
    /// <summary>
    /// Provides some database-based helpers for default member image settings.
    /// </summary>
    public static class MemberImageSettingsDb
    {
        // This constant has to be hard-coded in rather than stored in the db, or else you cant edit the table for development purpose without breaking things.
        public const string MemberImageSettingsTypeId = "MemberImageSettings";
        /// <summary>
        /// Both ids are fixed constants that the schema and type mappings look up by name.
        /// </summary>
        public const string MemberDiagramStyleTypeId = "MemberImageDiagramStyle";

        public static readonly string[] DataTypeNames;

        static MemberImageSettingsDb()
        {
            // Order matches the record types handed to the hierarchy and to the settings DACs.
            DataTypeNames = new[]
            {
                MemberImageSettingsTypeId,
                MemberDiagramStyleTypeId,
            };
        }
    }
}

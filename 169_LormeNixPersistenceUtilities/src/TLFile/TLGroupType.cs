namespace LormeNix.Persistence.Utilities.TLFile
{
    /// <summary>
    /// Whether a truss list item belongs to a package of the list or stands on its own (the
    /// projects shell's truss list import, part 182, imports the packaged ones with their packages).
    /// </summary>
    public enum TLGroupType
    {
        Unpackaged = 0,
        Packaged = 1
    }

    public partial class TLItem
    {
        /// <summary>
        /// Packaged when the item names a package of the list (the Trusses section's third field),
        /// else unpackaged.
        /// </summary>
        public TLGroupType GroupType
        {
            get { return string.IsNullOrWhiteSpace(package) ? TLGroupType.Unpackaged : TLGroupType.Packaged; }
        }
    }
}

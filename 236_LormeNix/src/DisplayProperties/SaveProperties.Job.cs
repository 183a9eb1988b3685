namespace LormeNix.DisplayProperties
{
    public partial class SaveProperties
    {
        /// <summary>
        /// Whether the open job is saved on its own at intervals (part 020 turns it off while an
        /// import runs); on by default.
        /// </summary>
        public bool AutoSave { get; set; } = true;

        /// <summary>
        /// Whether jobs are saved through the portal integration (part 020's save commands).
        /// </summary>
        public bool UsePortalIntegration { get; set; }
    }
}

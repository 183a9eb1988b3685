namespace LormeNix.DisplayProperties
{
    public partial class TalmeRaProperties
    {
        /// <summary>
        /// Whether the TalmeRa service answered when the program last checked it (the program sets
        /// it; off until then). With TalmeRaActive on and this off, part 020 reports the service
        /// unavailable and hands TalmeRa commands to its file commands.
        /// </summary>
        public bool TalmeRaAvailable { get; set; }

        /// <summary>
        /// Whether jobs are uploaded to TalmeRa in the background, so the program waits for the
        /// uploads before it closes (part 020).
        /// </summary>
        public bool UseAsyncUpload { get; set; }

        /// <summary>
        /// Whether a job saved to TalmeRa also keeps its model file in the database (part 020's
        /// job property dialog sets it).
        /// </summary>
        public bool SaveMMDLFileToDB { get; set; }
    }
}

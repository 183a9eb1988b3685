namespace LormeNix.DisplayProperties
{
    public partial class SaveProperties
    {
        private int autoSaveIntervalMinutes = 10;

        /// <summary>
        /// The minutes between two autosave copies of a changed job (at least one; ten by default).
        /// The services' idle work writes the copies (part 020's status bar counts down to the next).
        /// </summary>
        public int AutoSaveIntervalMinutes
        {
            get { return autoSaveIntervalMinutes; }
            set { autoSaveIntervalMinutes = System.Math.Max(1, value); }
        }
    }
}

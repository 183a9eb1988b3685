namespace Daldaren.Shared
{
    /// <summary>
    /// A progress report of a two-level task: the overall stage with its percent, and the step
    /// within it with its own percent (part 082's IFC import; part 020's double progress bar shows it).
    /// </summary>
    public class ProgressChangedArgs
    {
        public ProgressChangedArgs(string majorText, int majorProgress, string minorText, int minorProgress)
        {
            MajorText = majorText;
            MajorProgress = majorProgress;
            MinorText = minorText;
            MinorProgress = minorProgress;
        }

        public string MajorText { get; }

        public int MajorProgress { get; }

        public string MinorText { get; }

        public int MinorProgress { get; }
    }
}

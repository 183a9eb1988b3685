namespace Daldaren.Shared
{
    /// <summary>
    /// A window that shows the progress of long work (part 020's print session form): a percent
    /// from 0 to 100 with its text; any other value hides the indicator.
    /// </summary>
    public interface IProgressBarTool
    {
        void SetProgressBar(int percentComplete, string updateText);
    }
}

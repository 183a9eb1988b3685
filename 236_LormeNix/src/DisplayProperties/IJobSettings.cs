namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Marks display properties that are settings of a job (kept with the job).
    /// </summary>
    public interface IJobSettings : LormeNix.Settings.ICommonJobSettings
    {
    }

    /// <summary>
    /// Marks display properties that are settings of the program (kept for the user).
    /// </summary>
    public interface IProgramSettings
    {
    }

    /// <summary>
    /// Marks display properties that can be saved as a named template (a scheme).
    /// </summary>
    public interface IDisplaySavablePropertiesTemplate
    {
    }
}

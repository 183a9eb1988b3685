namespace Daldaren.Shared
{
    /// <summary>
    /// Marks display properties that are settings of a Daldaren job (kept with the job); they are
    /// job settings of the display properties library as well.
    /// </summary>
    public interface IJobSettings : LormeNix.DisplayProperties.IJobSettings
    {
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Marks display properties that are put back to their defaults when the engineering settings
    /// are reset.
    /// </summary>
    public interface IEngineeringResettableDisplayProperties
    {
    }
}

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

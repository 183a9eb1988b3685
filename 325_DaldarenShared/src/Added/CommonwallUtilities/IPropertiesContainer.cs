namespace Daldaren.Shared
{
    /// <summary>
    /// Something that keeps a kind of settings (a job's common settings) and makes the display
    /// properties of one of them. Written from its callers (part 194's member length reduction).
    /// </summary>
    public interface IPropertiesContainer<TSettings>
    {
        TProperties CreatePropertiesType<TProperties>();
    }
}

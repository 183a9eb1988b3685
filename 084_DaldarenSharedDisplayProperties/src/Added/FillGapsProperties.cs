namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The properties of a fill-gap run, which no part declares. The fill-gap label settings name
    /// it only for the assembly that holds their tool icon; the entity (part 004) and the fill-gap
    /// command (part 088) add the members they read when they come in.
    /// </summary>
    public partial class FillGapsProperties
    {
    }
}

namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// One member at a connection (EngineeredConstruct, part 130); design records key timber groups by it.
    /// </summary>
    public interface IEngineeredConstruct
    {
    }
}

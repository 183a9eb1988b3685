namespace LormeNix.ConnectionDesign.Interfaces
{
    /// <summary>
    /// A connection to design: its supporting and supported constructs (EngineeredConnection, part 130).
    /// Callers hand it on and cast it to that class to read it.
    /// </summary>
    public interface IEngineeredConnection
    {
    }
}

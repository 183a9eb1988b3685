namespace Daldaren.Serialization
{
    /// <summary>
    /// Marks a type that writes itself to a PrimitiveTypeWriter.
    /// </summary>
    public interface ISavable
    {
    }

    /// <summary>
    /// Marks a type that is read back from a PrimitiveTypeReader.
    /// </summary>
    public interface ILoadable
    {
    }
}

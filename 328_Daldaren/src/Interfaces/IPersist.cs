namespace Daldaren.Interfaces
{
    /// <summary>
    /// Marks a type that is saved in a job through SerializeHelper's field-by-field
    /// serialization (GetObjectData and the private deserialization constructor).
    /// </summary>
    public interface IPersist
    {
    }
}

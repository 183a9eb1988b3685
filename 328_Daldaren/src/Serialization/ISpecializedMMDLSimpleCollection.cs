namespace Daldaren.Serialization
{
    /// <summary>
    /// A collection that the model file writes as a plain list of its items (part 204's plate
    /// splits and consolidated material list items).
    /// </summary>
    public interface ISpecializedMMDLSimpleCollection
    {
    }
}

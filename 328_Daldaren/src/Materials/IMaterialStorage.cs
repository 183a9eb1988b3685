namespace Daldaren.Materials
{
    /// <summary>
    /// The store that the materials are loaded from (Storage).
    /// </summary>
    public interface IMaterialStorage
    {
    }
}

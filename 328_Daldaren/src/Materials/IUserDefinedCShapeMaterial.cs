namespace Daldaren.Materials
{
    /// <summary>
    /// A C-shaped (channel) material that the user defined; part 080's members draw it as a C.
    /// </summary>
    public interface IUserDefinedCShapeMaterial : IShapeMaterial
    {
    }
}

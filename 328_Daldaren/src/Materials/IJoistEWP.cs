namespace Daldaren.Materials
{
    /// <summary>
    /// IJoistEWP public interface
    /// </summary>
    public interface IJoistEWP : IRectangularEWP, IShapeMaterial
    {
        /// <summary>
        /// Max material length for specific material instance - no changes allowed
        /// </summary>
        float MaxMaterialLength { get; }
    }
}

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Interface for consumers to clone a material.
    /// </summary>
    public interface ICloneMaterial
    {
        /// <summary>
        /// Clones a material.
        /// </summary>
        /// <param name="name">Name of the new material.</param>
        /// <param name="matCatId">Id of the category the new material.</param>
        /// <param name="shallow">If true, clones the existing material, otherwise, just clone the material.</param>
        /// <returns>The new material.</returns>
        UserDefinedMaterialHandle Clone(string name, System.Guid matCatId, bool shallow = false);
    }
}

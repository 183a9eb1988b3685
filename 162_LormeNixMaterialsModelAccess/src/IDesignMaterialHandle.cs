namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Interface for IDesignMaterialHandle.
    /// </summary>
    public interface IDesignMaterialHandle
    {
        /// <summary>
        /// Materials that carry a collection of design data.
        /// </summary>
        DesignDataCollection DesignDataCollection { get; }
    }
}

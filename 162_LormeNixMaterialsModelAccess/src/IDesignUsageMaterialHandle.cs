using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// This interface is implemented for materials that have a design usage (either a default or change in presentation).
    /// For example, session lumber objects have a default reflecting how they are used (i.e. M, G), but customers
    /// are allowed to change the display only.
    /// </summary>
    public interface IDesignUsageMaterialHandle
    {
        /// <summary>
        /// Gets and sets the design usage.
        /// </summary>
        DesignUsageTypes DesignUsage { get; set; }
    }
}

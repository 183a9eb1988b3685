using System.Collections.Generic;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material that frames a member (lumber, engineered wood, steel).
    /// </summary>
    public interface IMemberMaterial : IMaterial
    {
        float Width { get; }

        float Depth { get; }

        float NominalWidth { get; }

        float NominalDepth { get; }

        /// <summary>
        /// The materials this one is derived from (an odd size from its lumber), or null.
        /// </summary>
        IList<IMaterial> ParentMaterials { get; }

        /// <summary>
        /// The material whose engineering properties this one shares (itself for a plain one).
        /// </summary>
        IMaterial BaseMaterial();
    }
}

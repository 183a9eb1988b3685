using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// A processed material piece, listed for exception reporting (part 180's processed material
    /// controller); its own children are material pieces.
    /// </summary>
    [Serializable]
    public class MaterialPiece : CacheableEntity
    {
    }
}

using System;
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Type of Gable, used for a proper calculation of quantities.
    /// </summary>
    public enum GableCalculationType
    {
        /// <summary>
        /// The piece is not a Gable.
        /// </summary>
        NotAGable = 0,
        /// <summary>
        /// A regular Gable.
        /// </summary>
        RegularGable = 1,
        /// <summary>
        /// A Structural Gable.
        /// </summary>
        StructuralGable = 2,
        /// <summary>
        /// A Louvered Gable.
        /// </summary>
        LouveredGable = 3
    }
}

/*
 * Groups the fasteners of one set: their spacing detail, material and quantity, and four
 * collections of nailing lines.
 */
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.FramingModel
{
    public interface IFastenerSet
    {
        IFastenerSetDetail Detail { get; }
        IMaterial Material { get; }
        int Quanitity { get; }
        /// <summary>
        /// The nailing lines are split two ways, primary or secondary and internal or perimeter,
        /// which gives the four collections.
        /// </summary>
        ICollection<INailingLine> PrimaryInternalNailingLines { get; }
        ICollection<INailingLine> PrimaryPerimeterNailingLines { get; }
        ICollection<INailingLine> SecondaryInternalNailingLines { get; }
        ICollection<INailingLine> SecondaryPerimeterNailingLines { get; }
    }
}

using LormeNix.Materials.Common.Truss;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The fixity of a member, which picks the material settings it takes.
    /// </summary>
    public interface IFixity
    {
        MAT_FIXITY FixityEnumValue { get; }

        float MaxDepth { get; }

        float MaxThickness { get; }

        float MinDepth { get; }

        float MinThickness { get; }

        /// <summary>
        /// The fixity as the catalogue's immutable value.
        /// </summary>
        Fixity ToImmutable();
    }
}

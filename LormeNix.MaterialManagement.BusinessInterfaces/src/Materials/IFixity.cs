using LormeNix.Materials.Common.Truss;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The fixity of a member, which picks the material settings it takes.
    /// </summary>
    public interface IFixity
    {
        MAT_FIXITY FixityEnumValue { get; set; }

        float MaxDepth { get; set; }

        float MaxThickness { get; set; }

        float MinDepth { get; set; }

        float MinThickness { get; set; }

        /// <summary>
        /// The fixity as the catalogue's immutable value.
        /// </summary>
        Fixity ToImmutable();

        /// <summary>
        /// Takes the flags and bounds of another fixity.
        /// </summary>
        void Copy(IFixity from);
    }
}

using LormeNix.Materials.Common.Truss;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The fixity of a member, which picks the material settings it takes.
    /// </summary>
    public interface IFixity
    {
        /// <summary>
        /// The fixity as the catalogue's immutable value.
        /// </summary>
        Fixity ToImmutable();
    }
}

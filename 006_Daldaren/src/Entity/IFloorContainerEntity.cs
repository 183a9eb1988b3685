// The floor container entity as its trusses read it: the floor (IFloorContainer, part 323) with its
// settings, which part 331 holds above part 323 (the truss framing its trusses and their details are
// made with). The floor container entity of this assembly (EntityFloorContainer.dll) is in no file;
// its managers (parts 024, 134) are not in the build.
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    public interface IFloorContainerEntity : IFloorContainer
    {
        /// <summary>
        /// The floor's settings.
        /// </summary>
        FloorContainerProperties Properties { get; }
    }
}

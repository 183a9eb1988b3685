using Daldaren.Shared;
using LormeNix.Settings;

// Entity contracts that no part declares, written from their callers (part 200's adjustable post
// top plate; parts 185 and 204 ask an entity for its material, part 323's fastener row reads an
// additional product's parent), with only the members called.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that reports its material.
    /// </summary>
    public interface IMaterialEntity
    {
        MemberMaterialData GetMaterialData(IPropertiesContainer<ICommonJobSettings> propertiesAccessor);
    }

    /// <summary>
    /// An additional product (a fixing, a fastener) that an entity carries; its parent is the
    /// entity that carries it.
    /// </summary>
    public interface IAdditionalProductEntity : IEntity
    {
    }
}

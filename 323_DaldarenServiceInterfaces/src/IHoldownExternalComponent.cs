using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A holdown assembly attached to a wood wall: it holds its holdowns and the studs it places
    /// beside them, and gives its settings (its holdowns read their clearance from them).
    /// </summary>
    public interface IHoldownExternalComponent : IExternalWoodWallComponent, IEntity, IEntityParent
    {
        HoldownComponentProperties HoldownExternalComponentProperties { get; }

        /// <summary>Which kind of stud of the assembly the given entity is.</summary>
        HoldownAssemblyStudType GetHoldownAssemblyStudType(IEntity entity);

        /// <summary>Takes over the assembly settings an older file kept on its first holdown.</summary>
        void CleanUpHoldownComponentData();
    }
}

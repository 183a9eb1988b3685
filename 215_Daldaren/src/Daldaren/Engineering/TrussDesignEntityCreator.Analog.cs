using System.Collections.Generic;
using System.Linq;

using Daldaren.Entity;
using Daldaren.ServiceInterfaces;

// The entity creator's clean-up of a truss's design entities when its elevation closes (part 204's
// truss header): written from its caller; the rest of the creator is in TrussDesignEntityCreator.cs,
// out of the build until the truss design entities it makes are written.
namespace Daldaren.Engineering
{
    public partial class TrussDesignEntityCreator
    {
        /// <summary>
        /// Empties the analysis member collections of the design members among the entities (and
        /// among the entities they hold), so that nothing of the closed elevation is kept.
        /// </summary>
        public static void ClearAnalogMemberCollections(List<IEntity> designEntities)
        {
            if (designEntities == null)
                return;

            foreach (IEntity entity in designEntities)
            {
                TrussDesignMember member = entity as TrussDesignMember;
                if (member != null)
                    member.AnalogMembers.Clear();

                IEntityContainer container = entity as IEntityContainer;
                if (container != null)
                {
                    foreach (TrussDesignMember inner in container.GetAllEntitiesOfType(typeof(TrussDesignMember), true).OfType<TrussDesignMember>())
                        inner.AnalogMembers.Clear();
                }
            }
        }
    }
}

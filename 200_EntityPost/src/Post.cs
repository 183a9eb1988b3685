using System;
using System.Collections.Generic;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// A post (no part declares it): written from its caller in this part, the adjustable post's
    /// top plate, which takes the post's secondary solid material and has the post for its parent.
    /// </summary>
    [Serializable]
    public class Post : EntityBase, IEntityParent
    {
        private readonly EntityCollection _entities = new EntityCollection();

        /// <summary>
        /// The post's secondary solid material (its top plate's).
        /// </summary>
        public DesignMaterialSelection SecondarySolidDesignMaterial { get; set; }

        public override string EntityName
        {
            get { return EntityTypeName; }
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.MM_Text_Post); }
        }

        /// <summary>
        /// The entities the post holds (its top plate).
        /// </summary>
        public override IEnumerable<IEntity> Entities
        {
            get { return _entities; }
        }

        /// <summary>
        /// A change of an entity the post holds is a change of the post, told to the post's parent.
        /// </summary>
        public void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            Parent?.EntityChanged(this, changeType);
        }
    }
}

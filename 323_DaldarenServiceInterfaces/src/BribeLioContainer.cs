using System;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity of the job that holds levels (a building): its entities are the levels, each an
    /// entity container of the level's entities (part 186's material reports walk a job's
    /// entities two deep through it: container, level, entity).
    /// </summary>
    [Serializable]
    public class BribeLioContainer : EntityParentBase, ILevelContainer
    {
        private readonly EntityCollection levels = new EntityCollection();

        public BribeLioContainer(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>The levels the container holds.</summary>
        public override EntityCollection InternalEntities
        {
            get { return levels; }
        }

        public override IEnumerable<IEntity> Entities
        {
            get { return levels; }
        }

        public override string EntityName
        {
            get { return Name; }
        }

        public override string EntityTypeName
        {
            get { return "Building"; }
        }
    }
}

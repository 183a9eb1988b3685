using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager.References
{
    /// <summary>
    /// The job's container of its job references: the level references of the job find the job
    /// reference they link to among its entities, by the reference's ID (part 186's report
    /// providers look in the job's first container).
    /// </summary>
    [Serializable]
    public class ReferenceContainer : EntityParentBase
    {
        private readonly EntityCollection jobReferences = new EntityCollection();

        public override EntityCollection InternalEntities
        {
            get { return jobReferences; }
        }

        public override IEnumerable<IEntity> Entities
        {
            get { return jobReferences; }
        }

        public override string EntityName
        {
            get { return "References"; }
        }

        public override string EntityTypeName
        {
            get { return "Reference Container"; }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager.References
{
    /// <summary>
    /// What the report providers (part 186) read of a level reference: the kind of entity it
    /// refers to, and the name of the job reference it links to.
    /// </summary>
    public partial class LevelReferenceEntity
    {
        /// <summary>The kind of entity the level reference refers to (its settings').</summary>
        public ReferenceEntityType ReferenceType
        {
            get { return Properties.RefEntityType; }
        }

        /// <summary>
        /// The name of the job reference this level reference links to (LinkedJobRefID) in its
        /// job's reference container; null when the job holds no such reference.
        /// </summary>
        public override string ParentJobReferenceName
        {
            get
            {
                JobReferenceEntity jobReference = ContainingJob?.Entities?.OfType<ReferenceContainer>().FirstOrDefault()?.Entities
                    .OfType<JobReferenceEntity>().FirstOrDefault(ent => ent.ID == LinkedJobRefID);
                return jobReference?.Name;
            }
        }
    }

    public partial class LevelReferenceProperties
    {
        /// <summary>The options whose entities the level reference leaves out of the referenced job.</summary>
        public List<Guid> OptionIDs { get; set; } = new List<Guid>();
    }

    public abstract partial class ProxyEntityBase
    {
        /// <summary>The level reference that holds the proxy, or null.</summary>
        public LevelReferenceEntity ParentLevelRef
        {
            get { return FindParent<LevelReferenceEntity>(); }
        }
    }
}

using System;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager.References
{
    /// <summary>
    /// A level's reference to a level of the job that a job reference names; its entities are the
    /// proxies of the referenced entities.
    /// </summary>
    [Serializable]
    public partial class LevelReferenceEntity : BribeLioReferenceEntity
    {
        public LevelReferenceEntity(string name, Guid linkedJobRefID)
        {
            Name = name;
            LinkedJobRefID = linkedJobRefID;
        }

        public string Name { get; }

        /// <summary>
        /// The ID of the job reference (in the same job) that this level reference links to.
        /// </summary>
        public Guid LinkedJobRefID { get; }

        public LevelReferenceProperties Properties { get; } = new LevelReferenceProperties();

        public override string EntityName
        {
            get { return Name; }
        }

        public override string EntityTypeName
        {
            get { return "Level Reference"; }
        }
    }

    /// <summary>
    /// The settings of a level reference: what kind of entity it refers to.
    /// </summary>
    [Serializable]
    public partial class LevelReferenceProperties
    {
        public Daldaren.Shared.DisplayProperties.ReferenceEntityType RefEntityType { get; set; }
    }
}

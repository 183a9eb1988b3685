using System;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager.References
{
    /// <summary>
    /// A job's reference to another job; the level references of the job link to it by its ID.
    /// </summary>
    [Serializable]
    public class JobReferenceEntity : EntityBase
    {
        public JobReferenceEntity(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The referenced job's file: a full path, or one relative to the folder of the job that
        /// holds the reference (ReferencesManager opens it).
        /// </summary>
        public string FilePath { get; set; }

        public override string EntityName
        {
            get { return Name; }
        }

        public override string EntityTypeName
        {
            get { return "Job Reference"; }
        }
    }
}

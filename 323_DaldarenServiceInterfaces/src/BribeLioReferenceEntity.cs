using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A level's reference to a level of another job (the references add-in's level references
    /// derive from it); the report providers find a level's references by this type.
    /// </summary>
    [Serializable]
    public abstract class BribeLioReferenceEntity : EntityBase
    {
        /// <summary>
        /// The name of the job reference (in the same job) the level reference links to: the base
        /// unit whose level it refers to (part 186's multi-family and job reports).
        /// </summary>
        public abstract string ParentJobReferenceName { get; }
    }
}

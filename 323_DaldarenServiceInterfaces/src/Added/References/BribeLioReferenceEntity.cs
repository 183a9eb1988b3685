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
    }
}

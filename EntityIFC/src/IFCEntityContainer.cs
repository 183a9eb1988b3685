using System;
using Daldaren.ServiceInterfaces;

namespace EntityIFC
{
    /// <summary>
    /// The container of the entities brought into a job from an IFC file, named after the file: a
    /// reference to another program's model, not part of the job's own model (the report filters
    /// leave it out of the members they list).
    /// </summary>
    [Serializable]
    public class IFCEntityContainer : EntityBase
    {
        public IFCEntityContainer(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string EntityName
        {
            get { return Name; }
        }

        public override string EntityTypeName
        {
            get { return "IFC Entities"; }
        }
    }
}

using System.Collections;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A collection of entities as part 204's junction mapping walks it (the junctions and outer
    /// stud assemblies a job load queued).
    /// </summary>
    public interface IEntityCollection : IEnumerable
    {
        int Count { get; }
    }

    public partial class EntityCollection : IEntityCollection
    {
    }
}

using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;

// The hits of a hit test and the selection (written from part 190's callers; no part declares it).
namespace Daldaren.Shared
{
    /// <summary>
    /// A list of hit test details: the hits of a test, or the job's selection.
    /// </summary>
    public partial class HitTestDetailCollection : List<HitTestDetail>
    {
        /// <summary>
        /// The first detail of the entity (part 193 finds itself in the selection), or null.
        /// </summary>
        public HitTestDetail Find(object entity)
        {
            return this.FirstOrDefault(detail => ReferenceEquals(detail.Entity, entity));
        }

        public HitTestDetail GetAt(int index)
        {
            return this[index];
        }

        /// <summary>
        /// The entities hit that are of the given type, each once.
        /// </summary>
        public IEnumerable<T> GetAllOfType<T>()
        {
            return this.Select(detail => detail.Entity).OfType<T>().Distinct();
        }

        /// <summary>
        /// The details whose entity is of the given type, in order.
        /// </summary>
        public HitTestDetailCollection GetAllOfType(System.Type type)
        {
            var details = new HitTestDetailCollection();
            details.AddRange(this.Where(detail => type.IsInstanceOfType(detail.Entity)));
            return details;
        }

        /// <summary>
        /// The details whose entity is of any of the given types, in order (part 323's error
        /// resolve commands count the messages and interferences selected).
        /// </summary>
        public HitTestDetailCollection GetAllOfTypes(params System.Type[] types)
        {
            var details = new HitTestDetailCollection();
            details.AddRange(this.Where(detail => types.Any(type => type.IsInstanceOfType(detail.Entity))));
            return details;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

// The option group collection as a truss file carries it (part 185 writes a collection of the one
// group chosen beside the trusses): written from that call, no part held a class of the interface.
namespace Daldaren.ServiceInterfaces.UniversalTrussGrouping
{
    /// <summary>
    /// A named collection of option groups; the groups that are entities are also its entities.
    /// </summary>
    [Serializable]
    public class OptionGroupCollection : IOptionGroupCollection
    {
        private readonly List<IOptionGroup> optionGroups;

        private OptionGroupCollection(string entityName, IEnumerable<IOptionGroup> groups)
        {
            EntityName = entityName;
            optionGroups = (groups ?? Enumerable.Empty<IOptionGroup>()).Where(g => g != null).ToList();
        }

        /// <summary>A collection under the name given holding the groups given, in their order.</summary>
        public static OptionGroupCollection CreateOptionGroupCollection(string entityName, IEnumerable<IOptionGroup> groups)
        {
            return new OptionGroupCollection(entityName, groups);
        }

        public string EntityName { get; }

        public EntityCollection Entities
        {
            get
            {
                var entities = new EntityCollection();
                foreach (IEntity entity in optionGroups.OfType<IEntity>())
                {
                    entities.Add(entity);
                }
                return entities;
            }
        }

        public IEnumerable<IOptionGroup> OptionGroups
        {
            get { return optionGroups; }
        }
    }
}

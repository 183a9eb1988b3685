using System;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A truss type by the name a truss was saved under before entity types: the roof entity type
    /// of that name.
    /// </summary>
    public class TrussTypeDefinition
    {
        public TrussTypeDefinition(string name, Guid entityTypeID)
        {
            Name = name;
            EntityTypeID = entityTypeID;
        }

        public string Name { get; }

        public Guid EntityTypeID { get; }
    }

    public class TrussTypeDefinitionCollection : Collection<TrussTypeDefinition>
    {
        /// <summary>The organization's roof entity types as truss types.</summary>
        public static TrussTypeDefinitionCollection DefinedTrussTypes
        {
            get
            {
                var types = new TrussTypeDefinitionCollection();
                foreach (EntityType type in EntityTypingUtility.RoofEntityTypes)
                    types.Add(new TrussTypeDefinition(type.Name, type.ID));
                return types;
            }
        }

        /// <summary>The type of the name (case aside); null when none has it.</summary>
        public TrussTypeDefinition Find(string name)
        {
            return this.FirstOrDefault(type => string.Equals(type.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}

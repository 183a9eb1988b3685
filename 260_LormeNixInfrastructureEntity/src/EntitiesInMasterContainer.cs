/*
 * Serializable snapshot of a set of entities with their entity type and parent types. Types are
 * held as assembly-qualified name strings and turned back into Type objects by Type.GetType on
 * every read of EntityType or ParentTypes, which yields null for a name that cannot be resolved in
 * the reading process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Infrastructure.Entity
{
    [Serializable]
    public class EntitiesInMasterContainer
    {
        private string[] _parentTypeNames;
        private string _entityTypeName;
        private object[] _entities;

        #region ctor

        public EntitiesInMasterContainer(Type entityType, IEnumerable<Type> parentTypes, IEnumerable entities)
        {
            _entityTypeName = entityType.AssemblyQualifiedName;
            _parentTypeNames = parentTypes.Select(type => type.AssemblyQualifiedName).ToArray();
            // ToArray makes a new array, so items added to the source sequence later are not seen.
            _entities = entities.Cast<object>().ToArray();
        }

        #endregion

        public Type[] ParentTypes
        {
            get
            {
                return ParentTypeNames.Select(typeName => Type.GetType(typeName)).ToArray();
            }
        }

        public Type EntityType
        {
            get
            {
                return Type.GetType(EntityTypeName);
            }
        }

        public IEnumerable<Object> Entities
        {
            get
            {
                return _entities;
            }
        }

        public string[] ParentTypeNames
        {
            get { return _parentTypeNames; }
        }

        public string EntityTypeName
        {
            get { return _entityTypeName; }
        }
    }
}

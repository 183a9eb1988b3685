/*
 * Groups, for one entity, the entities associated with it, bucketed by runtime type in a MultiMap
 * so callers can read one kind at a time or all of them. A set of style names can be attached next
 * to the associations.
 */
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    public class EntityAssociations
    {
        private MultiMap<Type, IDataMoverIntegration> _associations;
        private IDataMoverIntegration _entity;
        private HashSet<string> _styleNames;

        /// <summary>
        /// Builds a new list on each read, so changes to the returned list do not reach the stored
        /// associations.
        /// </summary>
        public IList<IDataMoverIntegration> AssociatedEntities
        {
            get
            {
                List<IDataMoverIntegration> entities = new List<IDataMoverIntegration>();
                foreach (Type key in _associations.Keys)
                {
                    entities.AddRange(_associations[key]);
                }
                return entities;
            }
        }

        /// <summary>
        /// The constructor does not set this, so it stays null until assigned; the setter replaces
        /// the whole set.
        /// </summary>
        public HashSet<string> StyleNames
        {
            get { return _styleNames; }
            set { _styleNames = value; }
        }

        public IDataMoverIntegration Entity
        {
            get { return _entity; }
        }

        public EntityAssociations(IDataMoverIntegration entity)
        {
            _entity = entity;
            _associations = new MultiMap<Type, IDataMoverIntegration>();
        }

        public void AddAssociation(IDataMoverIntegration associatedEntity)
        {
            if (associatedEntity != null)
            {
                // Keyed by exact runtime type, so a subclass instance lands under its own type and
                // is not returned when its base type is requested.
                Type type = associatedEntity.GetType();
                _associations.Add(type, associatedEntity);
            }
        }

        public void AddAssociationRange(IEnumerable<IDataMoverIntegration> associatedEntities)
        {
            // A null sequence is ignored, and null items are dropped by AddAssociation.
            if (associatedEntities != null)
            {
                foreach (IDataMoverIntegration entity in associatedEntities)
                {
                    AddAssociation(entity);
                }
            }
        }

        public IEnumerable<IDataMoverIntegration> RetrieveAssociationsByType(Type type)
        {
            IEnumerable<IDataMoverIntegration> result;
            // Returns null, not an empty sequence, when the type is null or has no bucket.
            if (type != null && _associations.TryGetValues(type, out result))
            {
                return result;
            }
            return null;
        }

        public bool ContainsType(Type type)
        {
            // Counts by exact runtime type, matching how AddAssociation keys its entries.
            return _associations.GetCount(type) > 0;
        }
    }
}

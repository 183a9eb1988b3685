using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessEntities
{
    /// <summary>
    /// Cacheable business entity that DataMover needs to integrate with.
    /// </summary>
    [Serializable]
    public class CacheableDataMoverEntity : CacheableEntity, IDataMoverIntegration
    {
        /// <summary>
        /// The id constructor is for ids that already exist, such as those read from the database.
        /// </summary>
        public CacheableDataMoverEntity(Guid id) : base(id)
        {
        }

        public CacheableDataMoverEntity()
        {
        }

        /// <summary>
        /// Gets the ID of the entity.
        /// </summary>
        #region IDataMoverIntegration Members

        public Guid EntityId
        {
            // The same export contract as BaseDataMoverEntity, but on the cacheable base, so both
            // hierarchies integrate with DataMover alike.
            get { return Id; }
        }

        /// <summary>
        /// The ID is the table primary key.  Must never be changed.
        /// </summary>
        public SqlBinary EntityTimeStamp
        {
            get { return TimeStamp; }
            set { TimeStamp = value; }
        }

        /// <summary>
        /// Client-allocated entities are considered user-defined. (Identified by client-managed ID generation)
        /// </summary>
        public virtual bool IsUserDefined
        {
            // Always true here; BaseLormeNixOwnedEntity overrides this to store a real value.
            get { return true; }
            set { } // By default do nothing
        }

        /// <summary>
        /// The human-readable display name of the entity.  This is only used for export to XML.
        /// We append this value to the XML element as a reference and to preserve the XML ordering/hierarchy should it change.
        /// </summary>
        public virtual string EntityDisplayName
        {
            get { return string.Empty; }
            set { } // By default do nothing
        }

        /// <summary>
        /// Saves the business entity to xml element
        /// </summary>
        /// <param name="writer">Xml element to save to</param>
        public virtual void SaveToXml(System.Xml.XmlWriter writer)
        {
        }

        /// <summary>
        /// Loads the business entity from xml element
        /// </summary>
        /// <param name="node">Object containing the business entity to be loaded</param>
        public virtual bool LoadXml(System.Xml.XmlNode node)
        {
            // False tells callers that this base type loads nothing from XML.
            return false;
        }

        /// <summary>
        /// Gets the Ids of the entities related to this entity with a dependency on the order they appear in the list.
        /// Used to aid in export (XML serialisation).
        /// </summary>
        /// <returns>null</returns>
        public virtual IList<Guid> GetSortedRelationIds()
        {
            // Null means no ordered relations, and callers must not assume a list is returned.
            return null;
        }

        /// <summary>
        /// Loads the related entities retrieved by GetSortedRelationIds()
        /// </summary>
        public virtual void LoadRelations(IList<IDataMoverIntegration> relations)
        {
        }
        #endregion
    }
}

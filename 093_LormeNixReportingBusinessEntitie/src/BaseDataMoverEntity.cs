using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessEntities
{
    /// <summary>
    /// Business entity that DataMover needs to integrate with.
    /// </summary>
    [Serializable]
    public class BaseDataMoverEntity : BaseEntity, IDataMoverIntegration
    {
        /// <summary>
        /// Constructor taking a GUID id.
        /// </summary>
        /// <param name="id">The id to use.</param>
        public BaseDataMoverEntity(Guid id) : base(id)
        {
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BaseDataMoverEntity()
        {
        }

        /// <summary>
        /// Gets the ID of the entity.
        /// </summary>
        #region IDataMoverIntegration Members

        public Guid EntityId
        {
            // Returns the inherited Id unchanged, so the export key is always the entity's own
            // primary key.
            get { return Id; }
        }

        /// <summary>
        /// The ID is the table primary key.  Must never be changed.
        /// </summary>
        public SqlBinary EntityTimeStamp
        {
            // Reads and writes the inherited TimeStamp directly, so a value set here is the one
            // used for optimistic concurrency.
            get { return TimeStamp; }
            set { TimeStamp = value; }
        }

        /// <summary>
        /// Client-allocated entities are considered user-defined. (Identified by client-managed ID generation)
        /// </summary>
        public virtual bool IsUserDefined
        {
            // Base entities always report user-defined; the setter discards any value so loaders
            // can call it without effect.
            get { return true; }
            set { } // By default do nothing
        }

        /// <summary>
        /// The human-readable display name of the entity.  This is only used for export to XML.
        /// We append this value to the XML element as a reference and to preserve the XML ordering/hierarchy should it change.
        /// </summary>
        public virtual string EntityDisplayName
        {
            // An empty string means no display name is written; subclasses override to supply one.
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
            // Returning false signals that nothing was loaded, so callers treat a base entity as
            // not importable from XML.
            return false;
        }

        /// <summary>
        /// Gets the Ids of the entities related to this entity with a dependency on the order they appear in the list.
        /// Used to aid in export (XML serialisation).
        /// </summary>
        /// <returns>null</returns>
        public virtual IList<Guid> GetSortedRelationIds()
        {
            // Null rather than an empty list means "no relations"; callers must check for null
            // before iterating.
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

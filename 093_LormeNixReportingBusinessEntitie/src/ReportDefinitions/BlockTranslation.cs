using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    /// <summary>
    /// Represents an implementation of IDataMoverIntegration for a report block translation.
    /// </summary>
    public class BlockTranslation : IDataMoverIntegration, ICloneable
    {
        /// <summary>
        /// Wraps a ReportTranslation for DataMover. Every member except EntityDisplayName
        /// dereferences it, so it must not be null.
        /// </summary>
        private ReportTranslation _translation;

        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockTranslation"/> class.
        /// </summary>
        /// <param name="translation">A report translation.</param>
        public BlockTranslation(ReportTranslation translation)
        {
            _translation = translation;
        }

        #endregion        

        #region Properties

        /// <summary>
        /// Gets the report translation.
        /// </summary>
        /// <value>The report translation.</value>
        public ReportTranslation Translation
        {
            get { return _translation; }
        }

        #endregion

        #region Implementation of IDataMoverIntegration

        /// <summary>
        /// Gets or sets the display name of the entity.
        /// Used by the MergeData command.
        /// </summary>
        /// <value>The display name of the entity.</value>
        public string EntityDisplayName
        {
            get
            {
                // Always empty; the setter discards the value.
                return string.Empty;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets the Guid identifier of the entity.
        /// Gets by forwarding the request to the underlying report translations.        
        /// </summary>        
        /// <value>The id.</value>
        public virtual Guid EntityId
        {
            get { return _translation.Id; }
        }

        /// <summary>
        /// Gets or sets the timestamp of the entity.
        /// Used by the MergeData command.
        /// </summary>
        /// <value>The timestamp of the entity.</value>
        public virtual SqlBinary EntityTimeStamp
        {
            get { return _translation.TimeStamp; }
            set { _translation.TimeStamp = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is user defined.
        /// Used by the MergeData command.
        /// </summary>
        /// <value>Whether this instance is user defined.</value>
        public bool IsUserDefined
        {
            get
            {
                // Reads and writes go straight to the wrapped translation, so the flag is shared
                // with it.
                return _translation.IsUserDefined;
            }

            set
            {
                _translation.IsUserDefined = value;
            }
        }

        /// <summary>
        /// Asks this instance to save its unique key to the
        /// given writer. Runs validation.
        /// Overidden to defer requests to the report translation.
        /// </summary>        
        /// <param name="writer">The writer.</param>
        public virtual void SaveToXml(XmlWriter writer)
        {
            // The XML format is the one ReportTranslation defines; this class adds no element of
            // its own.
            _translation.SaveToXml(writer);
        }

        /// <summary>
        /// Asks this instance to retrieve its unique identifier from the
        /// given XML node.
        /// </summary>
        /// <param name="node">The XML node.</param>
        /// <returns>True if the origin id, as read from the required properties,
        /// is found.</returns>
        public virtual bool LoadXml(XmlNode node)
        {
            return _translation.LoadXml(node);
        }

        /// <summary>
        /// Gets the sorted child relation ids.
        /// Forwards the request to the underlying report translation.
        /// </summary>
        /// <returns>A list of child relations ids.</returns>
        public virtual IList<Guid> GetSortedRelationIds()
        {
            return _translation.GetSortedRelationIds();
        }

        /// <summary>
        /// Loads the relations required by this instance.
        /// Forwards the request to the underlying report block translation.
        /// </summary>
        /// <param name="relations">An array of relations.</param>
        public virtual void LoadRelations(IList<IDataMoverIntegration> relations)
        {
            _translation.LoadRelations(relations);
        }
        #endregion  
      
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // The translation is cloned, so the copy wraps a separate ReportTranslation.
            return new BlockTranslation(_translation.Clone() as ReportTranslation);
        }
    }
}

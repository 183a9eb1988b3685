using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// A standard implementation of special reporting settings that can be relocated using DataMover.
    /// </summary>
    public abstract class SpecializedReportingSettings : IDataMoverIntegration, ICloneable
    {
        /// <summary>
        /// Derived classes must assign Settings before any DataMover member is used. Every member
        /// below except EntityDisplayName dereferences it.
        /// </summary>
        private ReportingSettings _settings;

        #region Construction & Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="SpecializedReportingSettings"/> class.
        /// </summary>
        protected SpecializedReportingSettings()
        {
        }

        #endregion

        public abstract object Clone();

        #region Properties

        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>The settings.</value>
        public ReportingSettings Settings
        {
            get { return _settings; }
            protected set { _settings = value; }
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
        /// Gets the Guid identifier of the entity. Gets by forwarding the request to the underlying report setting.
        /// </summary>        
        /// <value>The id.</value>
        public virtual Guid EntityId
        {
            get { return _settings.Id; }
        }

        /// <summary>
        /// Gets or sets the timestamp of the entity.
        /// Used by the MergeData command.
        /// </summary>
        /// <value>The timestamp of the entity.</value>
        public virtual SqlBinary EntityTimeStamp
        {
            get
            {
                return _settings.TimeStamp;
            }
            set
            {
                _settings.TimeStamp = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is user defined.
        /// Used by the MergeData command.
        /// </summary>
        /// <value>Whether this instance is user defined.</value>
        public virtual bool IsUserDefined
        {
            // Derived from OwnerType: anything other than FactoryDefault counts as user defined.
            // The setter has no effect.
            get { return _settings.OwnerType != ReportingSettingsOwnerType.LormeNix; }
            set { }
        }

        /// <summary>
        /// Asks this instance to save its unique key to the given writer. Runs validation.
        /// Overidden to defer requests to the report setting.
        /// </summary>        
        /// <param name="writer">The writer.</param>
        public virtual void SaveToXml(XmlWriter writer)
        {
            // Writing, loading and relation handling all go to the wrapped settings, so the XML
            // format is the one ReportingSettings defines.
            _settings.SaveToXml(writer);
        }

        /// <summary>
        /// Asks this instance to retrieve its unique identifier from the given XML node.
        /// </summary>
        /// <param name="node">The XML node.</param>
        /// <returns>True if the origin id, as read from the required properties, is found.</returns>
        public virtual bool LoadXml(XmlNode node)
        {
            return _settings.LoadXml(node);
        }

        /// <summary>
        /// Gets the sorted child relation ids.
        /// Forwards the request to the underlying report settings,
        /// </summary>
        /// <returns>A list of child relations ids.</returns>
        public virtual IList<Guid> GetSortedRelationIds()
        {
            return _settings.GetSortedRelationIds();
        }

        /// <summary>
        /// Loads the relations required by this instance. Forwards the request to the underlying report setting.
        /// </summary>
        /// <param name="relations">An array of relations.</param>
        public virtual void LoadRelations(IList<IDataMoverIntegration> relations)
        {
            _settings.LoadRelations(relations);
        }
        #endregion
    }
}

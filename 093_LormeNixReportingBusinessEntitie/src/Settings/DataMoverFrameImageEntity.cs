/*
 * Base for data mover wrappers around frame image entities. It holds the wrapped entity and its
 * settings context and leaves naming, identity, dependencies, saving and cloning to subclasses. It
 * supplies fixed defaults for the rest of the integration interface.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    public abstract class DataMoverFrameImageEntity : IDataMoverIntegration, ICloneable
    {
        protected TopXmlEntity _frameImageEntity;
        protected FrameImageSettingsContext _context;

        public abstract bool TryGetDependencyIds(out Dictionary<object, Type> dependencyIds);
        public abstract string EntityDisplayName { get; set; }
        public abstract Guid EntityId { get; }
        public abstract object Clone();
        public abstract void SaveToXml(System.Xml.XmlWriter writer);

        protected DataMoverFrameImageEntity(TopXmlEntity frameImageEntity, FrameImageSettingsContext context)
        {
            _frameImageEntity = frameImageEntity;
            _context = context;
        }

        public TopXmlEntity FrameImageEntity
        {
            get { return _frameImageEntity; }
        }
        public FrameImageSettingsContext Context
        {
            get { return _context; }
        }
        
        /// <summary>
        /// No timestamp is carried: the getter returns null and assigned values are discarded.
        /// </summary>
        public virtual SqlBinary EntityTimeStamp
        {
            get { return null; }
            set{}
        }

        /// <summary>
        /// Reads and writes the flag directly on the wrapped entity, so subclasses need not repeat
        /// it.
        /// </summary>
        public virtual bool IsUserDefined 
        {
            get { return _frameImageEntity.IsUserDefined; }
            set { _frameImageEntity.IsUserDefined = value; }
        }

        public virtual IList<Guid> GetSortedRelationIds()
        {
            return null;
        }

        public virtual void LoadRelations(IList<IDataMoverIntegration> relations)
        {
        }

        /// <summary>
        /// Loading from XML is not supported through these wrappers and always throws.
        /// </summary>
        public virtual bool LoadXml(System.Xml.XmlNode node)
        {
            throw new NotSupportedException();
        }
    }
}

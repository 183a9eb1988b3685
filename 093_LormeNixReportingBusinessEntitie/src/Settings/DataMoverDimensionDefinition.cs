/*
 * Wraps a dimension definition for the data mover, passing its name and id through to the wrapped
 * object and writing it through the frame image settings context. It is a leaf that reports no
 * dependencies.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    public class DataMoverDimensionDefinition : DataMoverFrameImageEntity
    {
        private readonly DimensionDefinitionObject _dimensionDefinition;

        public DataMoverDimensionDefinition(DimensionDefinitionObject dimensionDefinition, FrameImageSettingsContext context)
            : base(dimensionDefinition, context)
        {
            _dimensionDefinition = dimensionDefinition;
        }

        public override string EntityDisplayName
        {
            get { return _dimensionDefinition.Name; }
            set { _dimensionDefinition.Name = value; }
        }

        public override Guid EntityId
        {
            get { return _dimensionDefinition.Id; }
        }

        /// <summary>
        /// The out dictionary is null rather than empty, so callers must check the false result
        /// before using it.
        /// </summary>
        public override bool TryGetDependencyIds(out Dictionary<object, Type> dependencyIds)
        {
            dependencyIds = null;
            return false;
        }

        public override void SaveToXml(System.Xml.XmlWriter writer)
        {
            _dimensionDefinition.WriteXml(writer, _context);
        }

        public override object Clone()
        {
            // Only the definition object is cloned; the context is shared.
            return new DataMoverDimensionDefinition((DimensionDefinitionObject)_dimensionDefinition.Clone(), _context);
        }

        public static DataMoverFrameImageEntity CreateDimensionDefinitionWrapper(XmlEntity frameImageEntity, FrameImageSettingsContext context)
        {
            // Static factory; the cast throws InvalidCastException for any other entity type.
            return new DataMoverDimensionDefinition(((DimensionDefinitionObject)frameImageEntity), context);
        }
    }
}

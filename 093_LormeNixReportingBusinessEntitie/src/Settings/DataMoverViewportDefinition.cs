using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// Data mover wrapper for a frame image viewport definition; its dependency is the diagram
    /// style it draws with.
    /// </summary>
    public class DataMoverViewportDefinition : DataMoverFrameImageEntity
    {
        private readonly ViewportDefinitionObject _viewportDefinition;

        /// <summary>
        /// Creates a wrapper with a null context, so SaveToXml, which uses the context, must not
        /// be called on it.
        /// </summary>
        public DataMoverViewportDefinition(Guid id)
            : this(new ViewportDefinitionObject(id), null)
        {
        }

        public DataMoverViewportDefinition(ViewportDefinitionObject viewportDefinition, FrameImageSettingsContext context)
            : base(viewportDefinition, context)
        {
            _viewportDefinition = viewportDefinition;
        }

        public override string EntityDisplayName
        {
            get { return _viewportDefinition.Name; }
            set { _viewportDefinition.Name = value; }
        }

        public override Guid EntityId
        {
            get { return _viewportDefinition.Id; }
        }

        public override bool TryGetDependencyIds(out Dictionary<object, Type> dependencyIds)
        {
            dependencyIds = new Dictionary<object, Type>();
            if (_viewportDefinition.DiagramStyleId != Guid.Empty)
            {
                dependencyIds.Add(_viewportDefinition.DiagramStyleId, typeof(DataMoverDiagramStyle));
            }
            return dependencyIds.Count > 0;
        }

        public override void SaveToXml(System.Xml.XmlWriter writer)
        {
            _viewportDefinition.WriteXml(writer, _context);
        }

        public override object Clone()
        {
            return new DataMoverViewportDefinition((ViewportDefinitionObject)_viewportDefinition.Clone(), _context);
        }
    }
}

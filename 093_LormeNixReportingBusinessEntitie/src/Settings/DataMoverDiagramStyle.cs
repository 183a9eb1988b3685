/*
 * Wraps a diagram style for the data mover and reports the entities it depends on. Its parent
 * style, member text style and colour scheme are read straight from the style. Dimension
 * definitions are found indirectly through the context's dimension sets and dimension instances.
 * Name and id pass through to the wrapped style object, and saving and cloning reuse the same
 * context.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    public class DataMoverDiagramStyle : DataMoverFrameImageEntity
    {
        private readonly DiagramStyleObject _diagramStyle;

        /// <summary>
        /// Builds a fresh style object for the id with no context. The typed field is then read
        /// back from the base field, so both refer to the same object.
        /// </summary>
        public DataMoverDiagramStyle(Guid id)
            : base(new DiagramStyleObject(id), null)
        {
            _diagramStyle = (DiagramStyleObject)_frameImageEntity;
        }

        public DataMoverDiagramStyle(DiagramStyleObject diagramStyle, FrameImageSettingsContext context)
            : base(diagramStyle, context)
        {
            _diagramStyle = diagramStyle;
        }

        public Guid? ParentStyleId
        {
            get { return _diagramStyle.ParentStyleId; }
        }

        public override string EntityDisplayName
        {
            get { return _diagramStyle.Name; }
            set { _diagramStyle.Name = value; }
        }

        public override Guid EntityId
        {
            get { return _diagramStyle.Id; }
        }

        /// <summary>
        /// The parent style is skipped when it is null or Guid.Empty. The member text style and
        /// colour scheme are checked only for null, so an empty GUID there is still recorded.
        /// </summary>
        public override bool TryGetDependencyIds(out Dictionary<object, Type> dependencyIds)
        {
            dependencyIds = new Dictionary<object, Type>();

            // Can add inheritance, memberStyle and colourScheme
            if (_diagramStyle.ParentStyleId != null && _diagramStyle.ParentStyleId.Value != Guid.Empty)
            {
                dependencyIds.Add(_diagramStyle.ParentStyleId.Value, typeof(DataMoverDiagramStyle));
            }

            if (_diagramStyle.MemberTextStyleId != null)
            {
                dependencyIds.Add(_diagramStyle.MemberTextStyleId.Value, typeof(DataMoverMemberTextStyle));
            }

            if (_diagramStyle.ColourSchemeId != null)
            {
                dependencyIds.Add(_diagramStyle.ColourSchemeId.Value, typeof(DataMoverColourScheme));
            }

            // Two passes. First, the ids of every dimension set whose DiagramStyleId equals this
            // style's id are gathered. Then each dimension instance parented by one of those sets
            // adds its dimension definition id. For example, if sets A and B belong to this style,
            // instances under A and B both use definition D1, and one under B uses the default
            // definition, only D1 is added, once.
            IList<XmlEntity> dimensionSets = _context.GetByType(typeof(DimensionSetObject));
            if (dimensionSets != null)
            {
                var set = new HashSet<object>();
                foreach (XmlEntity setEntity in dimensionSets)
                {
                    DimensionSetObject dimensionSet = setEntity as DimensionSetObject;
                    if (dimensionSet != null)
                    {
                        if (dimensionSet.DiagramStyleId == _diagramStyle.Id)
                        {
                            set.Add(dimensionSet.EntityId);
                        }
                    }
                }

                // The instance scan runs only when the context returned a dimension set list.
                IList<XmlEntity> dimensionInstances = _context.GetByType(typeof(DimensionInstanceObject));
                if (dimensionInstances != null)
                {
                    foreach (XmlEntity instanceEntity in dimensionInstances)
                    {
                        DimensionInstanceObject dimensionInstance = instanceEntity as DimensionInstanceObject;
                        if (dimensionInstance != null)
                        {
                            if (set.Contains(dimensionInstance.ParentEntityId))
                            {
                                if (dimensionInstance.DimensionDefinitionId != FrameImageConstants.DefaultDimensionDefinitionId)
                                {
                                    if (!dependencyIds.ContainsKey(dimensionInstance.DimensionDefinitionId))
                                    {
                                        dependencyIds.Add(dimensionInstance.DimensionDefinitionId, typeof(DataMoverDimensionDefinition));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return dependencyIds.Count > 0;
        }

        public override void SaveToXml(System.Xml.XmlWriter writer)
        {
            _diagramStyle.WriteXml(writer, _context);
        }

        public override object Clone()
        {
            // Only the style object is cloned; the copy shares the context with the original.
            return new DataMoverDiagramStyle((DiagramStyleObject)_diagramStyle.Clone(), _context);
        }

        public static DataMoverFrameImageEntity CreateDiagramStyleWrapper(XmlEntity frameImageEntity, FrameImageSettingsContext context)
        {
            return new DataMoverDiagramStyle(((DiagramStyleObject)frameImageEntity), context);
        }
    }
}

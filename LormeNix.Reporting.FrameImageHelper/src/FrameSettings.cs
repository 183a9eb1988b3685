using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using XmlEntity = LormeNix.Reporting.RawDataAccess.Objects.XmlEntity;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The frame image settings (named colours, colour schemes, diagram styles, dimension
    /// definitions, member text styles, viewports), read from the settings context that holds their
    /// stored rows, edited as setting entities, and written back as rows when serialized. A
    /// diagram style keeps its properties, style overrides and dimension sets in its definition XML.
    /// </summary>
    public class FrameSettings : SettingsDatabase
    {
        private const string StyleOverridesElement = "StyleOverrides";
        private const string DimensionSetsElement = "DimensionSets";

        private FrameImageSettingsContext _context;
        private List<NamedColour> _namedColours = new List<NamedColour>();
        private Dictionary<FramePoint, DimensionPointStyle> _defaultPointStyles = new Dictionary<FramePoint, DimensionPointStyle>();

        /// <summary>Settings with nothing in them, which Deserialize fills.</summary>
        public FrameSettings()
            : this(new FrameImageSettingsContext((string)null))
        {
        }

        public FrameSettings(FrameImageSettingsContext context)
        {
            _context = context;
            StructureVersion = context.StructureVersion;
            ReadEntities();
        }

        /// <summary>The structure version the settings were read in, until they are saved in the current one.</summary>
        public int StructureVersion { get; private set; }

        public IEnumerable<DiagramStyle> DiagramStyles => Entities.OfType<DiagramStyle>();

        public IEnumerable<ViewportDefinition> Viewports => Entities.OfType<ViewportDefinition>();

        public IEnumerable<ColourScheme> ColourSchemes => Entities.OfType<ColourScheme>();

        public IEnumerable<DimensionDefinition> DimensionDefinitions => Entities.OfType<DimensionDefinition>();

        public IEnumerable<MemberTextStyle> MemberTextStyles => Entities.OfType<MemberTextStyle>();

        /// <summary>The settings' named colours, which schemes and styles name colours by.</summary>
        public IList<NamedColour> NamedColours => _namedColours;

        /// <summary>The supplier's default diagram style (the first style where there is none).</summary>
        public DiagramStyle DefaultStyle => DiagramStyles.FirstOrDefault(style => style.IsDefaultStyle) ?? DiagramStyles.FirstOrDefault();

        /// <summary>The default dimension definition (the first definition where there is none).</summary>
        public DimensionDefinition DefaultDimension =>
            DimensionDefinitions.FirstOrDefault(definition => definition.Id == DimensionDefinition.DefaultDefinitionId) ?? DimensionDefinitions.FirstOrDefault();

        /// <summary>The dimension whose values a dimension falls back to.</summary>
        public DimensionInstance DefaultDimensionInstance { get; set; } = new DimensionInstance { Id = DimensionInstance.DefaultInstanceId };

        /// <summary>
        /// The style every dimension point the renderer makes starts from: the symmetrical offset
        /// tick point of the default dimension (the renderer's point style defaults), added to it
        /// where it holds none.
        /// </summary>
        public DimensionPointStyle DefaultPointStyle
        {
            get
            {
                IList<DimensionPointStyle> points = DefaultDimensionInstance.Definition.Points;
                DimensionPointStyle pointStyle = points.FirstOrDefault(point => point.PointId == FramePoint.SymmetricalOffsetTick);
                if (pointStyle == null)
                {
                    pointStyle = DimensionPointStyle.Create(FramePoint.SymmetricalOffsetTick);
                    points.Add(pointStyle);
                }
                return pointStyle;
            }
        }

        /// <summary>The default style of each kind of dimension point.</summary>
        public IDictionary<FramePoint, DimensionPointStyle> DefaultDimensionPointStyles => _defaultPointStyles;

        /// <summary>What the renderer writes to its diagnostic log.</summary>
        public LoggingOptions DiagnosticOutput { get; set; } = new LoggingOptions();

        /// <summary>Marks the settings as held in the newest structure, once they have been saved in it.</summary>
        public void UpdateToCurrentVersion()
        {
            StructureVersion = new FrameImageSettingsContext((string)null).StructureVersion;
        }

        public void UpdateNamedColours(IEnumerable<NamedColour> namedColours) => _namedColours = namedColours.ToList();

        public void UpdateColourSchemes(IEnumerable<ColourScheme> schemes) => ReplaceEntities(schemes.ToList());

        public void UpdateDimensionDefinitions(IEnumerable<DimensionDefinition> definitions) => ReplaceEntities(definitions.ToList());

        public void UpdateMemberTextStyles(IEnumerable<MemberTextStyle> styles) => ReplaceEntities(styles.ToList());

        public void UpdateViewports(IEnumerable<ViewportDefinition> viewports) => ReplaceEntities(viewports.ToList());

        public void UpdateDiagramStyle(DiagramStyle style) => UpdateEntity(style);

        public void RemoveDiagramStyle(DiagramStyle style) => DeleteEntity(style);

        public void UpdateDimensionInstanceDefaults(DimensionInstance instance) => DefaultDimensionInstance = instance;

        public void UpdateDimensionPointStyleDefaults(DimensionPointStyle pointStyle) => _defaultPointStyles[pointStyle.PointId] = pointStyle;

        public void UpdateLoggingOptions(LoggingOptions options) => DiagnosticOutput = options;

        /// <summary>A copy of the settings to edit; the entities are copies for it.</summary>
        public FrameSettings Clone()
        {
            var clone = (FrameSettings)CloneDatabase();
            clone._namedColours = new List<NamedColour>(_namedColours);
            clone._defaultPointStyles = _defaultPointStyles.ToDictionary(pair => pair.Key, pair => pair.Value.Clone(clone));
            clone.DefaultDimensionInstance = (DimensionInstance)DefaultDimensionInstance.Clone(clone);
            clone.DefaultDimensionInstance.Definition = (DimensionDefinition)DefaultDimensionInstance.Definition.Clone(clone);
            clone.DiagnosticOutput = DiagnosticOutput.Clone();
            return clone;
        }

        /// <summary>Reads settings written by Serialize (a FrameSettings element) in place of those held.</summary>
        public void Deserialize(XmlReader reader)
        {
            reader.MoveToContent();
            _context = new FrameImageSettingsContext(reader.ReadOuterXml());
            StructureVersion = _context.StructureVersion;
            Entities.Clear();
            ReadEntities();
        }

        /// <summary>Writes every setting, the supplier's and the users', as one FrameSettings element.</summary>
        public void Serialize(XmlWriter writer)
        {
            var context = new FrameImageSettingsContext((string)null);
            var rows = new List<XmlEntity>();
            foreach (Type unmapped in new[] { typeof(DimensionSetObject), typeof(MemberTypeStyleObject), typeof(RemovedDimensionObject), typeof(ColourDefinitionObject) })
                rows.AddRange(_context.GetByType(unmapped));
            rows.AddRange(WriteEntities());
            context.SaveEntities(rows);
            _context = context;
            context.SerializeAll(writer);
        }

        private void ReadEntities()
        {
            foreach (NamedColourObject row in _context.GetByType(typeof(NamedColourObject)).Cast<NamedColourObject>())
            {
                if (ColourParser.TryParseColourDefinition(row.Definition, out Colour colour))
                    _namedColours.Add(new NamedColour(row.Name, colour, row.IsUserDefined));
            }
            foreach (ColourSchemeObject row in _context.GetByType(typeof(ColourSchemeObject)).Cast<ColourSchemeObject>())
            {
                var scheme = new ColourScheme(this, row.Name) { Id = row.Id, Description = row.Description, IsUserDefined = row.IsUserDefined };
                XElement definition = ReadDefinition(row.DefinitionXml);
                foreach (XElement colour in definition?.Elements("Colour") ?? Enumerable.Empty<XElement>())
                {
                    if (Enum.TryParse((string)colour.Attribute("Entity"), out ColourEntity entity)) scheme.AddEntityColour(entity, (string)colour.Attribute("Value"));
                }
                Entities.Add(scheme);
            }
            foreach (DimensionDefinitionObject row in _context.GetByType(typeof(DimensionDefinitionObject)).Cast<DimensionDefinitionObject>())
            {
                var dimension = new DimensionDefinition(this) { Id = row.Id, DisplayName = row.Name, Description = row.Description, IsUserDefined = row.IsUserDefined };
                foreach (XElement point in ReadDefinition(row.DefinitionXml)?.Elements("Point") ?? Enumerable.Empty<XElement>())
                    dimension.Points.Add(ReadPoint(point));
                Entities.Add(dimension);
            }
            foreach (MemberTextStyleObject row in _context.GetByType(typeof(MemberTextStyleObject)).Cast<MemberTextStyleObject>())
                Entities.Add(new MemberTextStyle(this) { Id = row.Id, DisplayName = row.Name, Description = row.Description, IsUserDefined = row.IsUserDefined });
            var parents = new Dictionary<DiagramStyle, Guid?>();
            foreach (DiagramStyleObject row in _context.GetByType(typeof(DiagramStyleObject)).Cast<DiagramStyleObject>())
            {
                var style = new DiagramStyle(this) { Id = row.Id, DisplayName = row.Name, Description = row.Description, IsUserDefined = row.IsUserDefined };
                XElement definition = ReadDefinition(row.DefinitionXml);
                style.StyleProperties.ReadXElement(definition);
                if (row.ColourSchemeId.HasValue) style.StyleProperties.SetPropertyValue(nameof(ColourScheme), row.ColourSchemeId.Value);
                if (row.MemberTextStyleId.HasValue) style.StyleProperties.SetPropertyValue(nameof(MemberTextStyle), row.MemberTextStyleId.Value);
                XElement overrides = definition?.Element(StyleOverridesElement);
                if (overrides != null) style.StyleOverrides = new DimensionStyleOverrides(overrides.ToString(SaveOptions.DisableFormatting));
                foreach (XElement set in definition?.Element(DimensionSetsElement)?.Elements("DimensionSet") ?? Enumerable.Empty<XElement>())
                    style.DimensionSets.Add(ReadDimensionSet(set));
                parents[style] = row.ParentStyleId;
                Entities.Add(style);
            }
            foreach (KeyValuePair<DiagramStyle, Guid?> parent in parents)
                parent.Key.ParentStyle = parent.Value.HasValue ? DiagramStyles.FirstOrDefault(style => style.Id == parent.Value.Value) : null;
            foreach (ViewportDefinitionObject row in _context.GetByType(typeof(ViewportDefinitionObject)).Cast<ViewportDefinitionObject>())
            {
                var viewport = new ViewportDefinition(this, row.Name) { Id = row.Id, Description = row.Description, IsUserDefined = row.IsUserDefined, StyleId = row.DiagramStyleId };
                viewport.Style = DiagramStyles.FirstOrDefault(style => style.Id == row.DiagramStyleId);
                XElement definition = ReadDefinition(row.DefinitionBodyXml);
                viewport.OverrideDimensionPointProperties.ReadXElement(definition);
                viewport.Width = (string)definition?.Attribute(nameof(ViewportDefinition.Width)) ?? viewport.Width;
                viewport.Height = (string)definition?.Attribute(nameof(ViewportDefinition.Height)) ?? viewport.Height;
                Entities.Add(viewport);
            }
            DimensionInstanceObject defaultInstance = _context.GetByType(typeof(DimensionInstanceObject)).Cast<DimensionInstanceObject>()
                .FirstOrDefault(row => row.Id == DimensionInstance.DefaultInstanceId);
            if (defaultInstance != null)
                DefaultDimensionInstance.Properties.ReadXElement(ReadDefinition(defaultInstance.DefinitionXml));
            LoggingOptionsObject logging = _context.GetByType(typeof(LoggingOptionsObject)).Cast<LoggingOptionsObject>().FirstOrDefault();
            XElement options = ReadDefinition(logging?.ValuesXml);
            if (options != null)
            {
                DiagnosticOutput.IsEnabled = (bool?)options.Attribute(nameof(LoggingOptions.IsEnabled)) ?? false;
                DiagnosticOutput.IsVerbose = (bool?)options.Attribute(nameof(LoggingOptions.IsVerbose)) ?? false;
                DiagnosticOutput.AppendEntries = (bool?)options.Attribute(nameof(LoggingOptions.AppendEntries)) ?? false;
                DiagnosticOutput.LogFilePath = (string)options.Attribute(nameof(LoggingOptions.LogFilePath));
            }
        }

        private IEnumerable<XmlEntity> WriteEntities()
        {
            foreach (NamedColour colour in _namedColours)
                yield return new NamedColourObject(colour.Name, ColourParser.ColourToString(colour.Definition), colour.IsUserDefined);
            foreach (ColourScheme scheme in ColourSchemes)
                yield return new ColourSchemeObject(scheme.Id, scheme.DisplayName, scheme.Description, scheme.IsUserDefined,
                    new XElement("Definition", scheme.DefinedColours.Select(pair => new XElement("Colour", new XAttribute("Entity", pair.Key), new XAttribute("Value", pair.Value ?? string.Empty)))).ToString(SaveOptions.DisableFormatting));
            foreach (DimensionDefinition definition in DimensionDefinitions)
                yield return new DimensionDefinitionObject(definition.Id, definition.DisplayName, definition.Description, definition.IsUserDefined,
                    new XElement("Definition", definition.Points.Select(WritePoint)).ToString(SaveOptions.DisableFormatting));
            foreach (MemberTextStyle style in MemberTextStyles)
                yield return new MemberTextStyleObject(style.Id, style.DisplayName, style.Description, style.IsUserDefined, null);
            foreach (DiagramStyle style in DiagramStyles)
                yield return new DiagramStyleObject(style.Id)
                {
                    Name = style.DisplayName, Description = style.Description, IsUserDefined = style.IsUserDefined, ParentStyleId = style.ParentStyle?.Id,
                    ColourSchemeId = style.StyleProperties.GetEntityPropertyValue(nameof(ColourScheme)),
                    MemberTextStyleId = style.StyleProperties.GetEntityPropertyValue(nameof(MemberTextStyle)),
                    DefinitionXml = PropertiesXml(style.StyleProperties,
                        style.StyleOverrides == null ? null : XElement.Parse(style.StyleOverrides.ToXml()),
                        new XElement(DimensionSetsElement, style.DimensionSets.Select(WriteDimensionSet))),
                };
            foreach (ViewportDefinition viewport in Viewports)
            {
                XElement definition = viewport.OverrideDimensionPointProperties.ToXElement("Definition");
                definition.Add(new XAttribute(nameof(ViewportDefinition.Width), viewport.Width ?? string.Empty), new XAttribute(nameof(ViewportDefinition.Height), viewport.Height ?? string.Empty));
                yield return new ViewportDefinitionObject(viewport.Id)
                {
                    Name = viewport.DisplayName, Description = viewport.Description, IsUserDefined = viewport.IsUserDefined, DiagramStyleId = viewport.StyleId,
                    DefinitionBodyXml = definition.ToString(SaveOptions.DisableFormatting),
                };
            }
            yield return new DimensionInstanceObject(DimensionInstance.DefaultInstanceId, string.Empty, Guid.Empty, PropertiesXml(DefaultDimensionInstance.Properties));
            yield return new LoggingOptionsObject(Guid.Empty)
            {
                ValuesXml = new XElement("Definition",
                    new XAttribute(nameof(LoggingOptions.IsEnabled), DiagnosticOutput.IsEnabled),
                    new XAttribute(nameof(LoggingOptions.IsVerbose), DiagnosticOutput.IsVerbose),
                    new XAttribute(nameof(LoggingOptions.AppendEntries), DiagnosticOutput.AppendEntries),
                    new XAttribute(nameof(LoggingOptions.LogFilePath), DiagnosticOutput.LogFilePath ?? string.Empty)).ToString(SaveOptions.DisableFormatting),
            };
        }

        private static XElement WritePoint(DimensionPointStyle point)
        {
            XElement element = (point.PointOptions ?? new CascadingPropertySet()).ToXElement("Point");
            element.Add(new XAttribute("Id", point.PointId));
            return element;
        }

        private static DimensionPointStyle ReadPoint(XElement element)
        {
            Enum.TryParse((string)element.Attribute("Id"), out FramePoint pointId);
            DimensionPointStyle point = DimensionPointStyle.Create(pointId);
            point.PointOptions.ReadXElement(element);
            return point;
        }

        private XElement WriteDimensionSet(DimensionSet set)
        {
            return new XElement("DimensionSet",
                new XAttribute(nameof(DimensionSet.SetType), set.SetType),
                new XAttribute(nameof(DimensionSet.TrussApplication), set.TrussApplication),
                new XAttribute(nameof(DimensionSet.TrussType), set.TrussType ?? string.Empty),
                new XAttribute(nameof(DimensionSet.TrussPartId), set.TrussPartId),
                (set.Dimensions ?? new List<DimensionInstance>()).Select(dimension =>
                {
                    XElement element = dimension.Properties.ToXElement("Dimension");
                    element.Add(new XAttribute("Id", dimension.Id), new XAttribute("Name", dimension.DisplayName ?? string.Empty), new XAttribute("DefinitionId", dimension.Definition?.Id ?? Guid.Empty));
                    return element;
                }),
                (set.DimensionsToRemove ?? new List<Guid>()).Select(id => new XElement("Remove", id)));
        }

        private DimensionSet ReadDimensionSet(XElement element)
        {
            Enum.TryParse((string)element.Attribute(nameof(DimensionSet.SetType)), out DimensionSetType setType);
            Enum.TryParse((string)element.Attribute(nameof(DimensionSet.TrussApplication)), out FrameData.TrussApplicationType application);
            var set = new DimensionSet
            {
                SetType = setType, TrussApplication = application, TrussType = (string)element.Attribute(nameof(DimensionSet.TrussType)),
                TrussPartId = (int?)element.Attribute(nameof(DimensionSet.TrussPartId)) ?? 0,
                Dimensions = new List<DimensionInstance>(), DimensionsToRemove = element.Elements("Remove").Select(remove => (Guid)remove).ToList(),
            };
            foreach (XElement dimension in element.Elements("Dimension"))
            {
                var instance = new DimensionInstance(this) { Id = (Guid?)dimension.Attribute("Id") ?? Guid.Empty, DisplayName = (string)dimension.Attribute("Name") };
                Guid definitionId = (Guid?)dimension.Attribute("DefinitionId") ?? Guid.Empty;
                instance.Definition = DimensionDefinitions.FirstOrDefault(definition => definition.Id == definitionId) ?? instance.Definition;
                instance.Properties.ReadXElement(dimension);
                set.Dimensions.Add(instance);
            }
            return set;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The frame image settings (colours, styles, dimensions, viewports), held in the settings
    /// context that reads and writes their XML.
    /// </summary>
    public class FrameSettings : ISettingsDatabase
    {
        private readonly FrameImageSettingsContext _context;

        public FrameSettings(FrameImageSettingsContext context)
        {
            _context = context;
            StructureVersion = context.StructureVersion;
        }

        /// <summary>The structure version the settings were read in, until they are saved in the current one.</summary>
        public int StructureVersion { get; private set; }

        public IEnumerable<DiagramStyleObject> DiagramStyles
        {
            get { return _context.GetByType(typeof(DiagramStyleObject)).Cast<DiagramStyleObject>(); }
        }

        public IEnumerable<ViewportDefinitionObject> Viewports
        {
            get { return _context.GetByType(typeof(ViewportDefinitionObject)).Cast<ViewportDefinitionObject>(); }
        }

        /// <summary>Marks the settings as held in the newest structure, once they have been saved in it.</summary>
        public void UpdateToCurrentVersion()
        {
            StructureVersion = new FrameImageSettingsContext((string)null).StructureVersion;
        }

        /// <summary>Writes every setting, the supplier's and the users', as one FrameSettings element.</summary>
        public void Serialize(XmlWriter writer)
        {
            _context.SerializeAll(writer);
        }

        /// <summary>A supplier setting may be changed by a supplier user only; a user-defined one by anyone.</summary>
        public bool CanEditEntity(SettingEntity entity, bool isLormeNixUser)
        {
            return isLormeNixUser || entity.IsUserDefined;
        }

        /// <summary>The settings' own colour names and the colours they stand for.</summary>
        public IDictionary<string, Colour> NamedColours { get; } = new Dictionary<string, Colour>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The dimension whose values a dimension falls back to.</summary>
        public DimensionInstance DefaultDimensionInstance { get; set; } = new DimensionInstance();

        /// <summary>What the renderer writes to its diagnostic log.</summary>
        public LoggingOptions DiagnosticOutput { get; set; } = new LoggingOptions();

        /// <summary>The setting entities (styles, colour schemes, viewports) these settings hold.</summary>
        public IList<SettingEntity> Entities { get; } = new List<SettingEntity>();

        public bool TryGetEntity(Type entityType, Guid id, out SettingEntity entity)
        {
            entity = Entities.FirstOrDefault(item => entityType.IsInstanceOfType(item) && item.Id == id);
            return entity != null;
        }

        public IEnumerable<SettingEntity> GetAllEntities(Type entityType) => Entities.Where(entityType.IsInstanceOfType);
    }
}

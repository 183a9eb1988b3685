using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.RawDataAccess.MemberImage;
using XmlEntity = LormeNix.Reporting.RawDataAccess.Objects.XmlEntity;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The member image settings: the member diagram styles, read from the settings context that
    /// holds their stored rows, edited as setting entities and written back as rows when serialized.
    /// A style keeps its properties and its shape styles in its definition XML.
    /// </summary>
    public class MemberSettings : SettingsDatabase
    {
        private MemberImageSettingsContext _context;

        public MemberSettings(MemberImageSettingsContext context)
        {
            _context = context;
            StructureVersion = context.StructureVersion;
            foreach (MemberDiagramStyleObject row in context.GetByType(typeof(MemberDiagramStyleObject)).Cast<MemberDiagramStyleObject>())
                Entities.Add(ReadStyle(row));
        }

        /// <summary>
        /// The default settings, read from the named file beside this assembly; none where the
        /// file is missing.
        /// </summary>
        public MemberSettings(string fileName)
            : this(new MemberImageSettingsContext(ReadDefaults(fileName)))
        {
        }

        /// <summary>The structure version the settings were read in, until they are saved in the current one.</summary>
        public int StructureVersion { get; private set; }

        public IEnumerable<MemberDiagramStyle> DiagramStyles => Entities.OfType<MemberDiagramStyle>();

        /// <summary>Marks the settings as held in the newest structure, once they have been saved in it.</summary>
        public void UpdateToCurrentVersion()
        {
            StructureVersion = new MemberImageSettingsContext((string)null).StructureVersion;
        }

        /// <summary>A copy of the settings to edit; the styles are copies for it.</summary>
        public MemberSettings Clone() => (MemberSettings)CloneDatabase();

        /// <summary>Writes every setting, the supplier's and the users', as one element.</summary>
        public void Serialize(XmlWriter writer)
        {
            var context = new MemberImageSettingsContext((string)null);
            context.SaveEntities(DiagramStyles.Select(style => (XmlEntity)(MemberDiagramStyleObject)style).ToList());
            _context = context;
            context.SerializeAll(writer);
        }

        private MemberDiagramStyle ReadStyle(MemberDiagramStyleObject row)
        {
            var style = new MemberDiagramStyle(this) { Id = row.Id, DisplayName = row.Name, Description = row.Description, IsUserDefined = row.IsUserDefined };
            XElement definition = ReadDefinition(row.DefinitionXml);
            style.StyleProperties.ReadXElement(definition);
            var shapeStyles = new List<MemberShapeStyle>();
            foreach (XElement shape in definition?.Elements("ShapeStyle") ?? Enumerable.Empty<XElement>())
            {
                if (!Enum.TryParse((string)shape.Attribute("Shape"), out MemberShape memberShape)) continue;
                var shapeStyle = new MemberShapeStyle(memberShape, memberShape == MemberShape.DefaultStyle ? null : style.DefaultShapeStyle);
                shapeStyle.Style.ReadXElement(shape);
                shapeStyles.Add(shapeStyle);
            }
            if (shapeStyles.Count > 0)
            {
                if (shapeStyles.All(shapeStyle => shapeStyle.Shape != MemberShape.DefaultStyle)) shapeStyles.Insert(0, style.DefaultShapeStyle);
                style.UpdateShapeStyles(shapeStyles);
            }
            return style;
        }

        private static string ReadDefaults(string fileName)
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(MemberSettings).Assembly.Location), fileName);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.MemberImage;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The member image settings, held in the settings context that reads and writes their XML.
    /// </summary>
    public class MemberSettings
    {
        private readonly MemberImageSettingsContext _context;

        public MemberSettings(MemberImageSettingsContext context)
        {
            _context = context;
            StructureVersion = context.StructureVersion;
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

        public IEnumerable<MemberDiagramStyleObject> DiagramStyles
        {
            get { return _context.GetByType(typeof(MemberDiagramStyleObject)).Cast<MemberDiagramStyleObject>(); }
        }

        /// <summary>Marks the settings as held in the newest structure, once they have been saved in it.</summary>
        public void UpdateToCurrentVersion()
        {
            StructureVersion = new MemberImageSettingsContext((string)null).StructureVersion;
        }

        /// <summary>Writes every setting, the supplier's and the users', as one element.</summary>
        public void Serialize(XmlWriter writer)
        {
            _context.SerializeAll(writer);
        }

        private static string ReadDefaults(string fileName)
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(MemberSettings).Assembly.Location), fileName);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }
    }
}

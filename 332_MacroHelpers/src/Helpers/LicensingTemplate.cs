using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Daldaren.Interfaces;

namespace MacroHelpers.Helpers
{
    /// <summary>
    /// The licence options a macro was recorded with, as the recorder's licence snapshot listed
    /// them: it only echoes them into the macro's XML, and grants nothing.
    /// </summary>
    public class LicensingTemplate
    {
        /// <summary>
        /// One licence option and its state when the macro was recorded.
        /// </summary>
        public class LicenseOption
        {
            [XmlAttribute]
            public string Name { get; set; }

            [XmlAttribute]
            public bool IsEnabled { get; set; }

            [XmlAttribute]
            public bool IsDefault { get; set; }
        }

        [XmlElement]
        public List<LicenseOption> Options { get; set; } = new List<LicenseOption>();

        public static LicensingTemplate CreateTemplate(IEnumerable<IMacroLicenseInfo> licenses)
        {
            return new LicensingTemplate
            {
                Options = licenses.Select(a => new LicenseOption { Name = a.Name, IsEnabled = a.IsEnabled, IsDefault = a.IsDefaultNode }).ToList()
            };
        }
    }
}

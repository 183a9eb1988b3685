/*
 * Holds the header fields of a WUP output and writes them as its leading lines. Three constructors
 * fill the same fields, from a single wall panel, from a group of bundled wall records, or from a
 * floor panel. Each stamps the current local time and the running assembly's version, and picks
 * the view text by WUP version; only the floor constructor can switch it to EXTERIOR. Write emits
 * the VERSION line, a boxed title built by WriteHeaderLabel, then TXT, ANR, ELB, ELN and ELA
 * lines, each ended by a semicolon.
 */
using LormeNix.Production.Output.WUP.Enums;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LormeNix.Production.Output.WUP.Panels
{
    public class WUPHeader
    {
        /// <summary>
        /// Base inner width of the boxed title; WriteHeaderLabel raises it to 35 for labels of odd
        /// length.
        /// </summary>
        private const int MIN_HEADER_LABEL_LENGTH = 34;

        public const string WALL_DESCRIPTION = "Framing Panel";
        public const string FLOOR_DESCRIPTION = "Floor Cassette";

        public const string WALL_SHORTEN_LABEL = "WOOD WALL";

        public const string INTERIOR_IN_STRING = "INTERIOR";
        public const string EXTERIOR_IN_STRING = "EXTERIOR";
        public const string INNEN_IN_STRING = "INNEN";

        public const string VERSION_3P3_IN_STRING = "3.3";
        public const string FLOOR_SHORTEN_LABEL = "FLOOR CASSETTE";

        private WUPVersion _version;
        private string _shortenLabel;
        private string _applicationNameAndVersion;
        private string _jobName;
        private DateTime _dateCreated;
        private string _interfaceVersion;
        private string _pluginVersion;
        private string _bundleName;
        private string _elementDesignation;
        private string _elementName;
        private string _elementView;

        /// <summary>
        /// Leaves every field at its default; the properties can then fill all of them except the
        /// short label.
        /// </summary>
        public WUPHeader()
        {
        }

        public WUPHeader(IOutputWallPanelRecord wallPanelRecord, WUPScheme scheme, string designSoftware, string designFile)
        {
            _version = scheme.WUPVersion;
            _shortenLabel = WALL_SHORTEN_LABEL;
            _applicationNameAndVersion = designSoftware;
            // Only the file-name part of the design path is kept, for example C:\jobs\A.prj yields
            // A.prj.
            _jobName = Path.GetFileName(designFile);
            _dateCreated = DateTime.Now;
            _interfaceVersion = scheme.InterfaceVersion;
            // Uses the version of the assembly that contains this code, not the version of its
            // caller.
            _pluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Only bundle records carry a bundle name; any other wall record is labelled
            // Unbundled.
            if (wallPanelRecord is OutputWallPanelBundleRecord bundleRecord)
            {
                _bundleName = bundleRecord.BundleName;
            }
            else
            {
                _bundleName = "Unbundled";
            }

            _elementDesignation = WALL_DESCRIPTION;
            _elementName = wallPanelRecord.NameExternal;
            // WUP2027 uses INTERIOR; every other version uses INNEN.
            if (scheme.WUPVersion == WUPVersion.WUP2027)
            {
                _elementView = INTERIOR_IN_STRING;
            }
            else
            {
                _elementView = INNEN_IN_STRING;
            }
        }

        public WUPHeader(IEnumerable<IOutputWallPanelBundleDataRecord> panelBundleRecords, WUPScheme scheme, string designSoftware, string designFile)
        {
            _version = scheme.WUPVersion;
            _shortenLabel = WALL_SHORTEN_LABEL;
            _applicationNameAndVersion = designSoftware;
            _jobName = Path.GetFileName(designFile);
            _dateCreated = DateTime.Now;
            _interfaceVersion = scheme.InterfaceVersion;
            _pluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Needs at least one record, because FirstOrDefault on an empty sequence yields null
            // and reading BundleName then throws; the first record's bundle name stands for the
            // whole group.
            _bundleName = panelBundleRecords.FirstOrDefault().BundleName;
            _elementDesignation = WALL_DESCRIPTION;
            IEnumerable<string> names = panelBundleRecords.Select(a => a.NameExternal);
            // Joins the element names of all records with spaces, so records W1 and W2 give "W1
            // W2".
            _elementName = string.Join(" ", names);
            if (scheme.WUPVersion == WUPVersion.WUP2027)
            {
                _elementView = INTERIOR_IN_STRING;
            }
            else
            {
                _elementView = INNEN_IN_STRING;
            }
        }

        public WUPHeader(IOutputFloorPanelRecord floorPanelRecord, WUPScheme scheme, string designSoftware, string designFile)
        {
            _version = scheme.WUPVersion;
            _shortenLabel = FLOOR_SHORTEN_LABEL;
            _applicationNameAndVersion = designSoftware;
            _jobName = Path.GetFileName(designFile);
            _dateCreated = DateTime.Now;
            _interfaceVersion = scheme.InterfaceVersion;
            _pluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Floor panels carry no bundle, so Write emits "ANR ;".
            _bundleName = "";
            _elementDesignation = FLOOR_DESCRIPTION;
            _elementName = floorPanelRecord.NameExternal;
            if (scheme.WUPVersion == WUPVersion.WUP2027)
            {
                _elementView = INTERIOR_IN_STRING;
            }
            else
            {
                _elementView = INNEN_IN_STRING;
            }

            // Checked after the version choice, so a flipped floor is labelled EXTERIOR under any
            // WUP version.
            if (scheme.IsFlip)
            {
                _elementView = EXTERIOR_IN_STRING;
            }
        }

        public WUPVersion Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string ApplicationNameAndVersion
        {
            get { return _applicationNameAndVersion; }
            set { _applicationNameAndVersion = value; }
        }

        public string JobName
        {
            get { return _jobName; }
            set { _jobName = value; }
        }

        public DateTime DateCreated
        {
            get { return _dateCreated; }
            set { _dateCreated = value; }
        }

        public string InterfaceVersion
        {
            get { return _interfaceVersion; }
            set { _interfaceVersion = value; }
        }

        public string PluginVersion
        {
            get { return _pluginVersion; }
            set { _pluginVersion = value; }
        }

        public string BundleName
        {
            get { return _bundleName; }
            set { _bundleName = value; }
        }

        public string ElementDesignation
        {
            get { return _elementDesignation; }
            set { _elementDesignation = value; }
        }

        public string ElementName
        {
            get { return _elementName; }
            set { _elementName = value; }
        }

        public string ElementView
        {
            get { return _elementView; }
            set { _elementView = value; }
        }

        /// <summary>
        /// Writes a five-line box with the short label centred in the middle row. Example: WOOD
        /// WALL has 9 characters, which is odd, so the width becomes 35 and half = (35 - 9) / 2 =
        /// 13, giving 13 + 9 + 13 = 35 to match the border rows; FLOOR CASSETTE has 14 characters,
        /// so the width stays 34 and half = 10.
        /// </summary>
        public void WriteHeaderLabel(WUPWriter writer)
        {
            var labelLength = MIN_HEADER_LABEL_LENGTH;
            // Making width minus label length even lets the two pads be equal, so the middle row
            // is exactly as wide as the border rows.
            if (_shortenLabel.Length % 2 != 0)
            {//even and uneven correction 
                labelLength += 1;
            }

            // A label longer than the width would make half negative, and new string then throws
            // ArgumentOutOfRangeException.
            var half = (labelLength - _shortenLabel.Length) / 2;

            writer.WriteLine("TXT *" + new string('*', labelLength) + "*;");
            writer.WriteLine("TXT *" + new string(' ', labelLength) + "*;");
            writer.WriteLine("TXT *" + new string(' ', half) + _shortenLabel + new string(' ', half) + "*;");
            writer.WriteLine("TXT *" + new string(' ', labelLength) + "*;");
            writer.WriteLine("TXT *" + new string('*', labelLength) + "*;");
        }

        public void Write(WUPWriter writer)
        {
            writer.WriteLine("VERSION " + _version.GetDescriptionAttribute() + ";");
            WriteHeaderLabel(writer);
            // Splitting on the ® sign and joining the parts with nothing removes every ® from the
            // application text.
            writer.WriteLine("TXT " + string.Join("", _applicationNameAndVersion.Split('®')) + ";");
            writer.WriteLine("TXT Job Name " + _jobName + ";");
            // The {0} placeholder formats the date with the current culture's default pattern, so
            // this line varies with the machine's locale.
            writer.WriteLine(string.Format("TXT Date Created {0};", _dateCreated));
            writer.WriteLine("TXT Interface Version " + _interfaceVersion + ";");
            writer.WriteLine("TXT Plugin Version " + _pluginVersion + ";");
            writer.WriteLine("ANR " + _bundleName + ";");
            writer.WriteLine("ELB " + _elementDesignation + ";");
            writer.WriteLine("ELN " + _elementName + ";");
            writer.WriteLine("ELA " + _elementView + ";");
        }
    }
}

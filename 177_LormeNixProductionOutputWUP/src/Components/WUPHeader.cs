using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;

namespace LormeNix.Production.Output.WUP.Components
{
    /// <summary>
    /// Header Component that will write out the header contents for the WUP file
    /// </summary>
    public class WUPHeader
    {
        /// <summary>
        /// The Header label length
        /// This variate is used to define the length for the Header label. For example: 
        /// Version 1.2
        /// ************************************
        /// *                                  *
        /// *           WOOD WALL              *
        /// *                                  *
        /// ************************************
        /// </summary>
        private const int MIN_HEADER_LABEL_LENGTH = 34;

        /// <summary>
        /// Banner text for both wall constructors. It has an odd length of 9, so WriteHeaderLabel
        /// widens its frame to 35.
        /// </summary>
        public const string WALL_SHORTEN_LABEL = "WOOD WALL";

        public const string INTERIOR_IN_STRING = "INTERIOR";

        public const string INNEN_IN_STRING = "INNEN";

        /// <summary>
        /// Compared by exact string equality with scheme.WUPVersion. Any other text, "3.30"
        /// included, gets INNEN as the element view.
        /// </summary>
        public const string VERSION_3P3_IN_STRING = "3.3";

        public const string FLOOR_SHORTEN_LABEL = "FLOOR CASSETTE";

        public const string ELEMENT_DESIGNATION_FLOOR_CASSETTE = "CEILING";

        #region Class Variables

        /// <summary>
        /// Version of WUP
        /// </summary>
        private string _version;

        /// <summary>
        /// Label used to identify the WUP file
        /// </summary>
        private string _shortenLabel;

        /// <summary>
        /// Design software name and version
        /// </summary>
        private string _applicationNameAndVersion;

        /// <summary>
        /// The name of the job file
        /// </summary>
        private string _jobName;

        /// <summary>
        /// The date the file is created
        /// </summary>
        private DateTime _dateCreated;

        /// <summary>
        /// Version of the interface
        /// </summary>
        private string _interfaceVersion;

        /// <summary>
        /// Version of the Plugin
        /// </summary>
        private string _pluginVersion;

        /// <summary>
        /// Bundle Name, ANR
        /// </summary>
        private string _bundleName;

        /// <summary>
        /// Element Designation
        /// </summary>
        private string _elementDesignation;

        /// <summary>
        /// Element Name
        /// </summary>
        private string _elementName;

        /// <summary>
        /// Element View
        /// </summary>
        private string _elementView;

        /// <summary>
        /// Element Height
        /// </summary>
        private double _height;

        /// <summary>
        /// Panel size written on the ELM line. Thickness comes from the panel record, not from its
        /// members.
        /// </summary>
        private double _length;
        private double _thickness;
        private int _quantity;

        #endregion

        #region Constructors

        public WUPHeader()
        {
        }

        /// <summary>
        /// Header for a single wall panel. The bundle name comes from the record only when it is a
        /// bundle record; otherwise the ANR line reads "Unbundled".
        /// </summary>
        public WUPHeader(IOutputWallPanelRecord wallPanelRecord, WUPScheme scheme, string designSoftware, string designFile)
        {

            _version = scheme.WUPVersion;
            _shortenLabel = WALL_SHORTEN_LABEL;
            _applicationNameAndVersion = designSoftware;
            _jobName = System.IO.Path.GetFileName(designFile);
            _dateCreated = DateTime.Now;
            _interfaceVersion = scheme.InterfaceVersion;
            _pluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            OutputWallPanelBundleRecord bundleRecord = wallPanelRecord as OutputWallPanelBundleRecord;
            if(bundleRecord != null)
            {
                _bundleName = bundleRecord.BundleName;
            }
            else
            {
                _bundleName = "Unbundled";
            }

            // The record must be an OutputWallPanelRecord or a subclass of it. For any other type
            // the cast yields null and reading WallType throws.
            _elementDesignation = (wallPanelRecord as OutputWallPanelRecord).WallType;
            _elementName = wallPanelRecord.NameExternal;

            if(scheme.WUPVersion == VERSION_3P3_IN_STRING)
            {
                _elementView = INTERIOR_IN_STRING;
            }
            else
            {
                _elementView = INNEN_IN_STRING;
            }

            //-- Header - add Panel length and Panel height
            var allPanelMemberRecords = wallPanelRecord.GetAssemblyAllMemberList().Where(w => w.MemberIsOfType(scheme.IncludedMemberList));
            //-- Need to remove the sheathing memberRecords for Panel length and height
            var allFramingMemberRecords = allPanelMemberRecords.Where(w => !WUPCommonHelper.IsSheathing(w));
            // Sheathing is left out of the size whenever at least one framing member exists. If
            // there are none, the size falls back to every included member, so Length and Height
            // are still derived.
            if(WUPCommonHelper.IsNullOrEmpty(allFramingMemberRecords))
            {
                _length = WUPCommonHelper.GetPanelSpan(allPanelMemberRecords);
                _height = WUPCommonHelper.GetPanelHeight(allPanelMemberRecords);
            }
            else
            {
                _length = WUPCommonHelper.GetPanelSpan(allFramingMemberRecords);
                _height = WUPCommonHelper.GetPanelHeight(allFramingMemberRecords);
            }
            
            _thickness = wallPanelRecord.Thickness;
            _quantity = 1;
        }

        /// <summary>
        /// Header for several wall panels written as one bundle. The sequence must not be empty:
        /// FirstOrDefault would give null here, and First below throws. It is enumerated several
        /// times, so a lazy source is re-evaluated each time.
        /// </summary>
        public WUPHeader(IEnumerable<IOutputWallPanelBundleDataRecord> panelBundleRecords, WUPScheme scheme, string designSoftware, string designFile)
        {
            _version = scheme.WUPVersion;
            _shortenLabel = WALL_SHORTEN_LABEL;
            _applicationNameAndVersion = designSoftware;
            _jobName = System.IO.Path.GetFileName(designFile);
            _dateCreated = DateTime.Now;
            _interfaceVersion = scheme.InterfaceVersion;
            _pluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            _bundleName = panelBundleRecords.FirstOrDefault().BundleName;

            var pathNames = panelBundleRecords.Select(a => a.NameExternal);

            // Panel names joined by single spaces, e.g. "W1 W2 W3". Element designation and
            // element name carry the same text.
            _elementDesignation = string.Join(" ", pathNames);
            _elementName = _elementDesignation;

            if (scheme.WUPVersion == VERSION_3P3_IN_STRING)
            {
                _elementView = INTERIOR_IN_STRING;
            }
            else
            {
                _elementView = INNEN_IN_STRING;
            }

            // Total length is the sum of the spans plus a gap before every panel not at bundle
            // position 1. Example: spans 2400 and 3000 at positions 1 and 2 give 5400 +
            // MultiWallSpacing + GetFalsePanelSpacing(row, 1, 2).
            double length = 0.0;
            int lastPosition = 1;
            foreach(var panelWallBundleRecord in panelBundleRecords)
            {
                double falsePanelSpacing = 0.0;
                if (panelWallBundleRecord.BundlePosition == 1)
                {
                    falsePanelSpacing = 0.0;
                }
                else
                {
                    falsePanelSpacing = scheme.MultiWallSpacing + WUPCommonHelper.GetFalsePanelSpacing(scheme, panelWallBundleRecord.BundleRow, lastPosition, panelWallBundleRecord.BundlePosition);
                }
                // lastPosition is the position of the previous record in enumeration order, so
                // each gap depends on which record came before it. Records should arrive in bundle
                // order.
                lastPosition = panelWallBundleRecord.BundlePosition;
                length += panelWallBundleRecord.Span + falsePanelSpacing;
            }
            _length = length;
            // Thickness is taken from the first record only.
            var panelRecord = panelBundleRecords.First();
            _thickness = panelRecord.Thickness;
            _quantity = 1;
        }

        /// <summary>
        /// Header for a floor cassette. Decking is excluded from the size, and the designation is
        /// always CEILING.
        /// </summary>
        public WUPHeader(IOutputFloorPanelRecord floorPanelRecord, WUPScheme scheme, string designSoftware, string designFile)
        {
            _version = scheme.WUPVersion;
            _shortenLabel = FLOOR_SHORTEN_LABEL;
            _applicationNameAndVersion = designSoftware;
            _jobName = System.IO.Path.GetFileName(designFile);
            _dateCreated = DateTime.Now;
            _interfaceVersion = scheme.InterfaceVersion;
            _pluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Floor cassettes carry no bundle name, so the ANR line has nothing between the tag
            // and the semicolon.
            _bundleName = "";

            _elementDesignation = ELEMENT_DESIGNATION_FLOOR_CASSETTE;
            _elementName = floorPanelRecord.NameExternal;

            if (scheme.WUPVersion == VERSION_3P3_IN_STRING)
            {
                _elementView = INTERIOR_IN_STRING;
            }
            else
            {
                _elementView = INNEN_IN_STRING;
            }

            //-- Header - add Panel length and Panel height
            var allPanelMemberRecords = floorPanelRecord.GetAssemblyAllMemberList().Where(w => !WUPCommonHelper.IsFloorDecking(w));
            _length = WUPCommonHelper.GetPanelSpan(allPanelMemberRecords);
            _thickness = floorPanelRecord.Thickness;
            _height = WUPCommonHelper.GetPanelHeight(allPanelMemberRecords);
            _quantity = 1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Gets or sets the application name and version.
        /// </summary>
        /// <value>The application name and version.</value>
        public string ApplicationNameAndVersion
        {
            get { return _applicationNameAndVersion; }
            set { _applicationNameAndVersion = value; }
        }

        /// <summary>
        /// Gets or sets the name of the job.
        /// </summary>
        /// <value>The name of the job.</value>
        public string JobName
        {
            get { return _jobName; }
            set { _jobName = value; }
        }

        /// <summary>
        /// Gets or sets the date created.
        /// </summary>
        /// <value>The date created.</value>
        public DateTime DateCreated
        {
            get { return _dateCreated; }
            set { _dateCreated = value; }
        }

        /// <summary>
        /// Gets or sets the interface version.
        /// </summary>
        /// <value>The interface version.</value>
        public string InterfaceVersion
        {
            get { return _interfaceVersion; }
            set { _interfaceVersion = value; }
        }

        /// <summary>
        /// Gets or sets the plugin version.
        /// </summary>
        /// <value>The plugin version.</value>
        public string PluginVersion
        {
            get { return _pluginVersion; }
            set { _pluginVersion = value; }
        }

        /// <summary>
        /// Gets or sets the name of the bundle.
        /// </summary>
        /// <value>The name of the bundle.</value>
        public string BundleName
        {
            get { return _bundleName; }
            set { _bundleName = value; }
        }

        /// <summary>
        /// Gets or sets the element designation.
        /// </summary>
        /// <value>The element designation.</value>
        public string ElementDesignation
        {
            get { return _elementDesignation; }
            set { _elementDesignation = value; }
        }

        /// <summary>
        /// Gets or sets the name of the element.
        /// </summary>
        /// <value>The name of the element.</value>
        public string ElementName
        {
            get { return _elementName; }
            set { _elementName = value; }
        }

        /// <summary>
        /// Gets or sets the element view.
        /// </summary>
        /// <value>The element view.</value>
        public string ElementView
        {
            get { return _elementView; }
            set { _elementView = value; }
        }

        /// <summary>
        /// Gets or sets the lenght.
        /// </summary>
        /// <value>The lenght.</value>
        public double Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public double Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// Gets or sets the thickness.
        /// </summary>
        /// <value>The thickness.</value>
        public double Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>The quantity.</value>
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the header label.
        /// </summary>
        /// <param name="writer">The writer.</param>

        public void WriteHeaderLabel(StreamWriter writer)
        {

            // Keeps the label centred with equal padding on both sides. The frame width gets the
            // same parity as the label. "WOOD WALL" (9) gives width 35 and padding (35-9)/2 = 13;
            // "FLOOR CASSETTE" (14) gives width 34 and padding 10. A label longer than 35
            // characters makes the padding negative, and new String then throws.
            int labelLength = MIN_HEADER_LABEL_LENGTH;
            if(_shortenLabel.Length % 2 != 0)
            {
                labelLength++;
            }
            int leftRightCellLength = (labelLength - _shortenLabel.Length) / 2;

            // Each banner row is "TXT ", a star, labelLength fill characters, a star and ";". All
            // five rows therefore have the same width.
            writer.WriteLine("TXT " + "*" + new String('*', labelLength) + "*" + ";");
            writer.WriteLine("TXT " + "*" + new String(' ', labelLength) + "*" + ";");
            writer.WriteLine("TXT " + "*" + new String(' ', leftRightCellLength) + _shortenLabel + new String(' ', leftRightCellLength) + "*" + ";");
            writer.WriteLine("TXT " + "*" + new String(' ', labelLength) + "*" + ";");
            writer.WriteLine("TXT " + "*" + new String('*', labelLength) + "*" + ";");

        }

        /// <summary>
        /// Write out the Header contents
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="isIncludeDecimals"></param>
        public void Write(StreamWriter writer, bool isIncludeDecimals)
        {
            // Lines are written in a fixed order: VERSION, the banner, the TXT lines, then ANR,
            // ELB, ELN, ELA and ELM.
            writer.WriteLine("VERSION " + _version + ";");

            WriteHeaderLabel(writer);
            // Splitting on '®' and joining with nothing removes every registered-trademark sign,
            // e.g. "Name® 2" becomes "Name 2".
            writer.WriteLine("TXT " + string.Join("", this._applicationNameAndVersion.Split('®')) + ";");
            writer.WriteLine("TXT " + "Job Name" + " " + _jobName + ";");
            // No format provider is given, so the date is written in the current culture's default
            // date and time format.
            writer.WriteLine("TXT " + string.Format("Date Created {0}", _dateCreated) + ";");
            writer.WriteLine("TXT " + "Interface Version" + " " + _interfaceVersion + ";");
            writer.WriteLine("TXT " + "Plugin Version" + " " + _pluginVersion + ";");
            writer.WriteLine("ANR " + _bundleName + ";");
            writer.WriteLine("ELB " + _elementDesignation + ";");
            writer.WriteLine("ELN " + _elementName + ";");
            writer.WriteLine("ELA" + " " + _elementView + ";");
            // ELM is padded to 10 columns, followed by length, height and thickness, each
            // formatted with width 9. Quantity is right-aligned in 9 columns, so 1 is written as
            // eight spaces and "1".
            writer.WriteLine(string.Format("{0}{1},{2},{3},{4,9};", "ELM".PadRight(10), WUPCommonHelper.ConvertRoundNumberToString(_length, isIncludeDecimals, 9), WUPCommonHelper.ConvertRoundNumberToString(_height, isIncludeDecimals, 9), WUPCommonHelper.ConvertRoundNumberToString(_thickness, isIncludeDecimals, 9), _quantity));

            // Pushes the buffered header text to the stream. The writer stays open for the
            // following sections.
            writer.Flush();
        }
        #endregion
    }
}

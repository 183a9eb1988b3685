/*
 * Base for production panels that hold the panel's overall size, origin, name, bundle placement,
 * file header and top and bottom plate lists. Subclasses fill these in and implement Write, using
 * the protected helpers to emit the panel start, panel end and end-of-file records.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.Sections.Members;

namespace LormeNix.Production.Output.Sections.Panels
{
    public abstract class CDTPanel
    {
        /// <summary>
        /// Record tags written to the output. SPB ends in a colon because its numeric fields follow
        /// on the same line; SPE and EOF are written as complete lines.
        /// </summary>
        public const string SPB = "SPB:";
        public const string SPE = "SPE;";
        public const string EOF = "EOF;";

        public const string FRAMING_STATION = "FRAMING_STATION;";
        public const string PANEL_IDENTIFICATION_TOPRAIL = "PANEL_IDENTIFICATION_TOPRAIL;";
        public const string NAILING_BOARD_OUTSIDE = "NAILING_BOARD_OUTSIDE;";
        public const string DRILLING_TOPRAIL = "DRILLING_TOPRAIL;";
        public const string DRILLING_STUD = "DRILLING_STUD;";
        public const string DRILLING_BOTTOMRAIL = "DRILLING_BOTTOMRAIL;";
        public const string SAW_LINE = "SAW_LINE;";
        public const string MILLING_BOARD_OUTSIDE = "MILLING_BOARD_OUTSIDE;";
        public const string PANEL_STACKER = "PANEL_STACKER;";
        public const string PANEL_CUT = "PANEL_CUT;";
        public const string GLUE_LINES = "GLUE_LINES;";
        /// <summary>
        /// Default bundle name for a panel that is not assigned to a bundle.
        /// </summary>
        public const string UNBUNDLED = "Unbundled";

        private string _nameExternal;
        private string _bundleName;
        private double _overallLength;
        private double _width;
        private double _thickness;
        private double _minX;
        private double _minY;
        private double _minZ;
        private string _filename;
        private CDTScheme _scheme;
        private CDTFileHeader _header;
        private CDTElementMeasurements _elementMeasurements;
        private int _bundleRow;
        private int _bundlePosition;
        /// <summary>
        /// Subclasses write the complete panel, usually by combining the SPB, SPE and EOF helpers
        /// with their own body.
        /// </summary>
        public abstract void Write(CDTWriter writer);

        /// <summary>
        /// Both plate lists start empty, so subclasses can add to them directly without assigning
        /// first.
        /// </summary>
        private List<CDTPlate> _topPlateList = new List<CDTPlate>();
        private List<CDTPlate> _bottomPlateList = new List<CDTPlate>();

        /// <summary>
        /// Bundle data defaults to "Unbundled", row 0 and position 0; size, origin, name and
        /// filename stay 0 or null until a subclass sets them.
        /// </summary>
        public CDTPanel(CDTScheme scheme)
        {
            this._scheme = scheme;
            this._bundleName = UNBUNDLED;
            this._bundleRow = 0;
            this._bundlePosition = 0;
        }

        public string NameExternal
        {
            get { return _nameExternal; }
            set { _nameExternal = value; }
        }

        public string BundleName
        {
            get { return _bundleName; }
            set { _bundleName = value; }
        }

        public double OverallLength
        {
            get { return _overallLength; }
            set { _overallLength = value; }
        }

        public double Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public double Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }

        public double MinX
        {
            get { return _minX; }
            set { _minX = value; }
        }

        public double MinY
        {
            get { return _minY; }
            set { _minY = value; }
        }

        public double MinZ
        {
            get { return _minZ; }
            set { _minZ = value; }
        }

        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public CDTScheme Scheme => this._scheme;

        public CDTFileHeader Header
        {
            get { return this._header; }
            set { this._header = value; }
        }

        /// <summary>
        /// Protected so that only subclasses set it or write it.
        /// </summary>
        protected CDTElementMeasurements ElementMeasurements
        {
            get { return this._elementMeasurements; }
            set { this._elementMeasurements = value; }
        }

        /// <summary>
        /// The setter is protected; outside code may change the list's contents but cannot replace
        /// the list.
        /// </summary>
        public List<CDTPlate> TopPlates
        {
            get => this._topPlateList;
            protected set => this._topPlateList = value;
        }

        public List<CDTPlate> BottomPlates
        {
            get { return _bottomPlateList; }
            protected set => this._bottomPlateList = value;
        }

        public int BundleRow
        {
            get => this._bundleRow;
            set => this._bundleRow = value;
        }

        public int BundlePosition
        {
            get => this._bundlePosition;
            set => this._bundlePosition = value;
        }

        /// <summary>
        /// Writes one line: "SPB:", then length, width, thickness and the three minimum
        /// coordinates, each passed with a width of 8 and a trailing colon, then the external name
        /// ending in a semicolon.
        /// </summary>
        protected void WriteSPB(CDTWriter writer)
        {
            writer.Write(SPB);
            writer.Write(this._overallLength, "{0,8}:");
            writer.Write(this._width, "{0,8}:");
            writer.Write(this._thickness, "{0,8}:");
            writer.Write(this._minX, "{0,8}:");
            writer.Write(this._minY, "{0,8}:");
            writer.Write(this._minZ, "{0,8}:");
            // The name is right-aligned to at least 8 characters; a null name gives 8 spaces.
            writer.WriteLine($"{this._nameExternal,8};");
        }

        protected void WriteSPE(CDTWriter writer)
        {
            // Closes the panel opened by WriteSPB.
            writer.WriteLine(SPE);
        }

        protected void WriteEOF(CDTWriter writer)
        {
            // Marks the end of the file and is written after the last panel.
            writer.WriteLine(EOF);
        }
    }
}

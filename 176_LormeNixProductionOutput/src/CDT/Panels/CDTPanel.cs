/*
 * Holds the panel-level data for a CDT output file and the helpers that write the panel's begin
 * record, end record and end-of-file marker. The data is name, bundle placement, scheme, overall
 * size and minimum coordinates. Subclasses supply Write and GetAllMembers. WriteSPB dereferences
 * the six dimension and coordinate values, so they must be set before it runs.
 * AdjustMembersPosition uses GetAllMembers to snap touching members together so that, on each
 * axis, a member's converted minimum equals the converted maximum of the member it abuts.
 */
using System;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Sections;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Panels
{
    public abstract class CDTPanel
    {
        /// <summary>
        /// SPB ends in ':' because the begin record continues on the same line with colon-separated
        /// fields; SPE and EOF are complete lines ending in ';'.
        /// </summary>
        public const string SPB = "SPB:";
        public const string SPE = "SPE;";
        public const string EOF = "EOF;";

        public const string FRAMING_STATION = "FRAMING_STATION;";
        public const string PANEL_IDENTIFICATION_TOPRAIL = "PANEL_IDENTIFICATION_TOPRAIL;";
        public const string PANEL_IDENTIFICATION_BOTTOMRAIL = "PANEL_IDENTIFICATION_BOTTOMRAIL;";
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
        /// Bundle name a panel keeps until a caller assigns a real bundle.
        /// </summary>
        public const string UNBUNDLED = "Unbundled";

        private string _nameExternal;
        private string _bundleName;
        private CDTValue _overallLength;
        private CDTValue _width;
        private CDTValue _thickness;
        private CDTValue _minX;
        private CDTValue _minY;
        private CDTValue _minZ;
        private string _filename;
        private CDTScheme _scheme;

        private CDTFileHeader _header;
        private CDTElementMeasurements _elementMeasurements;

        private int _bundleRow;
        private int _bundlePosition;

        /// <summary>
        /// A new panel is unbundled at row 0, position 0; the name, dimension and coordinate fields
        /// stay null until set.
        /// </summary>
        public CDTPanel(CDTScheme scheme)
        {
            _scheme = scheme;
            _bundleName = UNBUNDLED;
            _bundleRow = 0;
            _bundlePosition = 0;
        }

        public abstract void Write(CDTWriter writer);

        /// <summary>
        /// AdjustMembersPosition changes the converted values on the objects this returns, so those
        /// objects are what its adjustments reach.
        /// </summary>
        public abstract List<ICDTMember> GetAllMembers();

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
        public CDTValue OverallLength
        {
            get { return _overallLength; }
            set { _overallLength = value; }
        }
        public CDTValue Width
        {
            get { return _width; }
            set { _width = value; }
        }
        public CDTValue Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }
        public CDTValue MinX
        {
            get { return _minX; }
            set { _minX = value; }
        }
        public CDTValue MinY
        {
            get { return _minY; }
            set { _minY = value; }
        }
        public CDTValue MinZ
        {
            get { return _minZ; }
            set { _minZ = value; }
        }
        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }
        /// <summary>
        /// Read-only; the scheme is fixed by the constructor.
        /// </summary>
        public CDTScheme Scheme
        {
            get { return _scheme; }
        }

        public CDTFileHeader Header
        {
            get { return _header; }
            set { _header = value; }
        }
        protected CDTElementMeasurements ElementMeasurements
        {
            get { return _elementMeasurements; }
            set { _elementMeasurements = value; }
        }

        public int BundleRow
        {
            get { return _bundleRow;  }
            set { _bundleRow = value; }
        }
        public int BundlePosition
        {
            get { return _bundlePosition; }
            set { _bundlePosition = value; }
        }

        protected void WriteSPB(CDTWriter writer)
        {
            writer.Write(SPB);
            
            // Each value is written as already converted and padded to eight characters before its
            // ':', so a value printing as 2400 becomes four spaces, then "2400:".
            writer.WriteWithoutConvert(_overallLength.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(_width.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(_thickness.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(_minX.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(_minY.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(_minZ.ConvertedValue, "{0,8}:");
            // The name closes the record with ';' and a line break, padded like the numbers; a
            // null name formats as empty, giving eight spaces.
            writer.WriteLine(String.Format("{0,8};", _nameExternal));
        }

        protected void WriteSPE(CDTWriter writer)
        {
            writer.WriteLine(SPE);
        }

        protected void WriteEOF(CDTWriter writer)
        {
            writer.WriteLine(EOF);
        }

        protected virtual void AdjustMembersPosition()
        {
            var allMembers = this.GetAllMembers();
            // Members are visited from the lowest MinX, then MinY, then MinZ, so later members can
            // overwrite values an earlier visit set.
            foreach (var member in allMembers.OrderBy(m => m.MinX)
                                             .ThenBy(m => m.MinY)
                                             .ThenBy(m => m.MinZ))
            {
                // Members whose MaxX lies within Tolerance.Distance of this member's MinX touch it
                // from below. Matching compares MinX/MaxX, while only the ConvertedValue fields
                // are changed.
                var possibleReferences = allMembers.Where(m => m.MaxX.IsEqual(member.MinX, Tolerance.Distance));

                if (possibleReferences.Any())
                {
                    // If several members touch, the largest converted maximum wins. For example,
                    // neighbours with converted MaxX 100 and 101 both within tolerance give this
                    // member a converted MinX of 101.
                    member.MinXValue.ConvertedValue = possibleReferences.Max(m => m.MaxXValue.ConvertedValue);
                }

                // In the forward direction, every member starting where this one ends gets its
                // converted MinX set to this member's converted MaxX. When that member is visited
                // itself, the step above can replace the value again.
                foreach (var member2 in allMembers.Where(m => m.MinX.IsEqual(member.MaxX, Tolerance.Distance)))
                {
                    member2.MinXValue.ConvertedValue = member.MaxXValue.ConvertedValue;
                }

                // The same backward and forward snapping is repeated for Y, independent of the X
                // result.
                possibleReferences = allMembers.Where(m => m.MaxY.IsEqual(member.MinY, Tolerance.Distance));

                if (possibleReferences.Any())
                {
                    member.MinYValue.ConvertedValue = possibleReferences.Max(m => m.MaxYValue.ConvertedValue);
                }

                foreach (var member2 in allMembers.Where(m => m.MinY.IsEqual(member.MaxY, Tolerance.Distance)))
                {
                    member2.MinYValue.ConvertedValue = member.MaxYValue.ConvertedValue;
                }

                // Z is handled last, in the same way.
                possibleReferences = allMembers.Where(m => m.MaxZ.IsEqual(member.MinZ, Tolerance.Distance));

                if (possibleReferences.Any())
                {
                    member.MinZValue.ConvertedValue = possibleReferences.Max(m => m.MaxZValue.ConvertedValue);
                }

                foreach (var member2 in allMembers.Where(m => m.MinZ.IsEqual(member.MaxZ, Tolerance.Distance)))
                {
                    member2.MinZValue.ConvertedValue = member.MaxZValue.ConvertedValue;
                }
            }
        }
    }
}

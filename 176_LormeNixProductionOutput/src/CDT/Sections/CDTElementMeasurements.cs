/*
 * Derives a panel's overall framing extents from the bounding coordinates of its wood members and
 * writes them as one colon-separated ELM record. Each constructor fills the three numeric extents
 * and the four text fields. The floor constructor also reverts each extent through the scheme into
 * display strings, while the wall and raw-value constructors leave those strings empty. Write runs
 * after construction and emits the fields in a fixed order, in right-aligned eight-character
 * columns with a closing semicolon.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Panels;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Sections.Members;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace LormeNix.Production.Output.CDT.Sections
{
    public class CDTElementMeasurements
    {
        #region Constructors

        public CDTElementMeasurements() { }

        /// <summary>
        /// Keeps only the converted values of the given extents; Type takes the default constant
        /// and the three display strings start empty.
        /// </summary>
        public CDTElementMeasurements(CDTValue frameworkLength, CDTValue frameworkWidth, CDTValue frameworkThickness)
        {
            _frameworkLength = frameworkLength.ConvertedValue;
            _frameworkWidth = frameworkWidth.ConvertedValue;
            _frameworkThickness = frameworkThickness.ConvertedValue;
            _type = DEFAULT_TYPE;
            _length = string.Empty;
            _frameworkMeasurements = string.Empty;
            _quality = string.Empty;
        }

        public CDTElementMeasurements(CDTWallPanel wallPanel, CDTScheme scheme)
        {
            _type = DEFAULT_TYPE;
            _length = string.Empty;
            _frameworkMeasurements = string.Empty;
            _quality = string.Empty;

            var members = new List<CDTWoodMember>();

            // When the scheme includes all attached plates, every framing member counts; otherwise
            // the non-plate members plus the top and bottom plate are used.
            if (scheme.IsIncludeAllAttachedPlates == true)
            {
                members.AddRange(wallPanel.GetFramingMembers());
            }
            else
            {
                members.AddRange(wallPanel.GetFramingNotPlateMembers());
                members.Add(wallPanel.TopPlate);
                members.Add(wallPanel.BottomPlate);
            }

            // Length and thickness are spans, the largest max minus the smallest min, so one
            // member starting at X 10 and another ending at X 250 give 240; the LINQ Max and Min
            // throw if the member list is empty.
            _frameworkLength = members.Max(m => m.MaxXValue.ConvertedValue) - 
                               members.Min(m => m.MinXValue.ConvertedValue);
            
            _frameworkThickness = members.Max(m => m.MaxZValue.ConvertedValue) -
                                  members.Min(m => m.MinZValue.ConvertedValue);
            
            // Width is the largest MaxY alone, measured from zero rather than as a span like the
            // other two extents.
            _frameworkWidth = members.Max(m => m.MaxYValue.ConvertedValue);
        }
        
        public CDTElementMeasurements(CDTFloorPanel floorPanel, CDTScheme scheme)
        {
            _type = DEFAULT_TYPE;

            var members = floorPanel.WoodMembers;

            // Falls back to all members only when the panel has no wood members; if both
            // collections are empty, Max below throws.
            var relatedMembers = members.Count == 0 ? floorPanel.AllMembers : members;

            _frameworkLength = relatedMembers.Max(m => m.MaxXValue.ConvertedValue) -
                               relatedMembers.Min(m => m.MinXValue.ConvertedValue);

            _frameworkWidth = relatedMembers.Max(m => m.MaxYValue.ConvertedValue) -
                              relatedMembers.Min(m => m.MinYValue.ConvertedValue);

            _frameworkThickness = relatedMembers.Max(m => m.MaxZValue.ConvertedValue) -
                                  relatedMembers.Min(m => m.MinZValue.ConvertedValue);

            // Each extent is reverted through the scheme and formatted for display, so length,
            // width and thickness fill Length, FrameworkMeasurements and Quality respectively.
            var value = CDTHelper.RevertValue(_frameworkLength, scheme);
            _length = CDTHelper.GetDisplayELMValue(value);

            value = CDTHelper.RevertValue(_frameworkWidth, scheme);
            _frameworkMeasurements = CDTHelper.GetDisplayELMValue(value);

            value = CDTHelper.RevertValue(_frameworkThickness, scheme);
            _quality = CDTHelper.GetDisplayELMValue(value);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Record tag written at the start of the line, followed by a colon.
        /// </summary>
        private const string MARKER = "ELM";
        private const string DEFAULT_TYPE = "1";

        private double _frameworkLength;
        public double FrameworkLength
        {
            get { return _frameworkLength; }
            set { _frameworkLength = value; }
        }

        private double _frameworkWidth;
        public double FrameworkWidth
        {
            get { return _frameworkWidth; }
            set { _frameworkWidth = value; }
        }

        private double _frameworkThickness;
        public double FrameworkThickness
        {
            get { return _frameworkThickness; }
            set { _frameworkThickness = value; }
        }

        private string _type;
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _length;
        public string Length
        {
            get { return _length; }
            set { _length = value; }
        }

        private string _frameworkMeasurements;
        public string FrameworkMeasurements
        {
            get { return _frameworkMeasurements; }
            set { _frameworkMeasurements = value; }
        }

        private string _quality;
        public string Quality
        {
            get { return _quality; }
            set { _quality = value; }
        }

        #endregion

        #region Methods

        [ExcludeFromCodeCoverage]
        public void Write(CDTWriter writer)
        {
            writer.Write(MARKER + ":");
            // The three numeric extents go out without further conversion, each padded to eight
            // characters and followed by a colon.
            writer.WriteWithoutConvert(FrameworkLength, "{0,8}:");
            writer.WriteWithoutConvert(FrameworkWidth, "{0,8}:");
            writer.WriteWithoutConvert(FrameworkThickness, "{0,8}:");

            // Type is left-padded to eight, so the default 1 prints as seven spaces and then 1;
            // the last field ends with a semicolon before the line break.
            writer.Write(Type.PadLeft(8) + ":");
            writer.Write(string.Format("{0,8}:", Length));
            writer.Write(string.Format("{0,8}:", FrameworkMeasurements));
            writer.Write(string.Format("{0,8};", Quality));
            writer.WriteLine("");
        }

        #endregion
    }
}

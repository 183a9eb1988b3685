using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Production.Output.WUP.Utilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.Production.Output.WUP.Components
{
    /// <summary>
    /// Module Component that manages the handling of the module data
    /// </summary>
    public class WUPModule
    {
        #region Constants

        /// <summary>
        /// Constant for Start Module Signature.
        /// </summary>
        private const string START_MODULE_SIGNATURE = "MODUL";

        /// <summary>
        /// Constant for End Module Signature
        /// </summary>
        private const string END_MODULE_SIGNATURE = "ENDMODUL";

        #endregion

        #region Class Variables

        /// <summary>
        /// The length
        /// </summary>
        private double _length;

        /// <summary>
        /// The width
        /// </summary>
        private double _width;

        /// <summary>
        /// The height
        /// </summary>
        private double _height;

        /// <summary>
        /// The x position
        /// </summary>
        private double _xPosition;

        /// <summary>
        /// The y position
        /// </summary>
        private double _yPosition;

        /// <summary>
        /// The name of the member
        /// </summary>
        private string _memberName;

        /// <summary>
        /// The start position
        /// </summary>
        private double _startPosition;


        /// <summary>
        /// A list of components
        /// </summary>
        private List<WUPComponent> _componentList = new List<WUPComponent>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WUPModule"/> class.
        /// </summary>
        public WUPModule()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WUPModule"/> class.
        /// </summary>
        /// <param name="memberRecords">The member records.</param>
        /// <param name="scheme">The scheme.</param>
        /// <param name="panelMaxZ">The panel max z value.</param>
        /// <param name="spacing">The spacing.</param>
        /// <param name="obstructionRecordList">The obstruction record list.</param>
        /// <param name="liftingPointList">The lifting point list.</param>
        /// <param name="nameExternal">The name external.</param>
        public WUPModule(IEnumerable<IOutputMemberRecord> memberRecords, WUPScheme scheme,
            double panelMaxZ, double spacing,
            IEnumerable<IOutputAssemblyObstructionRecord> obstructionRecordList,
            IEnumerable<IOutputAssemblyObstructionRecord> liftingPointList,
            string nameExternal)
        {
            foreach (var memberRecord in memberRecords)
            {
                // Members for which GetComponent returns null are left out of the module. They
                // still count in the extents below.
                var component = WUPCommonHelper.GetComponent(memberRecord, panelMaxZ, spacing, 0, scheme, obstructionRecordList, liftingPointList, false);
                if (component != null)
                {
                    _componentList.Add(component);
                }
            }

            // Extents cover every member point. memberRecords must not be empty and each member
            // needs points, or Max and Min throw.
            var xMax = memberRecords.Max(m => m.Points.Max(p => p.X));
            var xMin = memberRecords.Min(m => m.Points.Min(p => p.X));
            var yMax = memberRecords.Max(m => m.Points.Max(p => p.Y));
            var yMin = memberRecords.Min(m => m.Points.Min(p => p.Y));
            // Z extents come from the Y values of each member's last side view. A member without
            // side views gives null here and throws.
            var zMax = memberRecords.Max(m => m.SideViews.LastOrDefault().PointList.Max(p => p.Y));
            var zMin = memberRecords.Min(m => m.SideViews.LastOrDefault().PointList.Min(p => p.Y));

            // Only X includes the spacing offset. Spacing 500 and xMin 1200 give an XPosition of
            // 1700, while YPosition is yMin alone.
            _xPosition = spacing + xMin;
            _yPosition = yMin;
            _length = xMax - xMin;
            _width = yMax - yMin;
            _height = zMax - zMin;
            _memberName = nameExternal;
            // Modules built from members always start at 0.
            _startPosition = 0;

            // Must run after XPosition and YPosition are set. It moves every component by the
            // module origin, so component positions become relative to the module.
            _componentList.ForEach(c => c.Shift(-XPosition, -YPosition));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>The length.</value>
        public double Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public double Width
        {
            get { return _width; }
            set { _width = value; }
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
        /// Gets or sets the x position.
        /// </summary>
        /// <value>The x position.</value>
        public double XPosition
        {
            get { return _xPosition; }
            set { _xPosition = value; }
        }

        /// <summary>
        /// Gets or sets the y position.
        /// </summary>
        /// <value>The y position.</value>
        public double YPosition
        {
            get { return _yPosition; }
            set { _yPosition = value; }
        }

        /// <summary>
        /// Gets or sets the name of the member.
        /// </summary>
        /// <value>The name of the member.</value>
        public string MemberName
        {
            get { return _memberName; }
            set { _memberName = value; }
        }

        /// <summary>
        /// Gets or sets the start position.
        /// </summary>
        /// <value>The start position.</value>
        public double StartPosition
        {
            get { return _startPosition; }
            set { _startPosition = value; }
        }

        /// <summary>
        /// Gets or sets the component list.
        /// </summary>
        /// <value>The component list.</value>
        public List<WUPComponent> Components
        {
            get { return _componentList; }
            set { _componentList = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Write out the module component
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="isIncludeDecimals"></param>
        public void Write(StreamWriter writer, bool isIncludeDecimals)
        {
            // MODUL line: length, width, height, X, Y, member name and start position, separated
            // by commas.
            writer.Write(START_MODULE_SIGNATURE.PadRight(10));
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_length, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_width, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_height, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_xPosition, isIncludeDecimals, 9) + ",");
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_yPosition, isIncludeDecimals, 9) + ",");

            //-- Need extra length for longer text
            if (_memberName.Length > 10)
            {
                // Names up to 10 characters are right-aligned in 10 columns; "STUD1" gets 5
                // leading spaces. Longer names get 11 leading spaces. A null name throws here.
                writer.Write(_memberName.PadLeft(11 + _memberName.Length) + ",");
            }
            else
            {
                writer.Write(_memberName.PadLeft(10) + ",");
            }
            
            writer.Write(WUPCommonHelper.ConvertRoundNumberToString(_startPosition, isIncludeDecimals, 9) + ";");
            writer.WriteLine();

            // Components are written sorted by X and then by Y, independent of insertion order.
            // OrderBy is stable, so full ties keep their list order.
            foreach (var component in _componentList.OrderBy(c => c.XPosition).ThenBy(c => c.YPosition))
            {
                component.Write(writer, isIncludeDecimals);
            }
            
            // Closes the block after all of its components. Flush pushes the text to the stream
            // without closing the writer.
            writer.WriteLine(END_MODULE_SIGNATURE+";");
            writer.Flush();
        }
        #endregion
    }
}

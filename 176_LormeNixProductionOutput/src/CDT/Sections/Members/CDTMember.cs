/*
 * Abstract base for member records that store a minimum corner and a size on each axis as
 * CDTValue. Length runs along X, width along Y and thickness along Z. The double properties read
 * each value's raw Value, while the Max*Value properties combine values with CDTValue's addition
 * operator. Maximums are derived rather than stored, so they follow any change to a minimum or a
 * size.
 */
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Sections.Members;

namespace LormeNix.Production.Output.CDT.Sections.Members
{
    public abstract class CDTMember : ICDTMember
    {
        private CDTValue _lengthValue;
        private CDTValue _widthValue;
        private CDTValue _thicknessValue;
        private CDTValue _minXValue;
        private CDTValue _minYValue;
        private CDTValue _minZValue;

        public CDTMember()
        {
        }

        public CDTValue LengthValue
        {
            get { return _lengthValue; }
            set { _lengthValue = value; }
        }
        public double Length => _lengthValue.Value;

        public CDTValue WidthValue
        {
            get { return _widthValue; }
            set { _widthValue = value; }
        }
        public double Width => _widthValue.Value;
        public CDTValue ThicknessValue
        {
            get { return _thicknessValue; }
            set { _thicknessValue = value; }
        }
        public double Thickness => _thicknessValue.Value;

        public CDTValue MinXValue
        {
            get { return _minXValue; }
            set { _minXValue = value; }
        }
        public double MinX => _minXValue.Value;
        /// <summary>
        /// MaxX adds raw values; for example, MinX 100 with Length 2400 gives 2500.
        /// </summary>
        public double MaxX => _minXValue.Value + _lengthValue.Value;
        /// <summary>
        /// Unlike MaxX, this keeps the result as a CDTValue, built with CDTValue's addition
        /// operator.
        /// </summary>
        public CDTValue MaxXValue => _minXValue + _lengthValue;

        public CDTValue MinYValue
        {
            get { return _minYValue; }
            set { _minYValue = value; }
        }
        public double MinY => _minYValue.Value;
        public double MaxY => _minYValue.Value + _widthValue.Value;
        public CDTValue MaxYValue => _minYValue + _widthValue;

        public CDTValue MinZValue
        {
            get { return _minZValue; }
            set { _minZValue = value; }
        }
        public double MinZ => _minZValue.Value;
        public double MaxZ => _minZValue.Value + _thicknessValue.Value;
        public CDTValue MaxZValue => _minZValue + _thicknessValue;

        public void ShiftY(double shiftValue, CDTScheme scheme)
        {
            // Only the Y minimum is rebuilt under the scheme; width is untouched, so MaxY and
            // MaxYValue move by the same shift.
            _minYValue = CDTHelper.CreateValue(_minYValue.Value + shiftValue, scheme);
        }

        public abstract void Write(CDTWriter writer);
    }
}

/*
 * Holds a splice position, size and index, and writes them as a single colon-separated SPLICE
 * record.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;

namespace LormeNix.Production.Output.Sections
{
    public class CDTSplice
    {
        private const string MARKER = "SPLICE";

        private CDTValue _xPosition;
        private CDTValue _yPosition;
        private double _size;
        private int _index;

        public CDTSplice() { }

        /// <summary>
        /// Size and index default to 0 when omitted.
        /// </summary>
        public CDTSplice(CDTValue xPosition, CDTValue yPosition, double size = 0, int index = 0)
        {
            _xPosition = xPosition;
            _yPosition = yPosition;
            _size = size;
            _index = index;
        }

        public CDTValue XPosition
        {
            get { return _xPosition; }
            set { _xPosition = value; }
        }

        public CDTValue YPosition
        {
            get { return _yPosition; }
            set { _yPosition = value; }
        }

        public double Size
        {
            get { return _size; }
            set { _size = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public void Write(CDTWriter writer)
        {
            writer.Write($"{MARKER}:");
            // Both positions are CDTValues, so their already converted values pass straight to the
            // writer.
            writer.WriteWithoutConvert(_xPosition.ConvertedValue, "{0,8}:");
            writer.WriteWithoutConvert(_yPosition.ConvertedValue, "{0,8}:");
            writer.Write(_size, "{0,8}:");
            // The index is right-aligned in eight characters, and the semicolon closes the record
            // before the line break.
            writer.Write($"{_index,8};");
            writer.WriteLine("");
        }
    }
}

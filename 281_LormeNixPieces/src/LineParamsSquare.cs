/*
 * Adds an offset Parameter to the four lines of LineParamsWith4Lines and reports TYPE_SQUARE while
 * line1 is set. Initialize, Copy and Clone call the base first and then handle the offset. GetData
 * and SetData store the offset ahead of the lines.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Persistence.Utilities;
using LormeNix.Geometry;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Pieces
{
    [Serializable]
    public class LineParamsSquare : LineParamsWith4Lines
    {
        Parameter _offset;
        public Parameter offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public override LineType type
        {
            get
            {
                // A null line1 makes the type LINE_UNDEFINED.
                if (line1 == null) return LineType.LINE_UNDEFINED;
                return LineType.TYPE_SQUARE;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (offset == null) offset = new Parameter();
            // An existing offset is set back to zero in place rather than replaced.
            offset.Set(0, true);
        }

        public override UndoRedoMemento GetData()
        {
            // Slot 0 is the offset and slots 1 to 4 are the lines; SetData reads the same
            // positions.
            object[] data = new object[5] { _offset, line1, line2, line3, line4 };
            UndoRedoMemento m = new UndoRedoMemento(data);
            return m;
        }

        public override void SetData(UndoRedoMemento memento)
        {
            // An empty state array restores nothing.
            if (((object[])memento.StateData).Length > 0)
            {
                _offset = (Parameter)(((object[])memento.StateData)[0]);
                line1 = (MLine)(((object[])memento.StateData)[1]);
                line2 = (MLine)(((object[])memento.StateData)[2]);
                line3 = (MLine)(((object[])memento.StateData)[3]);
                line4 = (MLine)(((object[])memento.StateData)[4]);
            }
        }

        public override void Copy(LineParameter from)
        {
            if (from == null || this == from) return;

            base.Copy(from);
            LineParamsSquare src = from as LineParamsSquare;
            if (src != null)
            {
                // A null source offset leaves this one null; otherwise the existing Parameter is
                // reused and filled from the source.
                offset = (src.offset == null) ? null : ((offset == null) ? new Parameter() : offset);
                if (offset != null) offset.Copy(src.offset);

            }
        }
      
        public override object Clone()
        {
            LineParamsSquare newLp = (LineParamsSquare)base.Clone();
            // The offset is cloned so edits to the copy's offset do not reach this object.
            newLp._offset = (_offset == null) ? null : (Parameter)_offset.Clone();
            return newLp;
        }
    }
}

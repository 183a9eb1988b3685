/*
 * Stores a length Parameter, three MLine references and an orientation Point2D for a line that
 * reports TYPE_SQUARE_CUT_FIXED_LENGTH. Initialize resets the lines and length, and IsComplete
 * checks that all three lines have members. GetData and SetData pass all five values through an
 * undo memento. Copy fills this object's own length and line instances from another object of the
 * same type.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Persistence.Utilities;
using LormeNix.Geometry;

namespace LormeNix.Pieces
{
    [Serializable]
    public class LineParamsSquareCutFixedLength : LineParameter
    {
        private Parameter _length; 
        public Parameter length
        {
            get { return _length; }
            set { _length = value; }
        }

        private MLine _line1;
        public MLine line1
        {
            get { return _line1; }
            set { _line1 = value; }
        }
        
        private MLine _line2;
        public MLine line2
        {
            get { return _line2; }
            set { _line2 = value; }
        }

        private MLine _line3;
        public MLine line3
        {
            get { return _line3; }
            set { _line3 = value; }
        }

		/// <summary>
		/// Takes part in Copy and in the undo memento, but Initialize does not reset it.
		/// </summary>
		LormeNix.Geometry.Point2D _orientationPt;
        public LormeNix.Geometry.Point2D OrientationPt
        {
            get { return _orientationPt; }
            set { _orientationPt = value; }
        }

        /// <summary>
        /// Length, the three lines and the orientation point are copied here; the length and lines
        /// are copied into this object's own instances.
        /// </summary>
        public override void Copy(LineParameter from)
        {
            if (from == null || this == from)
                return;

            base.Copy(from);
            LineParamsSquareCutFixedLength src = from as LineParamsSquareCutFixedLength;
            if (src != null)
            {
                // The orientation point is assigned directly, not filled through a Copy call as
                // the length and lines are.
                OrientationPt = src.OrientationPt;
                // A null source length gives null here; otherwise the existing Parameter is kept,
                // or created, and receives the source's value.
                length = (src.length == null) ? null : ((length == null) ? new Parameter() : length);
                if (length != null)
                    length.Copy(src.length);
                // The three lines follow the same rule, so this object keeps its own MLine
                // instances while referring to the source's members.
                line1 = (src.line1 == null) ? null : ((line1 == null) ? new MLine() : line1);
                if (line1 != null)
                    line1.Copy(src.line1);
                line2 = (src.line2 == null) ? null : ((line2 == null) ? new MLine() : line2);
                if (line2 != null)
                    line2.Copy(src.line2);
                line3 = (src.line3 == null) ? null : ((line3 == null) ? new MLine() : line3);
                if (line3 != null)
                    line3.Copy(src.line3);

            }
        }

        public override LineType  type{get{return LineType.TYPE_SQUARE_CUT_FIXED_LENGTH;}}

        public override void Initialize()
        {
            // Fresh MLines have no member, so IsComplete is false after a reset.
            line1 = new MLine();
            line2 = new MLine();
            line3 = new MLine();
            // The length is zeroed in place when it already exists. OrientationPt is left
            // untouched, so a previous point survives a reset.
            if (length == null) length = new Parameter();
            length.Set(0, true);

        }
        public override bool IsComplete()
        {
            // Only the three lines decide completeness. The length and orientation point are not
            // checked.
            return ((_line1 != null) && (_line2 != null) && (_line3 != null)
                && (_line1.member != null) && (_line2.member != null) && (_line3.member != null));
        }

        public override UndoRedoMemento GetData()
        {
            // The order is length, orientation point, then line1 to line3, and SetData reads
            // indices 0 to 4 in the same order.
            object[] data = new object[5] { _length, _orientationPt ,_line1, _line2, _line3 };
            UndoRedoMemento m = new UndoRedoMemento(data); 
            return m;
        }
        public override  void SetData(UndoRedoMemento memento)
        {
            // An empty state array restores nothing. Otherwise all five slots are read.
            if(((object[]) memento.StateData).Length > 0)
            {
                _length = (Parameter)(((object[])memento.StateData)[0]);
                _orientationPt = (LormeNix.Geometry.Point2D)(((object[])memento.StateData)[1]);
                _line1 = (MLine)(((object[])memento.StateData)[2]);
                _line2 = (MLine)(((object[])memento.StateData)[3]);
                _line3 = (MLine)(((object[])memento.StateData)[4]);
            }
        }
    }
}

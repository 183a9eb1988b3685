/*
 * Stores a percentage Parameter and two MLine references for a line that reports TYPE_DIVISION.
 * Initialize resets all three fields, and IsComplete checks that both lines point at a member.
 * GetData and SetData pass the three fields through an undo memento in a fixed order. Copy fills
 * this object's own instances from another one, and Clone gives a new object its own clones.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Pieces
{
    [Serializable]
    public class LineParamsDivision : LineParameter
    {       
        /// <summary>
        /// Backing field for both Percentage and pct, so a value written through one property is
        /// read back through the other.
        /// </summary>
        Parameter _percentage;
        public Parameter Percentage
        {
            get { return _percentage; }
            set { _percentage = value; }
        }

        public Parameter pct
        {
            get { return _percentage; }
            set { _percentage = value; }
        }

        MLine _line1;
        public MLine line1
        {
            get { return _line1; }
            set { _line1 = value; }
        }

        MLine _line2;
        public MLine line2
        {
            get { return _line2;  }
            set { _line2 = value; }
        }

        public override LineType  type{get{return LineType.TYPE_DIVISION;}}

        public override void Initialize()
        {
            // Fresh MLines have no member, so IsComplete stays false until members are assigned to
            // both lines.
            line1 = new MLine();
            line2 = new MLine();
            // An existing Parameter is kept and reset in place, so other holders of it see the
            // zeroed value; a new one is made only when the field is null.
            if (pct == null) pct = new Parameter();
            pct.Set(0, true);

        }
        public override bool IsComplete()
        {
            return ((line1 != null) && (line2 != null)
                && (line1.member != null) && (line2.member != null));
                
        }

        public override UndoRedoMemento GetData()
        {
            // The order percentage, line1, line2 must match the indices SetData reads; the array
            // holds the current MLine objects, not copies.
            object[] data = new object[3] {_percentage ,line1, line2 };
            UndoRedoMemento m = new UndoRedoMemento(data); 
            return m;
        }

        public override void SetData(UndoRedoMemento memento)
        {
            // An empty state array leaves every field unchanged; a non-empty one is read as having
            // all three slots.
            if (((object[])memento.StateData).Length > 0)
            {
                _percentage = (Parameter)(((object[])memento.StateData)[0]);
                _line1 = (MLine)(((object[])memento.StateData)[1]);
                _line2 = (MLine)(((object[])memento.StateData)[2]);
            }
        }

        public override void Copy(LineParameter from)
        {
            if (from == null || this == from)
                return;

            base.Copy(from);
            LineParamsDivision src = from as LineParamsDivision;
            if (src != null)
            {
                // A null source line makes this line null. Otherwise the existing MLine is reused,
                // or created if missing, and filled through MLine.Copy, so this object never holds
                // the source's MLine instance.
                line1 = (src.line1 == null) ? null : ((line1 == null) ? new MLine() : line1);
                if (line1 != null)
                    line1.Copy(src.line1);
                line2 = (src.line2 == null) ? null : ((line2 == null) ? new MLine() : line2);
                if (line2 != null)
                    line2.Copy(src.line2);
                pct = (src.pct == null) ? null : ((pct == null) ? new Parameter() : pct);
                if (pct != null)
                    pct.Copy(src.pct);
            }
        }

        public override object  Clone()
        {
            // After the base clone, both lines and the percentage are cloned so the copy does not
            // share these objects. MLine.Clone is memberwise, so the cloned lines still refer to
            // the same Member.
            LineParamsDivision newLp = (LineParamsDivision)base.Clone();
            newLp._line1 = (_line1 == null) ? null : (MLine)_line1.Clone();
            newLp._line2 = (_line2 == null) ? null : (MLine)_line2.Clone();
            newLp._percentage = (_percentage == null) ? null : (Parameter)_percentage.Clone();
            return newLp;
        }
    }
}

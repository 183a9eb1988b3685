/*
 * Stores a spacing Parameter and two MLine references for a line that reports TYPE_PARALLEL_TO.
 * Initialize resets them, and IsComplete checks that both lines point at a member. GetData and
 * SetData pass spacing and the two lines through an undo memento. Copy and Clone keep separate
 * instances for this object.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Pieces
{
    [Serializable]
    public class LineParamsStud : LineParameter
    {
        /// <summary>
        /// Reached only through the spacing property and the memento, Copy and Clone methods below.
        /// </summary>
        Parameter _spacing;
        public Parameter spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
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
             
        public override LineType type{get{return LineType.TYPE_PARALLEL_TO;}}

        public override void Initialize()
        {
            // New MLines start without a member, so IsComplete is false until both members are
            // assigned.
            line1 = new MLine();
            line2 = new MLine();
            // An existing spacing Parameter is reset to zero in place; a new one is made only when
            // it is null.
            if (spacing == null) spacing = new Parameter();
            spacing.Set(0, true);
        }
        
        public override bool IsComplete()
        {
            // Both lines must exist and each must reference a member; the spacing value plays no
            // part.
            return ((line1 != null) && (line2 != null)
                && (line1.member != null) && (line2.member != null));                
        }

        public override UndoRedoMemento  GetData()
        {
            // Slot order spacing, line1, line2 must match SetData; the array holds the live MLine
            // objects.
            object[] data = new object[3] {_spacing, line1, line2 };
            UndoRedoMemento m = new UndoRedoMemento(data);
            return m;
        }
        
        public override void SetData(UndoRedoMemento memento)
        {
            // An empty array leaves every field as it was.
            if (((object[])memento.StateData).Length > 0)
            {
                _spacing = (Parameter)(((object[])memento.StateData)[0]);
                _line1 = (MLine)(((object[])memento.StateData)[1]);
                _line2 = (MLine)(((object[])memento.StateData)[2]);
            }
        }

        public override void Copy(LineParameter from)
        {
            if (from == null || this == from)
                return;

            base.Copy(from);
            LineParamsStud src = from as LineParamsStud;
            if (src != null)
            {
                // For each line and the spacing, a null source gives null here. Otherwise the
                // local instance is kept, or created, and filled by Copy, so the source's
                // instances are never shared.
                line1 = (src.line1 == null) ? null : ((line1 == null) ? new MLine() : line1);
                if (line1 != null)
                    line1.Copy(src.line1);
                line2 = (src.line2 == null) ? null : ((line2 == null) ? new MLine() : line2);
                if (line2 != null)
                    line2.Copy(src.line2);
                spacing = (src.spacing == null) ? null : ((spacing == null) ? new Parameter() : spacing);
                if (spacing != null)
                    spacing.Copy(src.spacing);
            }
        }

        public override object  Clone()
        {
            // The two lines and the spacing are cloned after the base clone, so the copies are
            // separate. The cloned MLines still point at the same Member.
            LineParamsStud newLp = (LineParamsStud)base.Clone();
            newLp._line1 = (_line1 == null) ? null : (MLine)_line1.Clone();
            newLp._line2 = (_line2 == null) ? null : (MLine)_line2.Clone();
            newLp._spacing = (_spacing == null) ? null : (Parameter)_spacing.Clone();
            return newLp;
        }
       
    }
}

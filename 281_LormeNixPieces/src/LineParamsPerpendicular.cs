/*
 * Stores an offset Parameter and three MLine references, and reports its type as
 * TYPE_FIXED_BY_ANGLES. Initialize gives it three empty lines and a zeroed offset, and IsComplete
 * requires all three lines to reference a member. GetData and SetData carry the offset and then
 * the three lines through an undo memento. Copy and Clone give this object its own line and offset
 * instances rather than sharing the source's.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Pieces
{
    [Serializable]
    public class LineParamsPerpendicular : LineParameter
    {
        Parameter  _offset;
        public Parameter offset
        {
            get { return _offset;  }
            set { _offset = value; }
        }

        MLine _line1;
        public MLine line1
        {
            get { return _line1;  }
            set { _line1 = value; }            
        }
        
        MLine _line2;
        public MLine line2
        {
            get { return _line2;  }
            set { _line2 = value; }            
        }

        MLine _line3;
        public MLine line3
        {
            get { return _line3;  }
            set { _line3 = value; }
        }
        
        /// <summary>
        /// Code that switches on type sees TYPE_FIXED_BY_ANGLES for objects of this class.
        /// </summary>
        public override LineType type { get { return LineType.TYPE_FIXED_BY_ANGLES; } }

        public override void Initialize()
        {
            line1 = new MLine();
            line2 = new MLine();
            line3 = new MLine();
            // An existing offset Parameter is reset in place to zero; a new one is created only
            // when none is set.
            if (offset == null) offset = new Parameter();
            offset.Set(0, true);

        }
        public override bool IsComplete()
        {
            // The check reads the backing fields directly. A line that exists but has no member
            // still counts as incomplete, which is the state just after Initialize.
            return ((_line1 != null) && (_line2 != null) && (_line3 != null)
                && (_line1.member != null) && (_line2.member != null) && (_line3.member != null));
                
        }

        public override UndoRedoMemento GetData()
        {
            // Slot 0 holds the offset and slots 1 to 3 hold line1 to line3; SetData depends on
            // this exact order.
            object[] data = new object[4] { _offset, _line1, _line2, _line3 };
            UndoRedoMemento m = new UndoRedoMemento(data);
            return m;
        }
        public override void SetData(UndoRedoMemento memento)
        {
            // An empty state array restores nothing. A non-empty one must hold all four slots, or
            // the index reads fail.
            if (((object[])memento.StateData).Length > 0)
            {
                _offset = (Parameter)(((object[])memento.StateData)[0]);
                _line1 = (MLine)(((object[])memento.StateData)[1]);
                _line2 = (MLine)(((object[])memento.StateData)[2]);
                _line3 = (MLine)(((object[])memento.StateData)[3]);
            }
        }
        public override void Copy(LineParameter from)
        {
            if (from == null || this == from)
                return;

            base.Copy(from);
            LineParamsPerpendicular src = from as LineParamsPerpendicular;
            if (src != null)
            {

                // Each line and the offset follow the same rule. A null in the source gives null
                // here; otherwise this object's own instance is kept or created and receives the
                // source's contents.
                line1 = (src.line1 == null) ? null : ((line1 == null) ? new MLine() : line1);
                if (line1 != null)
                    line1.Copy(src.line1);
                line2 = (src.line2 == null) ? null : ((line2 == null) ? new MLine() : line2);
                if (line2 != null)
                    line2.Copy(src.line2);
                line3 = (src.line3 == null) ? null : ((line3 == null) ? new MLine() : line3);
                if (line3 != null)
                    line3.Copy(src.line3);
                offset = (src.offset == null) ? null : ((offset == null) ? new Parameter() : offset);
                if (offset != null)
                    offset.Copy(src.offset);

            }            
        }

        public override object Clone()
        {
            // The lines and the offset are cloned so the new object shares none of them with this
            // one. The Member each cloned line refers to stays shared.
            LineParamsPerpendicular newLp = (LineParamsPerpendicular)base.Clone();
            newLp._line1 = (_line1 == null) ? null : (MLine)_line1.Clone();
            newLp._line2 = (_line2 == null) ? null : (MLine)_line2.Clone();
            newLp._line3 = (_line3 == null) ? null : (MLine)_line3.Clone();
            newLp._offset = (_offset == null) ? null : (Parameter)_offset.Clone();
            return newLp;
        }
    }
}

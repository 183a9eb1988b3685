/*
 * Adds a horizontal width Parameter to the four lines of LineParamsWith4Lines and reports
 * TYPE_SCISSORS once line1 is set. Initialize, Copy and Clone each run the base step first and
 * then handle horzWidth. This carries the width alongside the inherited lines.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Persistence.Utilities;
using LormeNix.Geometry;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Pieces
{
    [Serializable]
    public class LineParamsScissorPost : LineParamsWith4Lines
    {
        Parameter _horzWidth;
        public Parameter horzWidth
        {
            get { return _horzWidth; }
            set { _horzWidth = value; }
        }
        
        public override LineType  type
        {
            get
            {
                // A null line1 makes the type LINE_UNDEFINED.
                if (line1 == null) return LineType.LINE_UNDEFINED;
                return LineType.TYPE_SCISSORS;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (horzWidth == null) horzWidth = new Parameter();
            // The width is reset to zero in place when a Parameter already exists, after the base
            // has reset the lines.
            horzWidth.Set(0, true);
        }

        public override UndoRedoMemento GetData()
        {
            // The width takes slot 0, which shifts the lines to slots 1 to 4, unlike
            // LineParamsPointToPointSquare.
            object[] data = new object[5] { _horzWidth, line1, line2, line3, line4 };
            UndoRedoMemento m = new UndoRedoMemento(data);
            return m;
        }

        public override void SetData(UndoRedoMemento memento)
        {
            // Must read the same slots GetData writes. An empty array leaves the width and lines
            // unchanged.
            if (((object[])memento.StateData).Length > 0)
            {
                _horzWidth = (Parameter)(((object[])memento.StateData)[0]);
                line1 = (MLine)(((object[])memento.StateData)[1]);
                line2 = (MLine)(((object[])memento.StateData)[2]);
                line3 = (MLine)(((object[])memento.StateData)[3]);
                line4 = (MLine)(((object[])memento.StateData)[4]);
            }
        }

        public override void Copy(LineParameter from)
        {
            if (from == null || this == from)
                return;

            base.Copy(from);
            LineParamsScissorPost src = from as LineParamsScissorPost;
            if (src != null)
            {
                // A null source width gives null here. Otherwise this object's own Parameter
                // receives the value. When from is a different LineParameter type, only the base
                // part is copied.
                horzWidth = (src.horzWidth == null) ? null : ((horzWidth == null) ? new Parameter() : horzWidth);
                if (horzWidth != null)
                    horzWidth.Copy(src.horzWidth);

            }
        }

        public override object  Clone()
        {
            LineParamsScissorPost newLp = (LineParamsScissorPost)base.Clone();
            // The base clone handles the lines; the width is cloned here so the two objects do not
            // share it.
            newLp._horzWidth = (_horzWidth == null) ? null : (Parameter)_horzWidth.Clone();
            return newLp;
        }
    }
}

/*
 * Reports TYPE_POINT_TO_POINT for a set of four lines and stores those four lines in an undo
 * memento. Initialization, copying and cloning come from LineParamsWith4Lines.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Persistence.Utilities;
using LormeNix.Geometry;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Pieces
{
    [Serializable]
    public class LineParamsPointToPointSquare : LineParamsWith4Lines
    {
        public override LineType  type
        {
            get
            {
                // While line1 is null the type reads LINE_UNDEFINED instead of the point-to-point
                // type.
                if (line1 == null) return LineType.LINE_UNDEFINED;
                return LineType.TYPE_POINT_TO_POINT;
            }
        }

        public override UndoRedoMemento GetData()
        {
            object[] data = new object[4] { line1, line2, line3, line4 };
            UndoRedoMemento m = new UndoRedoMemento(data);
            return m;
        }

        public override void SetData(UndoRedoMemento memento)
        {
            // Indices 0 to 3 map to line1 to line4, matching GetData; an empty array restores
            // nothing.
            if (((object[])memento.StateData).Length > 0)
            {
                line1 = (MLine)(((object[])memento.StateData)[0]);
                line2 = (MLine)(((object[])memento.StateData)[1]);
                line3 = (MLine)(((object[])memento.StateData)[2]);
                line4 = (MLine)(((object[])memento.StateData)[3]);
            }
        }
    }
}

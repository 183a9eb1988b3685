/*
 * Exposes the dragged object and drop position of a DevExpress DragObjectOverEventArgs. DropInfo
 * builds a new LormeNixDevExPositionInfo on every read, so two reads never return the same
 * instance.
 */
using DevExpress.XtraGrid.Views.Base;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExDragObjectOverEventArgs
    {
        private readonly DragObjectOverEventArgs _wrappedArgs;

        public LormeNixDevExDragObjectOverEventArgs(DragObjectOverEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        public object DragObject => _wrappedArgs.DragObject;

        public LormeNixDevExPositionInfo DropInfo => new LormeNixDevExPositionInfo(_wrappedArgs.DropInfo);
    }
}

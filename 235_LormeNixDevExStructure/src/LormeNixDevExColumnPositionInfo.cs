/*
 * Gives callers a LormeNix view of DevExpress grid column position data, exposing only the wrapped
 * object's index and group-panel flag. The helper turns an untyped value into a wrapper when that
 * value holds a vendor position object.
 */
using DevExpress.XtraGrid.Dragging;
using LormeNix.DevEx.Structure.Enums;
using System;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExColumnPositionInfo
    {
        private DevExpress.XtraGrid.Dragging.ColumnPositionInfo _wrappedInfo;

        public LormeNixDevExColumnPositionInfo()
        {
            _wrappedInfo = new ColumnPositionInfo();
        }

        public LormeNixDevExColumnPositionInfo(DevExpress.XtraGrid.Dragging.ColumnPositionInfo info)
        {
            _wrappedInfo = info;
        }

        /// <summary>Gets the zero-based index of the position.</summary>
        public int Index { get { return _wrappedInfo.Index; } }

        /// <summary>Gets a value indicating whether the position is in the group panel.</summary>
        public bool InGroupPanel { get { return _wrappedInfo.InGroupPanel; } }
    }

    public static class LormeNixDevExpressColumnPositionInfoHelpers
    {
        /// <summary>
        /// Returns null instead of throwing when info is null or of any other type, because the is
        /// test fails in both cases.
        /// </summary>
        public static LormeNixDevExColumnPositionInfo CastToColumnPositionInfo(object info)
        {
            if (info is DevExpress.XtraGrid.Dragging.ColumnPositionInfo)
            {
                return new LormeNixDevExColumnPositionInfo((DevExpress.XtraGrid.Dragging.ColumnPositionInfo)info);
            }
            return null;
        }
    }
}

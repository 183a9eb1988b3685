/*
 * Wraps a DevExpress drag position info object and passes its Valid flag straight through for
 * reads and writes.
 */
using DevExpress.XtraGrid.Dragging;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExPositionInfo
	{
		private PositionInfo _wrappedPositionInfo;

		public LormeNixDevExPositionInfo(PositionInfo info)
		{
			_wrappedPositionInfo = info;
		}

		public bool Valid
		{
			get
			{
				return _wrappedPositionInfo.Valid;
			}

			set
			{
				_wrappedPositionInfo.Valid = value;
			}
		}
	}
}

/*
 * Trims a floor truss at one stored end against a cutting line, then reports the change to the
 * truss's parent. The stored structural is only handed back through RelatedStructural and is not
 * used in the trim.
 */
using Daldaren.Geometry;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityType.BusinessEntities
{
	class RecutHelper : IRecutHelper
	{
		public RecutHelper (IStructural str, int end)
		{
			structural = str;
			endToRecut = end;
		}
		public RecutHelper (RecutHelper recutHelper)
		{
			structural = recutHelper.structural;
			endToRecut = recutHelper.endToRecut;
		}
		public IStructural RelatedStructural
		{
			get
			{
				return structural;
			}
		}
		public int CutThisEnd
		{
			get
			{
				return endToRecut;
			}
		}
		/// <summary>
		/// The segment becomes a LineEq, and the trim runs against that line rather than the
		/// segment's endpoints. The parent is then told of both a position fit and a break-up, and
		/// it must not be null.
		/// </summary>
		public void RecutEnds (IFloorTruss floorTruss, LineSeg ls)
		{
			floorTruss.TrimToLine (new LineEq (ls), CutThisEnd);
			floorTruss.Parent.EntityChanged (floorTruss, Shared.EntityChangeType.PositionFitted | Shared.EntityChangeType.BrokenUp);
		}
		private IStructural structural;
		private int endToRecut;
	}
}

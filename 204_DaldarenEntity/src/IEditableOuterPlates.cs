/*
 * Combines outer plate, wall subcomponent and modify contracts with eight plate editing
 * operations, each returning a bool. Six of them take a HitTestDetail, and ExtendSideToLine takes
 * a second one to extend to. Gap insertion instead takes either a point array or a centre point
 * with a width, always with a gap tolerance.
 */
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Materials;

namespace Daldaren.Entity
{
	public interface IEditableOuterPlates:
        IWoodWallSubComponent,
        IWallSubComponent,
        IBelongInSimpleWall,
		IOuterPlate,
		IModify
	{
		bool ExtendSideByLength(HitTestDetail detail, float distance);
		bool ExtendSideToLine(HitTestDetail detail, HitTestDetail detailToExtendTo);
		bool SquareCutLong(HitTestDetail detail);
		bool SquareCutShort(HitTestDetail detail);
		bool ExtendToStudCenter(HitTestDetail detail, IWoodWallMember extendToMember);
		bool InsertGap2Pts(FPointArray ptsArray, float fGapTolerance);
		bool InsertGapCenterPt(FPoint centerPt, float gapWidth, float fGapTolerance);
		bool DeleteVTPGap(HitTestDetail detail);
		
    }
}

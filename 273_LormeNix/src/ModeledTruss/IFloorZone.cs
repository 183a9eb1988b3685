/*
 * A floor zone along a segment, with its webbing properties and gable settings: whether to include
 * verticals and their spacing, stud layout, offset and spacing, and sheathing area, ply and
 * material. It also gives the three-web joint location, where gable webs start and the cut web
 * horizontal length.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
	public interface IFloorZone
	{
		LineSeg2D FloorZoneSegment { get; }

		IWebbingZoneProperties WebbingProperties { get; }

		bool IncludeGableVerticals { get; }

		float GableVerticalMemberSpacing { get; }

		WebbingDirectionEnum GableStudLayout { get; }

		SheathArea GableSheathArea { get; }

		SheathPlys GableSheathPly { get; }

		IMaterial GableSheathMaterial { get; }

		float GableStudOffset { get; }

		float GableStudSpacing { get; }

		ThreeWebJointLocationEnum ThreeWebJointLocation { get; }

		GableWebStartLocationEnum GableWebStartLocation { get; }

		float CutWebHorizontalLength { get; }
	}
}

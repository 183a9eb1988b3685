/*
 * Describes a truss attic: point array profiles for the floor and each wall and line profiles for
 * the collar ties, each paired with segment material and loading information. It also gives the
 * floor type, the floor live load category, the collar tie butt cut and the simple attic loading
 * information.
 */
using System.Collections.Generic;
using LormeNix.Engineering.Loading;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
	public interface IAtticInfo
	{
		Point2D[] FloorProfile { get; }

		FloorType FloorType { get; }

		ISegmentMaterialLoading FloorSegmentMatLoadInfo { get; }

		Point2D[] LeftWallProfile { get; }

		ISegmentMaterialLoading LeftWallSegmentMatLoadInfo { get; }

		Point2D[] RightWallProfile { get; }

		ISegmentMaterialLoading RightWallSegmentMatLoadInfo { get; }

		Line2D[] CollarTieProfile { get; }

		List<ISegmentMaterialLoading> CollarTieSegmentMatLoadInfoList { get; }

		LoadingCategoryProperties FloorLiveLoadCategory { get; }

		float CollarTieButtCut { get; }

		ISimpleAtticLoadingInformation SimpleAtticLoadingInformation { get; }
	}
}

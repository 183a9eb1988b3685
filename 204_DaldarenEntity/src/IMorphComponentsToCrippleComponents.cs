/*
 * Declares what a component must expose so that neighbouring components can be reshaped into
 * cripple members. It gives region collections for occupied and unavailable space, header top and
 * bottom heights over an x span, and king stud extents and widths. It keeps separate top, bottom
 * and filler cripple region sets, each with an "All" variant.
 */
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity
{
	public interface IMorphComponentsToCrippleComponents
	{
		Region2DCollection UnavailableRegions { get; }
		Region2DCollection Regions { get; }

		float GetHeaderTop(float xStart, float xEnd);

		float GetHeaderBottom(float xStart, float xEnd);

		/// <summary>
		/// Takes an interfering component's current regions and its left and right x bounds, and
		/// returns a new collection. The bottom variant has the same shape.
		/// </summary>
		Region2DCollection SetUpForTopCrippleComponent(Region2DCollection currentInterferingCompRegions, float interferingCompLeftX, float interferingCompRightX);

		Region2DCollection SetUpForBottomCrippleComponent(Region2DCollection currentInterferingCompRegions, float interferingCompLeftX, float interferingCompRightX);

		Region2DCollection TopCrippleRegions { get; }
		Region2DCollection AllTopCrippleRegions { get; }
		Region2DCollection BottomCrippleRegions { get; }
		Region2DCollection AllBottomCrippleRegions { get; }
		Region2DCollection FillerCrippleRegions { get; }
		Region2DCollection AllFillerCrippleRegions { get; }

		bool GetKingStudExtents(out float start, out float end);

		float StartKingStudWidth { get; }

		float EndKingStudWidth { get; }

		bool ValidEntityToTrimTo { get; }

		bool WillIntersectHeader(float xStart, float xEnd);

		/// <summary>
		/// The bool result says whether a ply count was produced for this member type and bounding
		/// region; the count comes back through cripplePly.
		/// </summary>
		bool GetCripplePly(MemberType mbrType, Region2D memberBoundingRegion, out int cripplePly);

		bool ShouldContainCriticalCripples { get; }
	}
}

namespace Daldaren.Utilities.RoofSolid
{
	using Daldaren.Entity;
	using Daldaren.Member;
	using Daldaren.ServiceInterfaces;
	using Daldaren.Shared;

	public static class RoofMemberEntityUtilities
	{
		/// <summary>
		/// Trim the overlaps of end lines.
		/// </summary>
		/// <param name="roofMember">roof member</param>
		/// <param name="otherRoofMember">other roof member</param>
		public static void TrimOverlap(IAddinRoofSolid roofMember, IAddinRoofSolid otherRoofMember)
		{
			// Members whose reference segments are parallel within the slope tolerance are left
			// untouched, and no end trim lines are reset.
			if (roofMember.RefSeg.IsParallel(otherRoofMember.RefSeg, Units.ToleranceSlope))
			{
				return;
			}

			// The saw trims the underlying members first. The end trim lines are reset afterwards
			// from the trimmed result.
			Saw.TrimOverlap(roofMember.EntityMember, otherRoofMember.EntityMember);

			UpdateTrimmedRoofMembersToEachOther(roofMember, otherRoofMember);
		}

		/// <summary>
		/// Trim roof members to each other with miter.
		/// </summary>
      /// <param name="roofMember">roof member</param>
      /// <param name="otherRoofMember">other roof member</param>
      public static void TrimMiter(IAddinRoofSolid roofMember, IAddinRoofSolid otherRoofMember)
		{
			if (roofMember.RefSeg.IsParallel(otherRoofMember.RefSeg, Units.ToleranceSlope))
			{
				return;
			}

			Saw.TrimMitre(roofMember.EntityMember, otherRoofMember.EntityMember);

			UpdateTrimmedRoofMembersToEachOther(roofMember, otherRoofMember);
		}

		/// <summary>
		/// Determines if the roof plane of the roof is invalid for open joist usage.
		/// </summary>
		/// <param name="roofPlane">roof plane</param>
		/// <returns>true if roof pitch is invalid for open joist</returns>
		public static bool IsRoofPlaneInvalidForOpenJoist(IPlane roofPlane)
		{
			// A null plane returns false, so it counts as valid. The pitch limit is 1.19 in
			// external angle units, compared with half the angle tolerance.
			return roofPlane != null && roofPlane.Pitch.IsGreaterThan(
				UnitsFactory.DefaultInstance.AngleToInternal(1.19f),
				Units.ToleranceAngle / 2.0f);
		}

		/// <summary>
		/// Update the roof members that were trimmed to each other.
		/// </summary>
      /// <param name="roofMember">first roof member</param>
      /// <param name="otherRoofMember">second roof member</param>
      private static void UpdateTrimmedRoofMembersToEachOther(IAddinRoofSolid roofMember, IAddinRoofSolid otherRoofMember)
		{
			// Both face types are found before either member is reset, so neither reset affects
			// the other member's lookup.
			FaceType roofFaceType = GetClosestFaceTypeToOtherMember(roofMember, otherRoofMember);
			FaceType otherRoofFaceType = GetClosestFaceTypeToOtherMember(otherRoofMember, roofMember);
			roofMember.ResetEndTrimLine(roofFaceType);
			otherRoofMember.ResetEndTrimLine(otherRoofFaceType);
		}

		/// <summary>
		/// Get closest face type to other member.
		/// </summary>
      /// <param name="roofMember">first roof member</param>
      /// <param name="otherRoofMember">second roof member</param>
      /// <returns>face type closest to the other member.</returns>
      private static FaceType GetClosestFaceTypeToOtherMember(IAddinRoofSolid roofMember, IAddinRoofSolid otherRoofMember)
		{
			// The member's end nearer either end point of the other member decides the face: start or
			// equal gives Low, end gives High. Both of the other member's points are used.
			if (System.Math.Min(roofMember.RefSeg[0].DistanceSq(otherRoofMember.RefSeg[0]), roofMember.RefSeg[0].DistanceSq(otherRoofMember.RefSeg[1])) <=
				System.Math.Min(roofMember.RefSeg[1].DistanceSq(otherRoofMember.RefSeg[0]), roofMember.RefSeg[1].DistanceSq(otherRoofMember.RefSeg[1])))
			{
				return FaceType.Low;
			}
			else
			{
				return FaceType.High;
			}
		}
	}
}

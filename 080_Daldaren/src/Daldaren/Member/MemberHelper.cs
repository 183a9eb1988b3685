/*
 * Picks which clip plane a member end belongs to and clips the member to it: FindPlaneIndex
 * returns a plane index or -1, and ReapplyEndCuts takes that index and clips to the plane, doing
 * nothing for -1.
 */
using System.Collections.Generic;

using Lormenix.Design;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;

namespace Daldaren.Member
{
    using System;

	public static class MemberHelper
	{
        public static int FindPlaneIndex(List<Plane3D> clipPlaneEqs, EndCutCondition endCutCondition, Point3D refPt0, Point3D refPt1)
		{
			int returnValue = -1;
			// Only LowOverEnds and LowOverSides choose a plane; every other condition returns -1.
			// The loop keeps the last plane that is nearer refPt0 than refPt1, not the nearest: if
			// plane 0 has distances 1 and 5 and plane 1 has 4 and 2, the result is 0.
			if (endCutCondition == EndCutCondition.LowOverEnds ||
				endCutCondition == EndCutCondition.LowOverSides)
			{
				//no joint was created use end proximity to figure out which plane this should be clipped to.
				int index = -1;
				foreach (Plane3D p in clipPlaneEqs)
				{
					++index;
					if (Math.Abs(p.Distance(refPt0)) < Math.Abs(p.Distance(refPt1)))
						returnValue = index;
				}
			}
			return returnValue;
		}

        public static void ReapplyEndCuts(List<Plane3D> clipPlaneEqs, List<Guid> clipPlaneIDs, int endIndex, FaceType faceType, IMember member)
        {
            if (endIndex != -1)
            {
                Strings.ID errorCode = default(Strings.ID);
                // clipPlaneEqs and clipPlaneIDs must be parallel lists so the same index gives a
                // plane and its ID; the error code goes into a local and is not returned.
                member.ClipToPlane(clipPlaneEqs[endIndex], clipPlaneIDs[endIndex], 0.0f, faceType, false, false, ref errorCode);
            }
        }
    }
}

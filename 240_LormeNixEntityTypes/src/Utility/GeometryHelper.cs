using System;
using System.Collections.Generic;

using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace LormeNix.EntityTypes.Utility
{
    /// <summary>
    /// The GeometryHelper class contains a set of static methods to perform various operations 
    /// related to geometry concepts, such as determining how two objects are related or 
    /// aligned, separated, etc.
    /// </summary>
    internal class GeometryHelper
    {
        /// <summary>
        /// Determines whether or not the provided pitch is horizontal.
        /// </summary>
        /// <param name="pitch">The pitch to check to see if it is horizontal or not.</param>
        /// <returns>Returns true if the pitch is horizontal at all; else returns false.</returns>
        public static bool IsHorizontalPitch(float pitch)
        {
            // Pitches are in degrees, and the Angles checks take radians.
            float radians = Tolerance.DegreesToRadians(pitch);
            return Angles.IsAngleHorizontal(radians);
        }

        /// <summary>
        /// Determines whether or not the provided pitch is vertical; that is, pointing either up
        /// or down.
        /// </summary>
        /// <param name="pitch">The pitch to check to see if it is vertical or not.</param>
        /// <returns>Returns true if the pitch is vertical at all; else returns false.</returns>
        public static bool IsVerticalPitch(float pitch)
        {
            float radians = Tolerance.DegreesToRadians(pitch);
            return Angles.IsAngleVertical(radians);
        }

        /// <summary>
        /// Determines whether or not the provided pitch is pointing upward and it is not
        /// horizontal or vertical.
        /// </summary>
        /// <param name="pitch">The pitch to check to see if it is angled upwards or not.</param>
        /// <returns>Returns true if the pitch is angled upwards only.</returns>
        public static bool IsUpwardAnglePitch(float pitch)
        {
            float radians = Tolerance.DegreesToRadians(pitch);

            // A pitch must clear the angle tolerance above zero and be neither horizontal nor
            // vertical to count as upward.
            return (radians > Tolerance.Angle && !IsHorizontalPitch(pitch) && !IsVerticalPitch(pitch));
        }

        /// <summary>
        /// Determines whether or not the provided pitch is pointing downward and it is not
        /// horizontal or vertical.
        /// </summary>
        /// <param name="pitch">The pitch to check to see if it is angled downwards or not.</param>
        /// <returns>Returns true if the pitch is angled downwards only.</returns>
        public static bool IsDownwardAnglePitch(float pitch)
        {
            float radians = Tolerance.DegreesToRadians(pitch);

            // This mirrors IsUpwardAnglePitch: the pitch must be below the negative angle
            // tolerance and be neither horizontal nor vertical.
            return (radians < -Tolerance.Angle && !IsHorizontalPitch(pitch) && !IsVerticalPitch(pitch));
        }

        /// <summary>
        /// Determines whether or not the provided pitches are the same but in opposite direction.
        /// </summary>
        /// <param name="firstPitch">The first pitch to compare.</param>
        /// <param name="secondPitch">The second pitch to compare.</param>
        /// <returns>Returns true when the pitches are the same in opposite direction; else returns false.</returns>
        public static bool IsSamePitchInOppositeDirection(float firstPitch, float secondPitch)
        {
            // Negating the second pitch means 30 and -30 match, while 30 and 30 do not.
            return IsSamePitch(firstPitch, -secondPitch);
        }

        /// <summary>
        /// Determines whether or not the provided pitches are the same.
        /// </summary>
        /// <param name="firstPitch">The first pitch to compare.</param>
        /// <param name="secondPitch">The second pitch to compare.</param>
        /// <returns>Returns true when the pitches are the same; else returns false.</returns>
        public static bool IsSamePitch(float firstPitch, float secondPitch)
        {
            float radians1 = Tolerance.DegreesToRadians(firstPitch);
            float radians2 = Tolerance.DegreesToRadians(secondPitch);

            return (Angles.AreAnglesTheSame(radians1, radians2));
        }

        /// <summary>
        /// Determines whether or not the first provided pitch is steeper than the second provided pitch.
        /// </summary>
        /// <param name="firstPitch">The first pitch to compare.</param>
        /// <param name="secondPitch">The second pitch to compare.</param>
        /// <returns>True is first pitch is steeper than second pitch; else returns false.</returns>
        public static bool IsSteeperPitch(float firstPitch, float secondPitch)
        {
            bool isSteeper = false;

            // Only the magnitudes are compared, so -40 counts as steeper than 30. Pitches within
            // tolerance of each other are never steeper.
            if (!IsSamePitch(Math.Abs(firstPitch), Math.Abs(secondPitch)))
            {
                double firstPitchRadians = Tolerance.DegreesToRadians(Math.Abs(firstPitch));
                // Subtracting the tolerance from the second pitch makes the strict comparison
                // below lean toward reporting steeper.
                double secondPitchRadians = Tolerance.DegreesToRadians(Math.Abs(secondPitch)) - Tolerance.Angle;

                if (firstPitchRadians > secondPitchRadians)
                {
                    isSteeper = true;
                }
            }

            return isSteeper;
        }

        /// <summary>
        /// Determines whether or not the given point is between the given points.
        /// Calls the Point2DUtils.IsPointBetweenPoints method, using a larger tolerance 
        /// value than the default for this particular case.
        /// </summary>
        /// <param name="point">The point that we want to check if it is between the given points.</param>
        /// <param name="p1">The first point to compare against.</param>
        /// <param name="p2">The second point to compare against.</param>
        /// <returns>Returns true if the given point is between the first and second points; else returns false.</returns>
        public static bool IsPointBetweenPoints(Point2D point, Point2D p1, Point2D p2)
        {
            // This uses the extra-large distance tolerance in place of the default one.
            return Point2DUtils.IsPointBetweenPoints(point, p1, p2, Tolerance.ExtraLargeDistance);
        }

		/// <summary>
		/// Compares the midpoint heights of two provided line segments.
		/// </summary>
		/// <param name="lineSeg1Start">The starting point of the first line segment.</param>
		/// <param name="lineSeg1End">The ending point of the first line segment.</param>
		/// <param name="lineSeg2Start">The starting point of the second line segment.</param>
		/// <param name="lineSeg2End">The ending point of the second line segment.</param>
		/// <returns>Return 1 unless the midpoint height of the first line segment is lower than the midpoint height
		/// of the second line segment by more than a tolerance, in which case -1.</returns>
		public static int CompareLineSegMidPointHeights(Point2D lineSeg1Start, Point2D lineSeg1End,
			Point2D lineSeg2Start, Point2D lineSeg2End)
        {
			Point2D midpoint1 = Point2DUtils.CalcMidpoint(lineSeg1Start, lineSeg1End);
			Point2D midpoint2 = Point2DUtils.CalcMidpoint(lineSeg2Start, lineSeg2End);

			// Each midpoint height is widened by the extra-large distance tolerance before
			// comparing.
			if (midpoint1.y + Tolerance.ExtraLargeDistance > midpoint2.y)
			{
				return 1;
			}
			else if (midpoint1.y - Tolerance.ExtraLargeDistance < midpoint2.y)
			{
				return -1;
			}

			return 0;
		}

        /// <summary>
        /// This method reverses the chord angles to make them go in the correct direction.
        /// </summary>
        /// <param name="chordPitchAngles">The chord pitch angles that need reversing.</param>
        public static void ReverseChordAngles(List<float> chordPitchAngles)
        {
            // The order is reversed and every sign is flipped. For example, [10, -20] becomes [20,
            // -10].
            chordPitchAngles.Reverse();

            for (int ii = 0; ii < chordPitchAngles.Count; ++ii)
            {
                chordPitchAngles[ii] = -chordPitchAngles[ii];
            }
        }

        /// <summary>
        /// This method extracts the pitch for each chord in the chord list and put it into a list
        /// of pitches that is returned to the caller.
        /// </summary>
        /// <param name="trussChordList">The list of truss chords.</param>
        /// <param name="reverse">An optional parameter that's used to reverse the chord angles.</param>
        /// <returns>Returns a list containing the pitch of each chord.</returns>
        public static List<float> GetChordAngles(IEnumerable<ITrussChordData> trussChordList, bool reverse = false)
        {
            // The pitches keep the order in which the chords are enumerated.
            List<float> chordPitchAngles = new List<float>();
            foreach (ITrussChordData trussChordData in trussChordList)
            {
                chordPitchAngles.Add(trussChordData.Pitch);
            }
            if (reverse)
            {
                ReverseChordAngles(chordPitchAngles);
            }
            return chordPitchAngles;
        }

        /// <summary>
        /// This method returns the chord angles in order which increase from left to right.
        /// </summary>
        /// <param name="trussChordList">The list of truss chords.</param>
        /// <returns>Returns a list containing the pitch of each chord in increasing order.</returns>
        public static List<float> GetChordAnglesIncreasing(IEnumerable<ITrussChordData> trussChordList)
        {
            bool reversed;
            // This overload discards the reversed flag.
            return GetChordAnglesIncreasing(trussChordList, out reversed);
        }

        /// <summary>
        /// This method returns the chord angles in order which increase from left to right.
        /// </summary>
        /// <param name="trussChordList">The list of truss chords.</param>
        /// <param name="reversed">An output flag that is set to true if the chord angles were reverse,
        /// false otherwise.</param>
        /// <returns>Returns a list containing the pitch of each chord in increasing order.</returns>
        public static List<float> GetChordAnglesIncreasing(IEnumerable<ITrussChordData> trussChordList, out bool reversed)
        {
            List<float> chordPitchAngles = new List<float>();
            reversed = false;
            // This is a vote: each sloped chord adds +1 if its pitch is positive and -1 otherwise.
            // Horizontal and vertical chords do not vote.
            int angSum = 0;

            foreach (ITrussChordData trussChordData in trussChordList)
            {
                chordPitchAngles.Add(trussChordData.Pitch);

                if (!IsHorizontalPitch(trussChordData.Pitch) && !IsVerticalPitch(trussChordData.Pitch))
                {
                    // ASSUMPTION: We only care about the left to right ordering (since X increases in that direction)
                    // This means that horizontal and vertical pitches are meaningless for determining order
                    angSum += (trussChordData.Pitch > 0 ? 1 : -1);
                }
            }

            // If most of the pitches are negative, then it means that they are pointing right, but since we are defining them in left 
            // to right order, we need to reverse them
            if (angSum < 0)
            {
                // Example: the pitches [-30, -30, 0, 20] give a vote of -1, so the result is [-20,
                // 0, 30, 30]. A tie of 0 keeps the original order.
                ReverseChordAngles(chordPitchAngles);
                reversed = true;
            }

            return chordPitchAngles;
        }

    }
}

using System.Collections.Generic;

namespace LormeNix.EntityTypes.Utility
{
	///<summary>
	/// PitchComparer is an implementation of IEqualityComparer for comparing
	/// truss chord pitches.
	/// </summary>
	internal class PitchComparer : IEqualityComparer<float>
	{
		#region IEqualityComparer
		/// <summary>
		/// This method is used to determine if two pitches are equal.  We have defined "equal" to mean
		/// that the pitches match within a tolerance.
		/// </summary>
		/// <param name="pitch1">The first pitch to compare.</param>
		/// <param name="pitch2">The second pitch to compare.</param>
		/// <returns>Returns true if the pitches are the same; otherwise, returns false.</returns>
		public bool Equals(float pitch1, float pitch2)
		{
			// Equality is tolerance-based, so two pitches that differ slightly still count as
			// equal.
			return GeometryHelper.IsSamePitch(pitch1, pitch2);
		}

		/// <summary>
		/// Returns the hash code for the provided pitch to determine equality.
		/// In this case, it returns the same value for every pitch, since equality is tolerance-based.
		/// </summary>
		/// <param name="pitch">The pitch value that will have its hash code calculated.</param>
		/// <returns>The hash code for the provided pitch value.</returns>
		public int GetHashCode(float pitch)
		{
			// A constant hash keeps pitches that match within tolerance in the same bucket.
			return 0;
		}
		#endregion
	}
}

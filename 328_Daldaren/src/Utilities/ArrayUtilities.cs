using System;

namespace Daldaren.Utilities
{
	/// <summary>
	/// Provides a method to shift the elements of an array either left or right.
	/// </summary>
	public static class ArrayUtilities
	{	
		/// <summary>
		/// Shifts the array by placeCount (placeCount > 0 shifts right; placeCount < 0 shifts left)
		/// Method extends the System.Array to allow for a more intuitive user experience.
		/// </summary>
		/// <param name="array">The array to be shifted.</param>
		/// <param name="placeCount">The number of places to be shifted.</param>
		public static void Shift(this Array array, int placeCount)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}

			// Returning here avoids a modulo by zero below.
			if (array.Length == 0)
			{
				return;
			}

			// Ensures that the number of elements to shift isn't greater than the size of the array.
			// Would simply reshift the array with placeCount -=array.Length until properly shifted
			// if not ensured.
			placeCount %= array.Length;

			// If placeCount is a negative int, forces array.Length subtraction, shifting left.
			if (placeCount < 0)
			{
				// Normalizes into 0..Length-1, e.g. -1 on length 5 becomes 4, a right shift of
				// four equal to a left shift of one.
				placeCount += array.Length;
			}

			// Reads come from a copy so elements already overwritten in place are not read again.
			Array clonedArray = (Array)array.Clone();
			// Array is shifted where: 
			// [(arrayIndex + placeCount) % array.Length] = where arrayIndex is shifted to.
			for (int arrayIndex = 0; arrayIndex < clonedArray.Length; arrayIndex++)
			{
				// Wraps around, e.g. length 5 with placeCount 2 moves index 4 to index 1.
				int newSetIndex = (arrayIndex + placeCount) % clonedArray.Length;
				array.SetValue(clonedArray.GetValue(arrayIndex), newSetIndex);
			}
		}
	}
}

using LormeNix.Geometry.Utilities;

namespace LormeNix.Truss
{
	/// <summary>
	/// Class to hold and represent all birds mouth information
	/// </summary>
	[System.Serializable]
	public class BirdBlockInfo
	{
		/// <summary>
		/// Gets or sets whether the top chord has been modified to include BOM.
		/// </summary>
		public bool RipTopChord { get; set; }
		/// <summary>
		/// Gets or sets the height of the top chord rip, if modified.
		/// </summary>
		public float RipTopChordDepth { get; set; }
		/// <summary>
		/// Gets or sets whether the bottom chord has been modified to include BOM.
		/// </summary>
		public bool RipBottomChord { get; set; }
		/// <summary>
		/// Gets or sets the height of the bottom chord rip, if modified.
		/// </summary>
		public float RipBottomChordDepth { get; set; }

		/// <summary>
		/// Default constructor that creates a BirdBlockInfo object with both top and
		/// bottom chords untouched.
		/// </summary>
		public BirdBlockInfo()
		{
			// The depths start at 0 and are only meaningful while the matching Rip flag is true.
			RipTopChord = false;
			RipBottomChord = false;
			RipTopChordDepth = 0;
			RipBottomChordDepth = 0;
		}

		/// <summary>
		/// Compares the two instances AND their values to see if they are the same or not.
		/// </summary>
		/// <param name="other">The other instance to compare to this one.</param>
		/// <returns>True if this instance doesn't differ from the other instance.</returns>
		public bool AreSame(BirdBlockInfo other)
		{
			// The flags are compared exactly, while the depths use the near-equal tolerance. This
			// stops float rounding from making two identical rips look different.
			if (RipTopChord != other.RipTopChord) return false;
			if (RipBottomChord != other.RipBottomChord) return false;
			// The depths are compared even when both rip flags are false. Two unripped chords that
			// hold different leftover depths therefore count as different.
			if (!Tolerance.IsNearEqual(RipTopChordDepth, other.RipTopChordDepth)) return false;
			if (!Tolerance.IsNearEqual(RipBottomChordDepth, other.RipBottomChordDepth)) return false;
			return true;
		}

		/// <summary>
		/// Copies the values of the passed instance into this one.
		/// </summary>
		/// <param name="from">The object from which to get our data.</param>
		public void Copy(BirdBlockInfo from)
		{
			// A null source, or copying onto itself, leaves this instance unchanged.
			if (from == null || this == from) return;
			RipTopChord = from.RipTopChord;
			RipBottomChord = from.RipBottomChord;
			RipTopChordDepth = from.RipTopChordDepth;
			RipBottomChordDepth = from.RipBottomChordDepth;
		}
	}
}

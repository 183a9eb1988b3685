using System;

namespace Daldaren.Materials
{
		/// <summary>
	/// Describes which offcenter spacing checks are to be desired.
		/// </summary>
		[Flags]
	public enum FloorJoistOffCenterSpacing
		{
			/// <summary>
			/// Bit flags for each spacing; All = 1 | 2 | 4 | 8 = 15.
			/// </summary>
			None		= 0,
			Twelve		= 1,
			Sixteen		= 2,
			Nineteen	= 4,
            TwentyFour = 8,
        All = Twelve | Sixteen | Nineteen | TwentyFour
		}

}

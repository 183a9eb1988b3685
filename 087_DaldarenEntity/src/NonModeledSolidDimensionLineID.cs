using System;

namespace Daldaren.Entity
{
	/// <summary>
	/// The dimension lines of a non-modelled solid's elevation: its overall length and height.
	/// </summary>
	[Flags]
	public enum NonModeledSolidDimensionLineID
	{
		OverallLengthDim = 0x1,
		OverallHeightDim = 0x2
	}
}

using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Detail end information.
	/// </summary>
	public interface IDetailInfo: ICloneable
	{
		/// <summary>Gets overhang</summary>
		IOverhang Overhang { get; }
		/// <summary>Gets bearing size</summary>
		float BearingSize { get; }
		/// <summary>Gets top chord ribbon</summary>
		float TopRibbon { get; }
		/// <summary>Gets bottom chord ribbon</summary>
		float BottomRibbon { get; }
		/// <summary>Gets seat cut</summary>
		float SeatCut { get; }
	}
}

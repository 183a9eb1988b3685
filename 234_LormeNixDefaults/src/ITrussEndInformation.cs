using System;

namespace LormeNix.Defaults
{

	/// <summary>
    /// Truss end information.
	/// </summary>
	public interface ITrussEndInformation: ICloneable
	{
		/// <summary>Gets the bearing size</summary>
		float BearingSize { get; }
		/// <summary> Gets butt cut</summary>
		float ButtCut { get; }
		/// <summary>Gets heel height</summary>
		float HeelHeight { get; }
		/// <summary>Gets the heel reduction type.</summary>
		HeelReductionMethod HeelReductionType { get; }
		/// <summary>Gets overhang</summary>
		IOverhang Overhang { get; }
        /// <summary>Gets the seat cut</summary>
        float SeatCut { get; }
        /// <summary>
        /// Gets the cantilever length.
        /// </summary>
        double Cantilever { get;}
        /// <summary>
        /// Gets the end condition.
        /// </summary>
        byte EndCondition { get;}

    }
}

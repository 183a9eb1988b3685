using System;

namespace LormeNix.Defaults
{


	/// <summary>
	/// Specify how the heel height is reduced when building a truss.
	/// </summary>
	[Serializable]
	public enum HeelReductionMethod
	{
		/// <summary>No reduction</summary>
		None,
		/// <summary>Reverse cut</summary>
		Reverse,
		/// <summary>Bird mouth type cut</summary>
		Birdsmouth,
		/// <summary>Taper cut in the heel</summary>
		TaperCut,
		/// <summary>Butterfly cut in the heel</summary>
		ButterflyCut,
		// Read by the truss display properties (part 318) under these names: the bird mouth cut
		// above, and a rake cheek cut.
		RakeCheek = ButterflyCut + 1,
	}
}

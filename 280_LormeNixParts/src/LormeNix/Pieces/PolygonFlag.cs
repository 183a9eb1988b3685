using System;

namespace LormeNix.Pieces
{
	[Serializable]
	public enum PolygonFlag
	{
		/// <summary>
		/// Values are saved with serialized data, so existing numbers must stay fixed.
		/// </summary>
		UNMODIFIED = 0,
		SHORT_PT_MITRE = 1,
		LONG_PT_MITRE = 2,
		CENTRE_PT_MITRE = 3,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		IncludeMitre,
		ExcludeMitre,
	}

}

namespace Daldaren.Materials
{
	/// <summary>
	/// Describes the type of treatment in a given EWP.  Used in analysis
	/// as a decider for what factors ahd modifiers need to be applied 
	/// while analysing the EWP.
	/// </summary>
	public enum EWPTreatment
	{
		/// <summary>
		/// Undefined is 255 rather than the next number, which sets it apart from the real
		/// treatments 0 to 8.
		/// </summary>
		None		= 0,
		Wolmanized		= 1,
		ZincBorate		= 2,
		HiClearPT		= 3,		
        K8              = 4,
        Penta           = 5,
        TribII          = 6,
        VascolAqua      = 7,
        CopperNaptha    = 8,
		Undefined		= 255,
	}
}

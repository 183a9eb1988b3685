using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// A standard grading of truss design specification recognized in the truss design industry.
	/// </summary>
	[Serializable]
	public enum DesignCode
	{
		/// <summary>TPI 1985</summary>
		TPI85 = 0,
		/// <summary>TPI 2002</summary>
		TPI2002 = 1,
		/// <summary>TPI 2007</summary>
		TPI2007 = 2,
		/// <summary>TPIC 1996</summary>
		TPIC1996 = 3,
		/// <summary>TPIC 2007</summary>
		TPIC2007 = 4,
		/// <summary>TPIC 2011</summary>
		TPIC2011 = 5,
		/// <summary>ANSI/TPI 1-1995</summary>
		ANSI95 = 6,
		/// <summary>TPI 2014</summary>
		TPI2014 = 7,
		/// <summary>TPIC 2014</summary>
		TPIC2014 = 8,
		/// <summary>TPIC 2019</summary>
		TPIC2019 = 9,
		// Read by the North American building codes (part 226) under these names.
		TPI1999,
		TPI2022,
		ICC_ESR,
		EBC,
		Eurocode,
		CSA_O86,
		BDPZ,
		NBCC,
		NBCC1995,
		NBCC2005,
		NBCC2010,
		NBCC2015,
		NBCC2025,
		// Read by the truss defaults (part 276) under these names.
		NDS_05,
		// Read by part 077's job defaults.
		IBC20022,
	}
}

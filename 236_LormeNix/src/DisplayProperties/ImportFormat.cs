using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Identifies the data formats supported by the system.
	/// </summary>
	[Flags]
	public enum ImportFormat
	{
		///<summary>
		/// Ifc, Almedex and others;
		///</summary>
		All = 1 << 0,

		///<summary>
		/// Ifc
		///</summary>
		IFC = 1 << 1,

		///<summary>
		/// HiDef
		///</summary>
		HiDef = 1 << 2,

		// The integration's CRD import, which the plane's truss mod rows stay out of (part 313).
		IntegrationCRD = 1 << 3
	}
}

using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// Detail truss information.
	/// </summary>
	public interface IDetailBasics: ICloneable
	{
		/// <summary>Gets left end detail information</summary>
		IDetailInfo LeftEnd { get; }
		/// <summary> Gets right end detail information</summary>
		IDetailInfo RightEnd { get; }
		/// <summary>Gets number of top chords.</summary>
		int NumberOfTopChords { get; }
		/// <summary>Gets number of bottom chords.</summary>
		int NumberOfBottomChords { get; }
		/// <summary>Gets truss depth.</summary>
		float Depth { get; }
        /// <summary>Gets posi webs.</summary>
        LormeNix.MaterialManagement.BusinessInterfaces.IMetalWeb PosiMaterial { get; }
        /// <summary>Gets webbing method.</summary>
        WebMethod WebbingMethod { get; }
	}
}

using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// Defines webbing method, wood or posi.
	/// </summary>
	[Serializable]
    public enum WebMethod
	{
		/// <summary>Wood webs</summary>
		Wood = 0,
		/// <summary>Posi webs (deprecated)</summary>
		Posi = 1,
		/// <summary>No webbing method chosen yet (what part 140's basics start with)</summary>
		None = -1
	}
}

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
		Posi = 1
	}
}

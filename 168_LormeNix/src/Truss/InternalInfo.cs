using System;
using LormeNix.Information;

using LormeNix.Utilities.Configuration;


namespace LormeNix.Truss
{
	/// <summary>
	/// Structure that holds internal Truss data.
	/// </summary>
	[Serializable]
	[Obsolete]
	public class InternalInfo
	{
		/// <summary>
		/// Empty; exists only for reading old saved files.
		/// </summary>
		private InternalInfo()
		{
		}
	}
}

using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for BeamNumberOfPlies.
	/// </summary>
	[Flags]
	public enum BeamNumberOfPlies
	{
		/// <summary>
		/// Values are bit flags, so several ply counts can be combined; for example One | Three =
		/// 5.
		/// </summary>
		None	= 0,
		One		= 1,
		Two		= 2,
		Three	= 4
	}
}

/*
 * Orientation choice for an EWP, with None as the zero default.
 */
namespace Daldaren.Materials
{
	public enum EWPOrientation
	{		
		None			= 0,        
		Vertical		= 1,
		NonVertical	= 2,
		/// <summary>
		/// ALL is 3, numerically Vertical | NonVertical.
		/// </summary>
		ALL					= 3,		        
	}
}

using System.Drawing;

namespace Daldaren.Materials
{
	/// <summary>
	/// Interface to Token Metal Web Material
	/// </summary>
	public interface ITokenMetalWeb : ITokenMaterial
	{
		/// <summary>
		/// Measured depth of metal web without cluster
		/// </summary>
		float StandardChordDepth {get; set;}
		/// <summary>
		/// Measured cluster length
		/// </summary>
		float TeethClusterLength {get; set;}
		/// <summary>
		/// Outline points of the metal web
		/// </summary>
		PointF[] Points {get; set;}
	}
}

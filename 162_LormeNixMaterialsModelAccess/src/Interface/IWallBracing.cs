using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
	/// <summary>
	/// Defines the WallBracing interface
	/// </summary>
	public interface IWallBracing : IStrip, IMaterial, ISimpleProduct, IMaterialProduct, IHasWidth, IHasDepth, IHasThickness, IHasMassPerLength, IHasLength, IHasNominals, IHasGauge
	{
		/// <summary>
		/// Gets the strap shape
		/// </summary>
		StrapShapeType StrapShape { get; }
	}
}

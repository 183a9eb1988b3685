namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInventoryBottomPlatePacker.
	/// </summary>
	public interface IInventoryBottomPlatePacker : IInventoryMaterial
	{
		/// <summary>
		/// The packer's actual thickness.
		/// </summary>
		float ActualThickness{	get; }
	}
}

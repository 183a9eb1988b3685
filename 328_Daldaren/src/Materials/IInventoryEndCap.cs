namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInventoryEndCap.
	/// </summary>
	public interface IInventoryEndCap : IInventoryMaterial
	{
		/// <summary>
		/// Text description of the end cap.
		/// </summary>
		string Description{	get; }
	}
}

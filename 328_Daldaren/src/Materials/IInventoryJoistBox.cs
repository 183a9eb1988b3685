namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInventoryJoistBox.
	/// </summary>
	public interface IInventoryJoistBox : IInventoryMaterial
	{
		/// <summary>
		/// Identifying data and dimensions of the joist box.
		/// </summary>
		string Description{	get; }
		string PartCode{	get; }
		string Series{	get; }
		float Height{	get; }
		float Length{	get; }
		float Width{	get; }
	}
}

/// <summary>
/// Values are fixed explicitly, so stored numbers stay stable if members are reordered.
/// </summary>
public enum CostMethod
{
	/// <summary>
	/// ActualVolume
	/// </summary>
	ActualVolume = 0,
	/// <summary>
	/// Area
	/// </summary>
	Area = 1,
	/// <summary>
	/// Length
	/// </summary>
	Length = 2, 
	/// <summary>
	/// NominalValue
	/// </summary>
	NominalValue = 3,
	/// <summary>
	/// Piece
	/// </summary>
	Piece = 4, 
	/// <summary>
	/// PerItem
	/// </summary>
	PerItem = 5, 
	/// <summary>
	/// LinealFoot
	/// </summary>
	LinealFoot = 6,
	/// <summary>
	/// Plate
	/// </summary>
	Plate = 7, 
	/// <summary>
	/// Box
	/// </summary>
	Box = 8, 
	/// <summary>
	/// Weight
	/// </summary>
	Weight = 9
}

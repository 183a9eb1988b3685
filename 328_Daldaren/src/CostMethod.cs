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
	Weight = 9,
	// Part 186's costing reports name these units and price bases (per piece, per linear, square,
	// board or thousand feet, per stock length, ...); they take the next values.
	SquareFoot = 10,
	Each1 = 11,
	Each2 = 12,
	LinearFoot = 13,
	LinearCubicUnit = 14,
	BoardFoot = 15,
	Lnft = 16,
	PlyLn = 17,
	kFt = 18,
	FastenerPrice = 19,
	FastenerBoxPrice = 20,
	sqft = 21,
	kBF = 22,
	BdFt = 23,
	LF = 24,
	LinBdFt = 25,
	StockLength = 26,
	StockUnit = 27,
	NominalBdFt = 28,
	ActualBoardFoot = 29,
	Linear = 30,
	ManualLinear = 31,
	Each = 32,
	OverLength = 33,
	NominalBoardFoot = 34,
	EachPieceCost = 35,
	EachPiecePrice = 36,
	LinearFootCost = 37,
	LinearFootPrice = 38,
	SquareFootPrice = 39,
	ThousandsFootPrice = 40,
	BoardFootPrice = 41,
	Part = 42,
	FourFoot = 43,
	Board = 44,
	Precut = 45,
	Item = 46,
	Square_FT = 47,
	Sheets = 48,
	Numerical_Sheets = 49,
	KiloBoardFoot = 50,
	LinearFeet = 51,
	Interval = 52,
	BoardFootage = 53,
	SquareFeet = 54
}

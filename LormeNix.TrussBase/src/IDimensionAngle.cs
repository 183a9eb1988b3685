namespace LormeNix.TrussBase
{
	/// <summary>
	/// An angular dimension of a truss (part 076's DimensionAngle, a tre import's angular dimensions).
	/// </summary>
	public interface IDimensionAngle
	{
	}
}

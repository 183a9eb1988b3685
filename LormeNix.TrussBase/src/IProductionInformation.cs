namespace LormeNix.TrussBase
{
	/// <summary>
	/// The production information of a truss for a quantity, as a truss helper gives it.
	/// </summary>
	public interface IProductionInformation
	{
	}
}

namespace Daldaren.Shared.DisplayProperties.Truss
{
	/// <summary>
	/// Whether a gable end truss is braced: none, or a braced gable.
	/// </summary>
	public enum GableType
	{
		None,
		BracedGable,
	}
}

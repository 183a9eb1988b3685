namespace LormeNix.TrussBase
{
	/// <summary>
	/// The design result of a truss, as it is kept with the truss.
	/// </summary>
	public interface ITrussDesignResult
	{
	}
}

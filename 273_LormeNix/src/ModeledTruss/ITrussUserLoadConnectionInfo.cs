namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The values stored with a user load that describe how the load connects to the truss (for a
	/// hanger: the carried truss and where it meets the carrying truss).
	/// </summary>
	public interface ITrussUserLoadConnectionInfo
	{
	}
}

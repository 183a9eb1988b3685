namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The fastening of a scab repair: the scabs it joins.
	/// </summary>
	public interface IScabFastening
	{
		IMember[] GetScabs();
	}
}

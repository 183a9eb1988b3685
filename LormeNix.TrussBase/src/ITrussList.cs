using System.Collections.Generic;

namespace LormeNix.TrussBase
{
	/// <summary>
	/// A list of trusses, as a truss file or a job's truss section holds them.
	/// </summary>
	public interface ITrussList : IList<ITruss>
	{
		void AddExtraData(object extraData);
		IEnumerable<object> GetExtraData();
	}
}

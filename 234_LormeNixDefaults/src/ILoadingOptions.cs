using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Loading options information.
	/// </summary>
	public interface ILoadingOptions: ICloneable
	{
		/// <summary>Top chord dead load</summary>
		double TopDead { get; }
		/// <summary>Top chord live load</summary>
		double TopLive { get; }
		/// <summary>Bottom chord dead load</summary>
		double BotDead { get; }
		/// <summary>Bottom chord live load</summary>
		double BotLive { get; }
		/// <summary>Remove drag loading.</summary>
		bool RemoveDragLoads { get; }
	}
}

using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Provides information for design settings.
	/// </summary>
	public interface IDesignInfo: ICloneable
	{
		/// <summary>
		/// If we should check for stock length.
		/// </summary>
		bool CheckStockLength{ get;}
		/// <summary>
		/// If splice locations are pinned in the field
		/// </summary>
		bool PinnedFieldSplices{ get;}
		/// <summary>
		/// If splice locations are pinned in the shop.
		/// </summary>
		bool PinnedSplices{get;}
		/// <summary>
		/// If this truss will be located in a wet service.
		/// </summary>
		bool WetService{ get;}
		/// <summary>
		/// If the truss is designed as a long span.
		/// </summary>
		bool LongSpanDesign{ get;}
	}
}

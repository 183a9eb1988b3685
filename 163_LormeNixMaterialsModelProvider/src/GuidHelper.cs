using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// Comparisons of id lists.
	/// </summary>
	internal static class GuidHelper
	{
		/// <summary>
		/// Whether two id lists hold the same ids in the same order; two null lists are the same.
		/// </summary>
		public static bool Same( IEnumerable< Guid > ids, IEnumerable< Guid > otherIds )
		{
			if( ids == null || otherIds == null )
				return ids == otherIds;
			return ids.SequenceEqual( otherIds );
		}
	}
}

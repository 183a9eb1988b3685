/*
 * Describes one load as a design result row. Most of its fields are strings, while Begin and End
 * are numeric. It also offers a check against another item's engineering load reference, the loads
 * combined into it, and drawing data for display.
 */
using LormeNix.Geometry;
using System.Collections.Generic;
using LormeNix.Loading;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.IndustryUIControl;

namespace LormeNix.ModeledTruss
{
	public interface ILoadDesignResultItem : IDesignResultItemEx
	{
		string Chord { get; }
		string Type { get; }
		string Distribution { get; }
		string LoadDirection { get; }
		string Direction { get; }
		string LoadFrom { get; }
		float Begin { get; }
		float End { get; }
		string Value1 { get; }
		string Value2 { get; }
		string Panels { get; }
		string Source { get; }

		bool IsLoadSourceSupported();

		bool HasSameEngineeringLoadReference(ILoadDesignResultItem loadDesignResultItem);

		/// <summary>
		/// Typed with this same interface, so a combined row can itself hold combined rows.
		/// </summary>
		List<ILoadDesignResultItem> CombinedLoads { get; }
		ILoadInfoForDisplay[] GetLoadInfoForDisplay();

		bool IsConcentratedLoad { get; }
		bool IsTrussToTruss { get; }

	}
}

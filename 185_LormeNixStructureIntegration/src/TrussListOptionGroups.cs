using System.Linq;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;
using LormeNix.TrussDesignEngine;

namespace LormeNix.Structure.Integration
{
	/// <summary>
	/// The option grouping a truss file carries beside its trusses, as one of the list's extra data
	/// objects (the truss file export adds it there).
	/// </summary>
	internal static class TrussListOptionGroups
	{
		/// <summary>
		/// The list's option group collection; null when the file carries none.
		/// </summary>
		public static IOptionGroupCollection GetOptionGroupCollection(this ITrussDesignEngineReaderWriterTrussList trussList)
		{
			return trussList.GetExtraData()?.OfType<IOptionGroupCollection>().FirstOrDefault();
		}
	}
}

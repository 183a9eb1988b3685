using Daldaren.Entity;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.Defaults;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Makes the grid wrappers of one kind of truss's details, and the details their edits give:
	/// the base of the detail factories (the roof truss's is this part's).
	/// </summary>
	public abstract class DetailDisplayFactory
	{
		/// <summary>
		/// The grid wrapper of a detail, or null where the factory shows none.
		/// </summary>
		public abstract DisplayPropertiesBase GetDisplayProperties(TrussDesignDetail trussDesignDetail, IFacilityAccessor facilityAccessor, AnalyticalDesignMethodEndChoice analyticalDesignMethodEnd);

		public abstract bool IsDetailSupported(TrussDesignDetail detail);

		public abstract void SetDisplayProperties(TrussDesignDetail detail, DisplayPropertiesBase displayProperties);

		/// <summary>
		/// The detail moved by a distance in display units.
		/// </summary>
		public abstract ITrussDetail ShiftedDetail(TrussDesignDetail detail, float dx, float dy);

		/// <summary>
		/// The detail that a grid's edits give.
		/// </summary>
		public abstract ITrussDetail UpdatedDetail(TrussDetailType detailType, TrussDesignDetail currentDetail, DisplayPropertiesBase displayProperties);

		/// <summary>
		/// The detail of a new interior condition.
		/// </summary>
		public abstract ITrussDetail CreateDetail(DisplayDescriptiveSupporterProperties descriptiveSupporterProperties);

		public abstract DetailFactoryType GetDetailFactoryType();
	}
}

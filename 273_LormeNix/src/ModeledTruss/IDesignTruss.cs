using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Engineering.Loading;
using LormeNix.FabricatedItems;
using LormeNix.Analogs.Analysis;
using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// A truss that can be designed. It exposes its analysis model and the members that are not
	/// fabricated, and it can be cloned.
	/// </summary>
	public interface IDesignTruss : ITruss, IEntityItem, ICloneable
	{
		/// <summary>
		/// The truss's id: one id, the truss's and the entity item's (part 295 finds a truss by it).
		/// </summary>
		new Guid ID { get; }

		/// <summary>
		/// The truss's entity type: one value, the truss's and the entity item's (as IAlmedexTruss).
		/// </summary>
		new Guid EntityTypeId { get; }

		/// <summary>
		/// The library truss whose parameters the truss was made from; Guid.Empty when none.
		/// </summary>
		Guid LibraryTrussId { get; }

		IAnalysisModel AnalysisModel { get; }

		INonFabricatedMembers NonFabricatedMembers { get; }

		/// <summary>
		/// TrussReactions and ConcentratedLoadInformationCollection are methods that return
		/// sequences, so each call may enumerate again.
		/// </summary>
		IEnumerable<ITrussReaction> TrussReactions();

		IEnumerable<IConcentratedLoadInformation> ConcentratedLoadInformationCollection();

		/// <summary>
		/// Whether the design is unlinked from the structure (part 168's truss holds the flag; part 107
		/// reads it for the framing model export).
		/// </summary>
		bool IsUnlinkedTruss { get; }
	}
}

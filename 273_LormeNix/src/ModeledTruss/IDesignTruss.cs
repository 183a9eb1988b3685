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
		IAnalysisModel AnalysisModel { get; }

		INonFabricatedMembers NonFabricatedMembers { get; }

		/// <summary>
		/// TrussReactions and ConcentratedLoadInformationCollection are methods that return
		/// sequences, so each call may enumerate again.
		/// </summary>
		IEnumerable<ITrussReaction> TrussReactions();

		IEnumerable<IConcentratedLoadInformation> ConcentratedLoadInformationCollection();
	}
}

namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution
{
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.DataAccess.Actions;

	/// <summary>
	/// Resolves the structure that an action works on from the current selection: a structure is
	/// itself, a set, item or structure group gives its structure, and a selection above the
	/// structure (project, multi-quote, transaction or transaction group) or none asks the user.
	/// A structure that cannot be found gives the empty context.
	/// </summary>
	internal sealed class StructureActionContextResolver : IActionContextResolver
	{
		private readonly IActionsRepository _actionsRepository;
		private readonly IActionContextManualResolverFactory _manualResolverFactory;

		public StructureActionContextResolver(IActionsRepository actionsRepository, IActionContextManualResolverFactory manualResolverFactory)
		{
			_actionsRepository = actionsRepository;
			_manualResolverFactory = manualResolverFactory;
		}

		public IEnumerable<ActionContext> Resolve(ActionContext currentContext)
		{
			long databaseId = currentContext.Keys.DatabaseId;
			switch (currentContext.Type)
			{
				case ActionContextType.Structure:
					return new[] { currentContext };
				case ActionContextType.Set:
					return new[] { _actionsRepository.GetStructureFromSets_Id(databaseId)?.FromStructureModel() ?? ActionContext.Empty };
				case ActionContextType.Item:
					return new[] { _actionsRepository.GetStructureFromItems_Id(databaseId)?.FromStructureModel() ?? ActionContext.Empty };
				case ActionContextType.StructureProductionGroup:
				case ActionContextType.StructureDeliveryGroup:
				case ActionContextType.BandingPack:
					return new[] { _actionsRepository.GetStructureFromGroups_Id(databaseId)?.FromStructureModel() ?? ActionContext.Empty };
				case ActionContextType.None:
					return ManualResolve();
				default:
					return _manualResolverFactory.Create(currentContext, ActionContextType.Structure).Resolve(ActionContextType.Structure);
			}
		}

		public IEnumerable<ActionContext> ManualResolve()
		{
			return _manualResolverFactory.CreateForMultiContextResolution(ActionContextType.Structure).Resolve(ActionContextType.Structure);
		}
	}
}

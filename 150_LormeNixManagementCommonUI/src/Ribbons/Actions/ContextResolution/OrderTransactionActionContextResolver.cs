namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution
{
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.DataAccess.Actions;

	/// <summary>
	/// Resolves the transaction that an action works on from the current selection: a transaction
	/// is itself, anything below it (structure, set, item, structure group, transaction group)
	/// gives its transaction, and a project, multi-quote or no selection asks the user. A
	/// transaction that cannot be found gives the empty context.
	/// </summary>
	internal sealed class OrderTransactionActionContextResolver : IActionContextResolver
	{
		private readonly IActionsRepository _actionsRepository;
		private readonly IActionContextManualResolverFactory _manualResolverFactory;

		public OrderTransactionActionContextResolver(IActionsRepository actionsRepository, IActionContextManualResolverFactory manualResolverFactory)
		{
			_actionsRepository = actionsRepository;
			_manualResolverFactory = manualResolverFactory;
		}

		public IEnumerable<ActionContext> Resolve(ActionContext currentContext)
		{
			long databaseId = currentContext.Keys.DatabaseId;
			switch (currentContext.Type)
			{
				case ActionContextType.OrderTransaction:
					return new[] { currentContext };
				case ActionContextType.Structure:
					return new[] { _actionsRepository.GetTransactionFromStructures_Id(databaseId)?.FromTransactionModel() ?? ActionContext.Empty };
				case ActionContextType.Set:
					return new[] { _actionsRepository.GetTransactionFromSets_Id(databaseId)?.FromTransactionModel() ?? ActionContext.Empty };
				case ActionContextType.Item:
					return new[] { _actionsRepository.GetTransactionFromItems_Id(databaseId)?.FromTransactionModel() ?? ActionContext.Empty };
				case ActionContextType.StructureProductionGroup:
				case ActionContextType.StructureDeliveryGroup:
				case ActionContextType.BandingPack:
					return new[] { _actionsRepository.GetTransactionFromStructureGroups_Id(databaseId)?.FromTransactionModel() ?? ActionContext.Empty };
				case ActionContextType.InvoiceGroup:
				case ActionContextType.SupplierGroup:
					return new[] { _actionsRepository.GetTransactionFromTransactionGroups_Id(databaseId)?.FromTransactionModel() ?? ActionContext.Empty };
				case ActionContextType.None:
					return ManualResolve();
				default:
					return _manualResolverFactory.Create(currentContext, ActionContextType.OrderTransaction).Resolve(ActionContextType.OrderTransaction);
			}
		}

		public IEnumerable<ActionContext> ManualResolve()
		{
			return _manualResolverFactory.CreateForMultiContextResolution(ActionContextType.OrderTransaction).Resolve(ActionContextType.OrderTransaction);
		}
	}
}

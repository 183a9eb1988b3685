namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LormeNix.Management.Projects.EntityFramework.DataAccess.Actions;
	using LormeNix.Management.Projects.EntityFramework.Models.Actions;

	/// <summary>
	/// Lists the structures of the transaction, or of the invoice or supplier group, in context.
	/// </summary>
	internal sealed class StructureSelectorWizardPage : ActionContextSelectorWizardPage, IStructureSelectorWizardPage
	{
		private readonly IActionsRepository _actionsRepository;

		public StructureSelectorWizardPage(Action nextControlAction, IActionsRepository actionsRepository)
			: base(nextControlAction)
		{
			_actionsRepository = actionsRepository;
		}

		protected override IEnumerable<KeyValuePair<ActionContext, string>> GetChoices(ActionContext parentContext)
		{
			IEnumerable<StructureActionsModel> structures;
			switch (parentContext.Type)
			{
				case ActionContextType.OrderTransaction:
					structures = _actionsRepository.GetStructuresByTransactions_Id(parentContext.Keys.DatabaseId);
					break;
				case ActionContextType.InvoiceGroup:
				case ActionContextType.SupplierGroup:
					structures = _actionsRepository.GetStructuresByTransactionGroups_Id(parentContext.Keys.DatabaseId);
					break;
				default:
					structures = Enumerable.Empty<StructureActionsModel>();
					break;
			}

			return structures.Select(s => new KeyValuePair<ActionContext, string>(s.FromStructureModel(), s.Reference));
		}
	}
}

namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using LormeNix.Management.Projects.EntityFramework.DataAccess.Actions;
	using LormeNix.Management.Projects.EntityFramework.Models.Actions;

	/// <summary>
	/// Lists the transactions of the project or multi-quote in context.
	/// </summary>
	internal sealed class TransactionSelectorWizardPage : ActionContextSelectorWizardPage, ITransactionSelectorWizardPage
	{
		private readonly IActionsRepository _actionsRepository;

		public TransactionSelectorWizardPage(Action nextControlAction, IActionsRepository actionsRepository)
			: base(nextControlAction)
		{
			_actionsRepository = actionsRepository;
		}

		protected override IEnumerable<KeyValuePair<ActionContext, string>> GetChoices(ActionContext parentContext)
		{
			IEnumerable<TransactionActionsModel> transactions;
			switch (parentContext.Type)
			{
				case ActionContextType.Project:
					transactions = _actionsRepository.GetTransactionsByProjects_Id(parentContext.Keys.DatabaseId);
					break;
				case ActionContextType.MultiQuote:
					transactions = _actionsRepository.GetTransactionsByMultiQuoteId(parentContext.Keys.DatabaseId);
					break;
				default:
					transactions = Enumerable.Empty<TransactionActionsModel>();
					break;
			}

			return transactions.Select(t => new KeyValuePair<ActionContext, string>(t.FromTransactionModel(), t.Reference));
		}
	}
}

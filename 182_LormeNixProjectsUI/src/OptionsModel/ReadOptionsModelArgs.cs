/*
 * Carries the inputs for reading an options model file: the file path, the order transaction it
 * applies to, the pricing engine and a progress dialog view model.
 */
namespace LormeNix.Projects.UI.OptionsModel
{
	using LormeNix.Foundation.UI.Interfaces;
	using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
	using LormeNix.ProjectManagement.BusinessManagers.Financials;

	public class ReadOptionsModelArgs
	{
		private readonly IProgressDialogWindowViewModel _progressDialogWindowViewModel;
		private readonly OrderTransaction _orderTransaction;
		private readonly string _filepath;
		private readonly IPricingEngine _pricingEngine;

		/// <summary>
		/// Stores the four values as given, with no null checks; the read-only properties return
		/// them unchanged.
		/// </summary>
		public ReadOptionsModelArgs(string filepath, OrderTransaction orderTransaction, IPricingEngine pricingEngine, IProgressDialogWindowViewModel progressDialogWindowViewModel)
		{
			_filepath = filepath;
			_orderTransaction = orderTransaction;
			_pricingEngine = pricingEngine;
			_progressDialogWindowViewModel = progressDialogWindowViewModel;
		}

		public IProgressDialogWindowViewModel ProgressDialogWindowViewModel
		{
			get
			{
				return _progressDialogWindowViewModel;
			}
		}

		public OrderTransaction OrderTransaction
		{
			get
			{
				return _orderTransaction;
			}
		}

		public string Filepath
		{
			get
			{
				return _filepath;
			}
		}

		public IPricingEngine PricingEngine
		{
			get
			{
				return _pricingEngine;
			}
		}
	}
}

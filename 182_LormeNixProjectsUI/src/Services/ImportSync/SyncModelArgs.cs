namespace LormeNix.Projects.UI.Services.ImportSync
{
	using System;

	using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
	using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
	using LormeNix.ProjectManagement.BusinessManagers.Financials;

	/// <summary>
	/// Contains the arguments for each model of a multi-model import.
	/// </summary>
	public class SyncModelArgs
	{
		#region Fields

		/// <summary>
		/// All four values are fixed at construction, so one instance describes one model of a
		/// multi-model import and cannot be retargeted afterwards.
		/// </summary>
		private readonly Guid _shellId;
		private readonly OrderTransaction _orderTransaction;
		private readonly Structure _structure;
		private readonly IPricingEngine _pricingEngine;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncModelArgs"/> class.
		/// </summary>
		/// <param name="orderTransaction">The parent order transaction.</param>
		/// <param name="structure">The target structure.</param>
		/// <param name="pricingEngine">The regional pricing engine.</param>
		/// <param name="shellId">The guid of the shell to execute this argumented import in.</param>
		public SyncModelArgs(OrderTransaction orderTransaction, Structure structure, IPricingEngine pricingEngine, Guid shellId)
		{
			// The constructor does no null checks; a null order transaction, structure or engine
			// surfaces only when a consumer dereferences the property.
			this._shellId = shellId;
			this._orderTransaction = orderTransaction;
			this._structure = structure;
			this._pricingEngine = pricingEngine;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the guid of the shell to run this import in.
		/// </summary>
		public Guid ShellId
		{
			get { return this._shellId; }
		}
		
		/// <summary>
		/// Gets the parent order transaction.
		/// </summary>
		public OrderTransaction OrderTransaction
		{
			get { return this._orderTransaction; }
		}

		/// <summary>
		/// Gets the target structure.
		/// </summary>
		public Structure Structure
		{
			get { return this._structure; }
		}

		/// <summary>
		/// Gets the regional pricing engine.
		/// </summary>
		public IPricingEngine PricingEngine
		{
			get { return this._pricingEngine; }
		}
		#endregion
	}
}

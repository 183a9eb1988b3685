/*
 * A view model lists the structures of one order transaction with their link status and pricing
 * totals, and lets a user mark a structure whose disposition is Lost as Won. Initialize must run
 * first: it stores the transaction, facility and services, creates both commands, reads privileges
 * and system settings, and fills the row list. Selecting a row recomputes CanChangeLostToWon. The
 * disposition command sets the structure to Won, copies it into the matching project transaction
 * and writes audit entries.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserConfiguration;
using LormeNix.Common.BusinessEntities.ExclusionRuleConfiguration;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.GeneralConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.RestrictorTracking;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.ServiceCenterConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.StandardsItemConfiguration;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.StandardsItemConfiguration;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace LormeNix.Projects.UI.Structures
{
	public class StructuresListViewModel : EmptyViewModel
	{
		/// <summary>
		/// Readonly and cleared before each fill, so bound views keep one collection instance and
		/// get its change notifications; it is exposed only as IEnumerable.
		/// </summary>
		private readonly ObservableCollection<StructureWithLinkStatus> _structuresWithLinkStatus = new ObservableCollection<StructureWithLinkStatus>();

		private bool _canChangeLostToWon;

		private Facility _facility;

		private OrderTransaction _orderTransaction;

		private bool _showDisposition;

		private bool _showRestrictor;

		/// <summary>
		/// Display text of the enum members, computed once per instance when the object is
		/// constructed.
		/// </summary>
		private readonly string _structureVolumePropertyName = EnumToDisplayConverter.ToDisplayString((Enum)ProductPropertyType.Volume);

		private readonly string _structureAreaPropertyName = EnumToDisplayConverter.ToDisplayString((Enum)ProductPropertyType.Area);

		private readonly string _structureLinealLengthPropertyName = EnumToDisplayConverter.ToDisplayString((Enum)ProductPropertyType.LinealLength);

		private SaveAsService _saveAsService;

		private StructureService _structureService;

		private bool _arePricingFieldsVisible;

		private bool _canChangeStructureDisposition;

		private bool _isStructureVolumePropertyVisible;

		private bool _isStructureAreaPropertyVisible;

		private bool _isStructureLinealLengthPropertyVisible;

		private bool _areAnySummaryValueColumnsVisible;

		public DelegateCommand<StructureWithLinkStatus> ChangeDispositionStatus { get; private set; }

		public DelegateCommand<StructureWithLinkStatus> ChangeRowSelection { get; private set; }

		public OrderTransaction OrderTransaction
		{
			get
			{
				return this._orderTransaction;
			}
			private set
			{
				base.SetObject<OrderTransaction>(ref this._orderTransaction, value, "OrderTransaction");
			}
		}

		/// <summary>
		/// Reads _orderTransaction directly, so these totals need Initialize to have set the
		/// transaction first.
		/// </summary>
		public decimal TotalContractPrice
		{
			get
			{
				return this._orderTransaction.Pricing.GetContractPrice(this._orderTransaction);
			}
		}

		/// <summary>
		/// Adds delivery cost whatever HideDelivery says. With contract 1000, delivery 50 and tax
		/// 80, this gives 1050.
		/// </summary>
		public decimal TotalPreTaxSubtotal
		{
			get
			{
				return this._orderTransaction.Pricing.GetContractPrice(this._orderTransaction) + this._orderTransaction.Pricing.DeliveryCost;
			}
		}

		/// <summary>
		/// Skips delivery when HideDelivery is set and adds tax. With the numbers above, this gives
		/// 1130, or 1080 when delivery is hidden.
		/// </summary>
		public decimal TotalTotalPrice
		{
			get
			{
				return this._orderTransaction.Pricing.GetContractPrice(this._orderTransaction) + (this._orderTransaction.DeliveryCostCalculation.HideDelivery ? 0.0M : this._orderTransaction.Pricing.DeliveryCost) + this._orderTransaction.Invoicing.TaxAmount;
			}
		}

		public bool CanChangeLostToWon
		{
			get
			{
				return this._canChangeLostToWon;
			}
			private set
			{
				base.Set<bool>(ref this._canChangeLostToWon, value, "CanChangeLostToWon");
			}
		}

		/// <summary>
		/// These getters have no setter; Initialize writes their fields directly, so no change
		/// notification is raised for them.
		/// </summary>
		public bool ArePricingFieldsVisible
		{
			get
			{
				return this._arePricingFieldsVisible;
			}
		}

		public IEnumerable<StructureWithLinkStatus> StructuresWithLinkStatus
		{
			get
			{
				return this._structuresWithLinkStatus;
			}
		}

		public bool ShowDisposition
		{
			get
			{
				return this._showDisposition;
			}
		}

		public bool ShowRestrictor
		{
			get
			{
				return this._showRestrictor;
			}
		}

		public string StructureVolumePropertyName
		{
			get
			{
				return this._structureVolumePropertyName;
			}
		}

		public string StructureAreaPropertyName
		{
			get
			{
				return this._structureAreaPropertyName;
			}
		}

		public string StructureLinealLengthPropertyName
		{
			get
			{
				return this._structureLinealLengthPropertyName;
			}
		}

		public bool IsStructureVolumePropertyVisible
		{
			get
			{
				return this._isStructureVolumePropertyVisible;
			}
		}

		public bool IsStructureAreaPropertyVisible
		{
			get
			{
				return this._isStructureAreaPropertyVisible;
			}
		}

		public bool IsStructureLinealLengthPropertyVisible
		{
			get
			{
				return this._isStructureLinealLengthPropertyVisible;
			}
		}

		/// <summary>
		/// Has a public notifying setter, but nothing in this class assigns it.
		/// </summary>
		public bool AreAnySummaryValueColumnsVisible
		{
			get
			{
				return this._areAnySummaryValueColumnsVisible;
			}
			set
			{
				base.Set<bool>(ref this._areAnySummaryValueColumnsVisible, value, "AreAnySummaryValueColumnsVisible");
			}
		}

		/// <summary>
		/// Sets up all state, so call it before using the commands or the totals.
		/// </summary>
		public void Initialize(OrderTransaction orderTransaction, Facility facility, bool hasWinLossStatus, bool hasAnyStructureRestrictorTrackingPoints, SaveAsService saveAsService, StructureService structureService)
		{
			this._facility = facility;
			this._orderTransaction = orderTransaction;
			this._saveAsService = saveAsService;
			// Both commands are created only here, so they stay null until Initialize runs.
			this.ChangeDispositionStatus = new DelegateCommand<StructureWithLinkStatus>(new Action<StructureWithLinkStatus>(this.OnChangeDispositionStatus));
			this.ChangeRowSelection = new DelegateCommand<StructureWithLinkStatus>(new Action<StructureWithLinkStatus>(this.OnChangeRowSelection));
			this._showDisposition = hasWinLossStatus;
			this._showRestrictor = hasAnyStructureRestrictorTrackingPoints;
			// Masks the Read bit and compares the result with Read, which makes this a flag test.
			// Read|Create gives Read, which is true; Create alone gives 0, which is false.
			Privilege pricingPrivilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.StructurePricing, this._facility);
			this._arePricingFieldsVisible = new Privilege[1]
			{
				Privilege.Read
			}.Contains<Privilege>(pricingPrivilege & Privilege.Read);
			// The same flag test on Create. It gates GetCanChangeLostToWon.
			Privilege dispositionPrivilege = ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ChangeStructureDisposition, this._facility);
			this._canChangeStructureDisposition = new Privilege[1]
			{
				Privilege.Create
			}.Contains<Privilege>(dispositionPrivilege & Privilege.Create);
			// Each summary column's visibility comes from the matching system setting: area,
			// nominal volume and length.
			this._isStructureAreaPropertyVisible = ApplicationModel.SystemSetting.ItemSummaryValuesConfiguration.StructureTotalArea;
			this._isStructureVolumePropertyVisible = ApplicationModel.SystemSetting.ItemSummaryValuesConfiguration.StructureTotalComponentNominalVolume;
			this._isStructureLinealLengthPropertyVisible = ApplicationModel.SystemSetting.ItemSummaryValuesConfiguration.StructureTotalLength;
			// Returns pairs of structure database id and link status. DatabaseId.Value throws if
			// the transaction has no database id.
			IEnumerable<Tuple<long, StructureLinkStatus>> structuresLinkStatusByTransactionID = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetStructuresLinkStatusByTransactionID(orderTransaction.DatabaseId.Value);
			// Clearing first keeps rows from being duplicated when Initialize is called again.
			this._structuresWithLinkStatus.Clear();
			foreach (Structure structure in (IEnumerable<Structure>)orderTransaction.Structures)
			{
				// A local copy of the loop variable for the lambda to capture.
				Structure s = structure;
				// Single throws unless exactly one pair has this structure's database id. Every
				// structure therefore needs exactly one status entry.
				Tuple<long, StructureLinkStatus> tuple = structuresLinkStatusByTransactionID.Single<Tuple<long, StructureLinkStatus>>((Func<Tuple<long, StructureLinkStatus>, bool>)(x => x.Item1 == s.DatabaseId.Value));
				// Each row bundles the structure, its link status, its invoicing from the
				// transaction and the transaction's HideDelivery flag.
				this._structuresWithLinkStatus.Add(new StructureWithLinkStatus(s, tuple.Item2, this._orderTransaction.GetStructureInvoicing(s), this._orderTransaction.DeliveryCostCalculation.HideDelivery));
			}
			this._structureService = structureService;
			// The lambda reads _facility each time it is invoked, not when it is assigned.
			this._structureService.AuditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = (LormeNix.Infrastructure.AuditTracking.Formatters.FacilityIdResolver.ResolveFacilityId)(() => this._facility.Id);
			// The initial state follows the first row. An empty list yields a null structure, and
			// so false.
			this.CanChangeLostToWon = this.GetCanChangeLostToWon(this._structuresWithLinkStatus?.FirstOrDefault<StructureWithLinkStatus>()?.Structure);
		}

		/// <summary>
		/// Returns true only with the Create disposition privilege, a non-null structure and a
		/// disposition equal to Lost.
		/// </summary>
		private bool GetCanChangeLostToWon(Structure selectedStructure)
		{
			if (!this._canChangeStructureDisposition)
			{
				return false;
			}
			if (selectedStructure == null)
			{
				return false;
			}
			StructureOrderDispositionType? orderDisposition = selectedStructure.OrderDisposition;
			StructureOrderDispositionType orderDispositionType = StructureOrderDispositionType.Lost;
			// The HasValue check makes a null disposition give false, even if Lost happens to be
			// the enum's default value.
			return orderDisposition.GetValueOrDefault() == orderDispositionType && orderDisposition.HasValue;
		}

		/// <summary>
		/// Invoked by ChangeRowSelection with the newly selected row, which may be null.
		/// </summary>
		private void OnChangeRowSelection(StructureWithLinkStatus structureWithLinkStatus)
		{
			this.CanChangeLostToWon = this.GetCanChangeLostToWon(structureWithLinkStatus?.Structure);
		}

		/// <summary>
		/// Marks the structure Won, then copies it into the project transaction that owns this
		/// transaction's version chain.
		/// </summary>
		private void OnChangeDispositionStatus(StructureWithLinkStatus structureWithLinkStatus)
		{
			// This changes the in-memory structure before the copy is made.
			structureWithLinkStatus.Structure.OrderDisposition = new StructureOrderDispositionType?(StructureOrderDispositionType.Won);
			// The first project transaction is the fallback target. It is null if the project has
			// none.
			Project projectByOrderTransaction = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().GetProjectByOrderTransaction(this._orderTransaction);
			OrderTransaction orderTransaction = ((Collection<OrderTransaction>)projectByOrderTransaction.OrderTransactions).FirstOrDefault<OrderTransaction>();
			OrderTransactionManagerBC orderTransactionManager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
			// Picks the first project transaction whose versioned transactions include one with
			// this transaction's Id.
			foreach (OrderTransaction projectTransaction in projectByOrderTransaction.OrderTransactions)
			{
				if (orderTransactionManager.GetVersionedTransactions(projectTransaction).Any<OrderTransaction>(x => x.Id == this._orderTransaction.Id))
				{
					orderTransaction = projectTransaction;
					break;
				}
			}
			Structure copiedStructure = null;
			// When a target exists, the copy goes to that transaction's id and database id.
			// Otherwise the overload without a target is used.
			if (orderTransaction != null)
				copiedStructure = this._saveAsService.CopyStructureToExistingTransaction(structureWithLinkStatus.Structure, orderTransaction.Id, orderTransaction.DatabaseId.Value);
			else
				copiedStructure = this._saveAsService.CopyStructureToExistingTransaction(structureWithLinkStatus.Structure);
			// Both audit calls pass Lost. The copy is audited with false, and only when a copy was
			// returned.
			if (copiedStructure != null)
				this._structureService.AuditStructureOrderDisposition(copiedStructure, StructureOrderDispositionType.Lost, false);
			// The original structure is audited with true, whether or not a copy was made.
			this._structureService.AuditStructureOrderDisposition(structureWithLinkStatus.Structure, StructureOrderDispositionType.Lost, true);
		}
	}
}

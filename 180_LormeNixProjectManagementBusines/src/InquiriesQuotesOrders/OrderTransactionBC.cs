/*
 * Handles persistence and loading of order transactions and the child records they own. After a
 * successful insert, the new database id is stamped onto each owned child, sync-hierarchy rows are
 * created, and the project's numbering reference may be updated. After a successful insert or
 * update, the attachment folder and its subfolders are created. Reads use multi-result-set readers
 * whose result sets must be consumed in a fixed order: shallow loads, the full child load in
 * GetEntities, and the changed-entity read for sync. The static helpers build and edit an order
 * transaction in memory before it is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.Services;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessLogic;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.TrackingPoints;
using LormeNix.Fusion.Model;
using Calendar = LormeNix.Administration.BusinessEntities.Scheduling.Calendar;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
	public class OrderTransactionBC : RootEntityBC<OrderTransaction>, IMasterContainerBC, ISyncHierarchyRootBC
	{
		#region fields
		/// <summary>
		/// One shared, static instance for the whole process, used by the static CreateEntity to
		/// assign facilities to each newly built transaction.
		/// </summary>
		private static readonly FacilityRelationUpdateService _facilityRelationUpdateService = new FacilityRelationUpdateService();
		#endregion

		#region Insert and Update
		/// <summary>
		/// DatabaseId.Value below relies on base.Insert having assigned the id; it throws
		/// InvalidOperationException if no id was set despite an empty rule list.
		/// </summary>
		public override List<BrokenRule> Insert(BaseEntity entity)
		{
			List<BrokenRule> brokenrules = base.Insert(entity);

			if (!brokenrules.Any())
			{
				var orderTransaction = (OrderTransaction)entity;
				// The delivery cost record is linked in AfterDatabaseInsert, before the children are
				// saved; on broken rules nothing is linked and no folder is made.
				orderTransaction.DeliveryCostCalculation.OrderTransactionsDbId = orderTransaction.DatabaseId.Value;

				CreatePathAndAttachmentFolder(orderTransaction);
			}

			return brokenrules;
		}

		/// <summary>
		/// Folders are created only when the update produced no broken rules, so a transaction
		/// whose attachment path was newly set or changed gets its folder on the next clean save.
		/// </summary>
		public override List<BrokenRule> Update(BaseEntity entity)
		{
			List<BrokenRule> brokenrules = base.Update(entity);

			if (!brokenrules.Any())
			{
				CreatePathAndAttachmentFolder((OrderTransaction)entity);
			}

			return brokenrules;
		}

		/// <summary>
		/// Does nothing when the path is blank or the root folder already exists. So subfolders are
		/// only created together with a new root folder; missing subfolders under an existing root
		/// are not added.
		/// </summary>
		private void CreatePathAndAttachmentFolder(OrderTransaction entity)
		{
			string entityPath = entity.AttachmentPath.FullPath;

			if (!string.IsNullOrWhiteSpace(entityPath) && !FileSystemLogger.Directory.Exists(entityPath, "CreatePathAndAttachmentFolder"))
			{
				// The subfolder list is requested from FacilityBC using the transaction's own
				// database id and the transaction-attachments folder type, and is fetched before
				// any directory is created.
				List<AttachmentSubfolder> subFolders = BCHelper.GetBC<FacilityBC, Facility>(DataContext)
																.GetAttachmentSubfoldersByIdAndType(entity.DatabaseId, (byte)FolderType.TransactionAttachments);

				// Any directory error is swallowed, so Insert and Update still return only their
				// broken rules. A failure partway through can leave the root created without some
				// subfolders, and later saves skip it because the root then exists.
				try
				{
					FileSystemLogger.Directory.CreateDirectory(entityPath, "CreatePathAndAttachmentFolder");

					foreach (string subFolder in subFolders.Select(p => p.RelativePath))
					{
						// Each path is the root plus a backslash plus the relative path, e.g. root
						// "R" and relative path "Drawings" give "R\Drawings".
						FileSystemLogger.Directory.CreateDirectory(entityPath + "\\" + subFolder, "CreatePathAndAttachmentFolder");
					}
				}
				catch
				{
					// Do nothing.
				}
			}
		}
		#endregion

		#region Create Entity
		/// <summary>
		/// Runs after the transaction row is written and before its children are saved. It copies
		/// the new database id onto every owned child and group as its owner or foreign key, so the
		/// children save against the correct row.
		/// </summary>
		protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
		{
			IList<BrokenRule> brokenRules = new List<BrokenRule>();

			var syncHierarchyBC = new SyncHierarchyBC();
			Type orderTransactionSyncLevelType = typeof(OrderTransactionSyncLevel);

			var orderTransaction = entity as OrderTransaction;
			// Reading Value throws if the insert did not produce a database id; every assignment
			// below depends on it.
			long otDbId = orderTransaction.DatabaseId.Value;
			
			if (orderTransaction.TransactionMultiQuote != null)
		    {
			   orderTransaction.TransactionMultiQuote.TransactionId = otDbId;
		    }

			orderTransaction.DeliveryCostCalculation.OrderTransactionsDbId = otDbId;

			foreach (Structure structure in orderTransaction.Structures)
			{
				structure.TransactionsDbId = otDbId;
			}

			foreach (AssignedContact ac in orderTransaction.AssignedContacts)
			{
				if (orderTransaction.DatabaseId.HasValue)
				{
					ac.OwnerDbId = otDbId;
				}
			}

			foreach (PurchaseOrderNumber po in orderTransaction.PurchaseOrderNumbers)
			{
				po.OwnerDbId = otDbId;
			}

			foreach (ProjectNote pn in orderTransaction.ProjectNotes)
			{
				pn.OwnerDbId = otDbId;
			}

			if (orderTransaction.JobSiteInfo != null)
			{
				orderTransaction.JobSiteInfo.TransactionDbId = otDbId;
			}

			if (orderTransaction.ProductScheme != null)
			{
				orderTransaction.ProductScheme.OwnerDbId = otDbId;
			}

			if (orderTransaction.Invoicing != null)
			{
				orderTransaction.Invoicing.OwnerDbId = otDbId;
			}

			// Copies each group collection into an array and sets the container id on every
			// invoice group and supplier group.
			Array.ForEach(orderTransaction.InvoiceGroupCollection.ToArray(), ig => ig.GroupContainerDbId = otDbId);
			Array.ForEach(orderTransaction.SupplierGroupCollection.ToArray(), sg => sg.GroupContainerDbId = otDbId);

			// Failures while creating the sync hierarchy or updating numbering are turned into a
			// broken rule carrying the exception message instead of propagating; the id
			// assignments above have already been made by then.
			try
			{
				// Creates one sync-hierarchy entry per value of OrderTransactionSyncLevel for this
				// database id, tagged with the current logon session.
				syncHierarchyBC.CreateSyncHierarchy(entity.DatabaseId.Value, Enum.GetValues(
						orderTransactionSyncLevelType), orderTransactionSyncLevelType,
					LogonAPI.Instance.GetSessionId());

				// If this OT is associated with a Project then UPDATE the 
				// number system with the current reference number for the OT.
				if (!orderTransaction.ParentTransactionDbId.HasValue || orderTransaction.ParentTransactionType == ParentTransactionType.HistoricTransaction)
				{
					// The project is looked up only in the entity cache; if it is not cached, the
					// numbering update is skipped silently with no broken rule.
					Project project = ((EntityCacheBase<Project>)EntityCacheFactory.Instance.GetCache<Project>()).GetValue(orderTransaction.ProjectId);
					if (project != null)
					{
						// Resolved with "as", so a mapper returning another type gives null, and
						// the resulting NullReferenceException becomes a broken rule through the
						// catch below.
						var numberingSystemBc = BCMapper.Instance.GetBC(DataContext, typeof(NumberingSystem).Name) as NumberingSystemBC;

						numberingSystemBc.UpdateReferenceOwner(
							ApplicationModel.NumberingSystems,
							entity.DatabaseId.Value,
							CategoryType.OrderTransaction,
							orderTransaction.Reference,
							orderTransaction.TransactionStatusesId,
							project.FacilityId,
							project.Id,
							orderTransaction.Id);
					}
				}
			}
			catch (Exception ex)
			{
				brokenRules.Add(new BrokenRule(ex.Message));
			}

			return brokenRules;
		}

		/// <summary>
		/// Returns null for any parent that is not a Project. Unlike the static CreateEntity, the
		/// new transaction only gets ProjectId and none of the default child records.
		/// </summary>
		public override BaseEntity CreateEntityByParent(BaseEntity parent)
		{
			OrderTransaction orderTransaction = null;
			var project = parent as Project;

			if (project != null)
			{
				orderTransaction = new OrderTransaction();
				orderTransaction.ProjectId = project.Id;
			}

			return orderTransaction;
		}
		#endregion

		#region Custom Function
		/// <summary>
		/// Rejects enum values of other types before casting and dispatching to the typed overload.
		/// </summary>
		public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
		{
			VerifyCustomFunction<CustomFunction>(customFunction);
			return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
		}

		/// <summary>
		/// GetOrderTransactionReferencesForManagementReport has no case in the switch, so it
		/// reaches VerifyNotImplementedFunction.
		/// </summary>
		public enum CustomFunction
		{
			GetOrderTransactionReferencesForManagementReport,
			GetOrderTransactionIdByEntity,
			GetChildIdsThatCanBeLocked,
			GetShallowOT,
			GetShallowOTByProject,
			GetVersionedTransactions,
			GetIdOfVersionOfSameStatusIfExists,
			GetStructuresLinkStatusByTransactionID,
			IsOTArchivedOrPurged,
			GetOwnerFacilityId,
			GetOTReference,
			GetOrderTransactionIdsByStructureDbIds
		}

		/// <summary>
		/// Each case checks the parameter types through VerifyParameters before casting, so the
		/// casts below match what was verified. Results are boxed to object, and the default case
		/// leaves the result null.
		/// </summary>
		public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
		{
			object result = null;

			switch (customFunction)
			{
				case CustomFunction.GetOrderTransactionIdByEntity:
					VerifyParameters<long, string>(customFunction, parameters);
					result = GetOrderTransactionIdByEntity((long)parameters[0], (string)parameters[1]);
					break;

				case CustomFunction.GetChildIdsThatCanBeLocked:
					VerifyParameters<long>(customFunction, parameters);
					result = GetChildIdsThatCanBeLocked((long)parameters[0]);
					break;

				case CustomFunction.GetShallowOT:
					VerifyParameters<long>(customFunction, parameters);
					result = GetShallowOT((long)parameters[0]);
					break;

				case CustomFunction.GetShallowOTByProject:
					VerifyParameters<long, bool>(customFunction, parameters);
					result = GetShallowOTByProject((long)parameters[0], (bool)parameters[1]);
					break;

				case CustomFunction.GetVersionedTransactions:
					VerifyParameters<long>(customFunction, parameters);
					result = GetVersionedTransactions((long)parameters[0]);
					break;

				case CustomFunction.GetIdOfVersionOfSameStatusIfExists:
					VerifyParameters<long, Guid>(customFunction, parameters);
					result = GetIdOfVersionOfSameStatusIfExists((long)parameters[0], (Guid)parameters[1]);
					break;

				case CustomFunction.GetStructuresLinkStatusByTransactionID:
					VerifyParameters<long>(customFunction, parameters);
					// Goes straight to the DAC, with no wrapper method in this class.
					result = MyDAC.GetStructuresLinkStatusByTransactionID((long)parameters[0]);
					break;

				case CustomFunction.IsOTArchivedOrPurged:
					VerifyParameters<long>(customFunction, parameters);
					result = IsOTArchivedOrPurged((long)parameters[0]);
					break;

				case CustomFunction.GetOwnerFacilityId:
					VerifyParameters<long>(customFunction, parameters);
					// Verified as long, and the boxed long unboxes to long? without error.
					result = GetOwnerFacilityId((long?)parameters[0]);
					break;

				case CustomFunction.GetOTReference:
					VerifyParameters<long>(customFunction, parameters);
					result = GetOTReference((long)parameters[0]);
					break;

				case CustomFunction.GetOrderTransactionIdsByStructureDbIds:
					VerifyParameters<IEnumerable<long>>(customFunction, parameters);
					result = GetOrderTransactionIdsByStructureDbIds((IEnumerable<long>)parameters[0]);
					break;

				default:
					VerifyNotImplementedFunction(customFunction);
					break;
			}

			return result;
		}

		private KeyValuePair<Guid, long>? GetOrderTransactionIdByEntity(long entityId, string entityType)
		{
				return MyDAC.GetOrderTransactionIdByEntity(entityId, entityType);
		}

		private Guid[] GetChildIdsThatCanBeLocked(long orderTransactionDbId)
		{
			return MyDAC.GetChildIdsThatCanBeLocked(orderTransactionDbId);
		}

		/// <summary>
		/// Expects two result sets: the transaction row first, then its structures. Returns an
		/// empty list when no transaction is read; otherwise it returns two containers, the
		/// transaction and its structures, and only the first transaction row is used.
		/// </summary>
		private IEnumerable<EntitiesInMasterContainer> GetShallowOT(long orderTransactionId)
		{
			var result = new List<EntitiesInMasterContainer>();

			using (var otReader = new TypedDataReader(MyDAC.GetShallowOT(orderTransactionId)))
			{
				OrderTransaction orderTransaction = MyDAC.CreateShallowOrderTransactions(otReader).FirstOrDefault();

				if (orderTransaction != null)
				{
					var shallowOrderTransactionEntityWithType =
						new EntitiesInMasterContainer(typeof(OrderTransaction), new[] { typeof(OrderTransaction) }, new[] { orderTransaction });
					result.Add(shallowOrderTransactionEntityWithType);

					// Moves the reader to the structure result set; structure loading must not
					// start before the transaction set is consumed.
					otReader.NextResult();

					IEnumerable<Structure> structures =
						(DACMapper.Instance.GetDAC(DataContext, typeof(Structure).Name) as StructureDAC)
							.CreateShallowStructures(otReader, orderTransaction.Id, orderTransaction.DatabaseId.Value);

					shallowOrderTransactionEntityWithType = new EntitiesInMasterContainer(typeof(Structure), new[] { typeof(OrderTransaction) }, structures);
					result.Add(shallowOrderTransactionEntityWithType);
				}
			}

			return result;
		}

		/// <summary>
		/// Reads the project's transactions and then all their structures. For multi-family
		/// projects it reads further result sets in a fixed order, first structures and then
		/// tracking points. Then it pairs each transaction with its own structures.
		/// </summary>
		private IEnumerable<EntitiesInMasterContainer> GetShallowOTByProject(long projectsId, bool isMultiFamilyProject)
		{
			var result = new List<EntitiesInMasterContainer>();

			IDataReader reader = MyDAC.GetShallowOTByProject(projectsId);

			IEnumerable<OrderTransaction> shallowOrderTransactions;
			IEnumerable<Structure> structures;

			using (var otReader = new TypedDataReader(reader))
			{
				shallowOrderTransactions = MyDAC.CreateShallowOrderTransactions(otReader);
				var structureDAC = DACMapper.Instance.GetDAC(DataContext, typeof(Structure).Name) as StructureDAC;
				var trackingPointDAC = DACMapper.Instance.GetDAC(DataContext, typeof(TrackingPoint).Name) as TrackingPointDAC;
				// Advances the raw reader that otReader wraps, moving both to the structure result
				// set.
				reader.NextResult();
				structures = structureDAC.CreateShallowStructures(otReader);

				if (isMultiFamilyProject)
				{
					structureDAC.CreateShallowStructuresForMultiFamily(otReader, structures);
					trackingPointDAC.LoadTrackingPointsForMultiFamily(otReader, structures, shallowOrderTransactions);
				}
			}

			// Multi-quote transactions get their TransactionMultiQuote from this cache first, and
			// the database is read only on a miss.
			ICache<Guid, TransactionMultiQuote> multiQuoteCache = EntityCacheFactory.Instance.GetCache<TransactionMultiQuote>();

			foreach (OrderTransaction ot in shallowOrderTransactions)
			{
				EntitiesInMasterContainer shallowOrderTransactionEntityWithType;

				if (ot.IsMultiQuote)
				{
					ot.TransactionMultiQuote = multiQuoteCache.FirstOrDefault(mq => mq.TransactionId == ot.DatabaseId);

					if (ot.TransactionMultiQuote == null)
					{
						// On a cache miss the multi-quote is loaded by the transaction's database
						// id and cached under the multi-quote's own Id when one exists; if none
						// exists the property stays null.
						var multiquoteDAC = DACMapper.Instance.GetDAC(DataContext, typeof(TransactionMultiQuote).Name) as TransactionMultiQuoteDAC;

						ot.TransactionMultiQuote = multiquoteDAC.GetTransactionMultiQuoteByTransactionId(ot.DatabaseId.Value);

						if (ot.TransactionMultiQuote != null)
						{
							multiQuoteCache.SetValue(ot.TransactionMultiQuote.Id, ot.TransactionMultiQuote);
						}
					}
					else
					{
						// When the cache already held a match, this repeats the same lookup and
						// assigns the same entry again.
						ot.TransactionMultiQuote = multiQuoteCache.First(mq => mq.TransactionId == ot.DatabaseId);
					}
				}

				// Each transaction adds two containers, itself and then its structures, so three
				// transactions yield six entries in transaction order.
				shallowOrderTransactionEntityWithType = new EntitiesInMasterContainer(typeof(OrderTransaction), new[] { typeof(OrderTransaction) }, new[] { ot });
				result.Add(shallowOrderTransactionEntityWithType);
				shallowOrderTransactionEntityWithType = new EntitiesInMasterContainer(typeof(Structure), new[] { typeof(OrderTransaction) },
																					structures.Where(s => s.TransactionsId == ot.Id));
				result.Add(shallowOrderTransactionEntityWithType);
			}

			return result;
		}

		/// <summary>
		/// ToList materializes the DAC result before it is returned.
		/// </summary>
		private IEnumerable<OrderTransaction> GetVersionedTransactions(long parentOrderTransactionDbId)
		{
			return MyDAC.GetVersionedTransactions(parentOrderTransactionDbId).ToList();
		}

		private Tuple<long, SqlBinary> GetIdOfVersionOfSameStatusIfExists(long transactionsdbid, Guid transactionStatusesId)
		{
			return MyDAC.CheckIfVersionedTransactionWithStatusExists(transactionsdbid, transactionStatusesId);
		}

		/// <summary>
		/// Reuses the shallow-load query and reads only its first row; an unknown database id
		/// returns false.
		/// </summary>
		private bool IsOTArchivedOrPurged(long databaseId)
		{
			bool result = false;

			using (var otReader = new TypedDataReader(MyDAC.GetShallowOT(databaseId)))
			{
				if (otReader.Read())
				{
					result = otReader.GetBoolean("IsArchived") || otReader.GetBoolean("IsPurged");
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the empty string when no transaction row is found for the database id.
		/// </summary>
		private string GetOTReference(long databaseId)
		{
			string result = string.Empty;

			using (var otReader = new TypedDataReader(MyDAC.GetShallowOT(databaseId)))
			{
				if (otReader.Read())
				{
					result = otReader.GetString("Reference");
				}
			}

			return result;
		}

		private Guid GetOwnerFacilityId(long? transactionDbId)
		{
			return MyDAC.GetOwnerFacilityId(transactionDbId);
		}

		/// <summary>
		/// Casts the base DAC on every access; an InvalidCastException follows if it is not an
		/// OrderTransactionDAC.
		/// </summary>
		private OrderTransactionDAC MyDAC => (OrderTransactionDAC)DAC;

		private IEnumerable<KeyValuePair<Guid, long>> GetOrderTransactionIdsByStructureDbIds(IEnumerable<long> structureIds)
		{
			return MyDAC.GetOrderTransactionIdsByStructureDbIds(structureIds);
		}

		#endregion

		#region Static methods


		/// <summary>
		/// Always returns null. Only the first invoice group whose system structure info points at
		/// the structure is removed, and groups without that info never match because of the
		/// null-conditional access.
		/// </summary>
		public static BrokenRule RemoveStructure(OrderTransaction orderTransaction, Structure structure)
		{
			orderTransaction.GetStructures().Remove(structure);

			// We need to remove also the corresponding invoice group containing the system structure info for this structure
			var invGroup = orderTransaction.InvoiceGroupCollection.FirstOrDefault(x => structure.Id == x.GetSystemStructureInfo()?.StructuresId);

			if (invGroup != null)
			{
				orderTransaction.InvoiceGroupCollection.Remove(invGroup);
			}

			return null;
		}

		public static void SetProjectInfoForOT(OrderTransaction orderTransaction, BaseEntity project)
		{
			orderTransaction.ProjectId = project.Id;
		}

		/// <summary>
		/// Copies the site name and five address fields into the transaction's existing
		/// JobSiteInfo. It does nothing if either argument is null, and it expects the current
		/// JobSiteInfo and both PostalAddress objects to be non-null.
		/// </summary>
		public static void UpdateJobSiteInfo(OrderTransaction orderTransaction, JobSiteInfo jobSiteInfo)
		{
			if (orderTransaction != null && jobSiteInfo != null)
			{
				JobSiteInfo siteInformation = orderTransaction.JobSiteInfo;

				siteInformation.SiteName = jobSiteInfo.SiteName;
				siteInformation.PostalAddress.Street = jobSiteInfo.PostalAddress.Street;
				siteInformation.PostalAddress.City = jobSiteInfo.PostalAddress.City;
				siteInformation.PostalAddress.State = jobSiteInfo.PostalAddress.State;
				siteInformation.PostalAddress.PostalCode = jobSiteInfo.PostalAddress.PostalCode;
				siteInformation.PostalAddress.Country = jobSiteInfo.PostalAddress.Country;
			}
		}

		/// <summary>
		/// Builds an unsaved transaction with its default children, each keyed by the transaction's
		/// Id: job-site info using the project address type, one delivery cost calculation, one V2
		/// pricing starting at 0, one invoicing and one pricing setting. Database ids are filled in
		/// later by AfterDatabaseInsert.
		/// </summary>
		public static OrderTransaction CreateEntity(Project project, TransactionStatus transactionStatus, IEnumerable<Facility> availableFacilities)
		{
			var orderTransaction = new OrderTransaction();
			orderTransaction.ProjectId = project.Id;
			// Uses local server time.
			orderTransaction.CreatedDate = DateTime.Now;

			if (transactionStatus != null)
			{
				orderTransaction.TransactionStatusesId = transactionStatus.Id;
			}

			// Reads project.Facility, so the project must have its facility loaded.
			orderTransaction.MoveAssociatedItemsOption = project.Facility.MoveAssociatedItemsOption;

			JobSiteInfo jobSiteInfo = JobSiteInfoBC.CreateEntity(project.PostalAddress.AddressType, orderTransaction.DatabaseId);
			orderTransaction.JobSiteInfo = jobSiteInfo;
			orderTransaction.JobSiteInfoId = jobSiteInfo.Id;

			// Adding a DeliveryCostCalculation entity to GetDeliveryCostCalculations()
			orderTransaction.GetDeliveryCostCalculations().Add(new DeliveryCostCalculation { OrderTransactionsId = orderTransaction.Id });

			// Adding a Pricing entity to GetPricings()
			orderTransaction.GetPricings().Add(new Pricing(orderTransaction.Id, PricingOwnerType.OrderTransaction, 0, PricingVersion.V2));

			// Adding a TransactionInvoicing entity to GetInvoicings()
			orderTransaction.GetInvoicings().Add(new TransactionInvoicing(orderTransaction.Id));

			orderTransaction.TransactionPricingSettingCollection.Add(new TransactionPricingSetting { TransactionsId = orderTransaction.Id });

			// Facilities are assigned last, once the job-site info and the children are in place.
			_facilityRelationUpdateService.SetTransactionFacilities(orderTransaction, project.Facility, availableFacilities);

			return orderTransaction;
		}

		public static void AddStructure(OrderTransaction orderTransaction, Structure structure)
		{
			orderTransaction.GetStructures().Add(structure);
		}

		/// <summary>
		/// Skips the add when a product with the same selection-list item id already exists, and
		/// leaves that product's IsSelected unchanged even if the new item is the default. The
		/// check reads TransactionProducts, while the add goes through GetOrderTransactionProducts.
		/// </summary>
		public static void AddOrderTransactionProduct(OrderTransaction orderTransaction, OrderTransactionProductItem orderTransactionProductItem)
		{
			var orderTransactionProduct = new OrderTransactionProduct(orderTransactionProductItem.Product);
			orderTransactionProduct.IsSelected = orderTransactionProductItem.IsDefault;

			foreach (OrderTransactionProduct otProduct in orderTransaction.TransactionProducts)
			{
				if (otProduct.SystemSelectionListItemId == orderTransactionProductItem.Product.Id)
				{
					return;
				}
			}

			orderTransaction.GetOrderTransactionProducts().Add(orderTransactionProduct);
		}

		/// <summary>
		/// Does not remove anything; it only clears IsSelected on the first matching product, and
		/// it is a no-op when nothing matches.
		/// </summary>
		public static void RemoveOrderTransactionProduct(OrderTransaction orderTransaction, OrderTransactionProductItem orderTransactionProductItem)
		{
			foreach (OrderTransactionProduct orderTransactionProduct in orderTransaction.TransactionProducts)
			{
				if (orderTransactionProduct.SystemSelectionListItemId == orderTransactionProductItem.Product.Id)
				{
					orderTransactionProduct.IsSelected = false;
					break;
				}
			}
		}
		#endregion

		#region IMasterContainerBC Members
		/// <summary>
		/// Loads every child entity of the transaction with one batched query that returns one
		/// result set per type. The order of entityTypes must match the order of the generated SQL,
		/// because each type's BC reads the current result set before the reader advances.
		/// </summary>
		public EntitiesInMasterContainer[] GetEntities(BaseEntity masterContainer)
		{
			var result = new List<EntitiesInMasterContainer>();

			var entityTypes = new List<Type>();
			entityTypes.Add(typeof(Pricing));
			entityTypes.Add(typeof(ProductProperty));
			entityTypes.Add(typeof(Piece));
			entityTypes.Add(typeof(Item));
			entityTypes.Add(typeof(FramingModelReference));
			entityTypes.Add(typeof(TransactionService));
			entityTypes.Add(typeof(Structure));
			entityTypes.Add(typeof(Set));
			entityTypes.Add(typeof(Option));
			entityTypes.Add(typeof(ItemCostBreakdown));
			entityTypes.Add(typeof(SchedulingUnit));
			entityTypes.Add(typeof(Calendar));
			entityTypes.Add(typeof(UserDefinedField));
			entityTypes.Add(typeof(UserDefinedValue));
			entityTypes.Add(typeof(TrackingPoint));
			entityTypes.Add(typeof(AssociatedCompany));
			entityTypes.Add(typeof(OrderTransactionProduct));
			entityTypes.Add(typeof(TransactionPricingSetting));
			entityTypes.Add(typeof(DeliveryCostCalculation));
			entityTypes.Add(typeof(PreviousOrderTransactionStatus));
			entityTypes.Add(typeof(OrderTransactionTax));
			entityTypes.Add(typeof(ItemsAssociation));
			entityTypes.Add(typeof(CompositeItemProperty));
			entityTypes.Add(typeof(TransactionInvoicing));
			entityTypes.Add(typeof(AssignedContact));
			entityTypes.Add(typeof(PurchaseOrderNumber));
			entityTypes.Add(typeof(ProjectNote));
			entityTypes.Add(typeof(Group));
			entityTypes.Add(typeof(GroupItem));
			entityTypes.Add(typeof(GroupStructureInfo));
			entityTypes.Add(typeof(FacilityRelation));
			entityTypes.Add(typeof(GroupPiece));

			FillParameters<IOrderTransactionPropertyContainer> fillParameters;
			// Builds the batched select for all listed types and returns, through fillParameters,
			// how the query parameters are filled from the container.
			string getChildrenSQLstring = DACHelper.GetSelectChildrenSqlStrings<IOrderTransactionPropertyContainer>(entityTypes, typeof(OrderTransaction),
							DataContext, out fillParameters);

			try
			{
				// masterContainer must implement both IMasterContainerId and
				// IOrderTransactionPropertyContainer. A null from the "as" cast fails inside the
				// try and is processed and rethrown like any other error.
				var orderTransaction = masterContainer as IMasterContainerId;
				using (TypedDataReader dataReader = MyDAC.ExecuteReader(getChildrenSQLstring, orderTransaction.MasterContainerId,
					orderTransaction.MasterContainerDatabaseId.Value, (IOrderTransactionPropertyContainer)masterContainer, fillParameters))
				{
					foreach (Type entityType in entityTypes)
					{
						var bc = BCMapper.Instance.GetBC(DataContext, entityType.Name) as IChildrenOfMasterContainerBC;
						result.AddRange(bc.GetEntities(dataReader, typeof(OrderTransaction)));
						// Advances even when a BC read no rows, keeping the result sets aligned
						// with entityTypes.
						dataReader.NextResult();
					}
				}
			}
			catch (Exception e)
			{
				// The exception is logged or handled by the helper and then rethrown with "throw;"
				// so the original stack trace is kept.
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}

			return result.ToArray();
		}
		#endregion

		#region ISyncHierarchyRootBC Members

		/// <summary>
		/// Returns null, leaving updatedSyncHierarchyLevels null, when the first result set is
		/// empty. Otherwise the result sets are the changed levels, then one set per level in level
		/// order, then a final set from which the sync details are built.
		/// </summary>
		public IEnumerable<SyncHierarchyDetail> GetModifiedEntitiesInHierarchy(IEnumerable<SyncHierarchyLevel> cachedSyncHierarchyLevels,
			out IEnumerable<SyncHierarchyLevel> updatedSyncHierarchyLevels)
		{
			var orderTransactionDetails = new List<BaseEntity>();
			updatedSyncHierarchyLevels = null;

			using (var reader = new TypedDataReader(MyDAC.GetChangedEntitiesInHierarchy(cachedSyncHierarchyLevels)))
			{
				if (!reader.HasRows)
				{
					return null;
				}

				var syncHierarchyBC = NonEntityBCMapper.Instance.GetNonEntityBC(DataContext, typeof(SyncHierarchyBC).Name) as SyncHierarchyBC;
				updatedSyncHierarchyLevels = syncHierarchyBC.CreateSyncHierarchyLevels(reader, typeof(OrderTransactionSyncLevel));
				reader.NextResult();

				Type entityType;

				// The map property creates a new dictionary on each get, so it is read once here
				// rather than once per level.
				IDictionary<Enum, Type> lutIndicatorEnumToTypeMapping = SyncHierarchyLevelToEntityTypeMap;

				foreach (SyncHierarchyLevel syncHierarchyLevel in updatedSyncHierarchyLevels)
				{
					// A level type missing from the map throws KeyNotFoundException.
					entityType = lutIndicatorEnumToTypeMapping[syncHierarchyLevel.SyncHierarchyType];
					var entityBC = BCMapper.Instance.GetBC(DataContext, entityType.Name) as IEntityBC;

					IEnumerable<BaseEntity> childEntities = entityBC.CreateEntities(reader);

					// For items, each top-level component item (one with no ParentItemsDbId)
					// collects the component items from this same result set whose ParentItemsId
					// equals its Id. For example, A with children B and C gains both in its
					// ComponentItemsCollection.
					if (entityBC is ItemBC)
					{
						foreach (BaseEntity item in childEntities)
						{
							if (item is ComponentItem transactionItem)
							{
								if (!transactionItem.ParentItemsDbId.HasValue)
								{
									transactionItem.ComponentItemsCollection.AddRange(childEntities.OfType<ComponentItem>().Where(
										et => et.ParentItemsId == item.Id));
								}
							}
						}
					}

					// All entities, including nested component items, are also added flat to the
					// list passed to CreateSyncHierarchyDetails.
					orderTransactionDetails.AddRange(childEntities);
					reader.NextResult();
				}

				return syncHierarchyBC.CreateSyncHierarchyDetails(reader, typeof(OrderTransactionSyncLevel), orderTransactionDetails);
			}
		}

		/// <summary>
		/// Maps each of the 22 sync levels to the entity type whose BC reads that level's result
		/// set. A new dictionary is returned on every access, so callers cannot change a shared
		/// instance.
		/// </summary>
		public IDictionary<Enum, Type> SyncHierarchyLevelToEntityTypeMap => new Dictionary<Enum, Type>
		{
			 { OrderTransactionSyncLevel.OrderTransaction, typeof(OrderTransaction) }
			,{ OrderTransactionSyncLevel.Structure, typeof(Structure) }
			,{ OrderTransactionSyncLevel.Set, typeof(Set) }
			,{ OrderTransactionSyncLevel.Item, typeof(Item) }
			,{ OrderTransactionSyncLevel.Piece, typeof(Piece) }
			,{ OrderTransactionSyncLevel.Pricing, typeof(Pricing) }
			,{ OrderTransactionSyncLevel.TransactionService, typeof(TransactionService) }
			,{ OrderTransactionSyncLevel.ItemCostBreakDown, typeof(ItemCostBreakdown) }
			,{ OrderTransactionSyncLevel.SchedulingUnit, typeof(SchedulingUnit) }
			,{ OrderTransactionSyncLevel.FramingModelReference, typeof(FramingModelReference) }
			,{ OrderTransactionSyncLevel.ItemsAssociation, typeof(ItemsAssociation) }
			,{ OrderTransactionSyncLevel.UserDefinedValue, typeof(UserDefinedValue) }
			,{ OrderTransactionSyncLevel.JobsiteInfo, typeof(JobSiteInfo) }
			,{ OrderTransactionSyncLevel.PurchaseOrderNumber, typeof(PurchaseOrderNumber) }
			,{ OrderTransactionSyncLevel.AssignedContact, typeof(AssignedContact) }
			,{ OrderTransactionSyncLevel.OrderTransactionCompany, typeof(AssociatedCompany) }
			,{ OrderTransactionSyncLevel.DeliveryCostCalculation, typeof(DeliveryCostCalculation) }
			,{ OrderTransactionSyncLevel.OrderTransactionTax, typeof(OrderTransactionTax) }
			,{ OrderTransactionSyncLevel.Formula, typeof(Formula) }
			,{ OrderTransactionSyncLevel.CompositeItemProperty, typeof(CompositeItemProperty) }
			,{ OrderTransactionSyncLevel.ProductProperty, typeof(ProductProperty) }
			,{ OrderTransactionSyncLevel.TransactionInvoicing, typeof(TransactionInvoicing) }
		};
		#endregion
	}
}

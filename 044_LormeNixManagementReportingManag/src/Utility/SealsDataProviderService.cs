/*
 * Finds component items in a report selection that have no seal reference number, and looks up
 * seal data for a single item. GetItemsWithoutSeals loads the component items for the selected
 * contexts and passes each one to GetItemSealsData. An item is kept only when the returned
 * reference is null or empty. GetItemSealsData first looks up the item by its own id. If that
 * gives no reference, it falls back to the matching item in a master structure, found through two
 * MasterShared links and a cloned order transaction. The ref structure id string is rewritten to
 * the master structure's id only when that fallback finds a reference.
 */
namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using LormeNix.Common.BusinessManagers;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.Reporting.DataAccess;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Management.Reporting.Entities.DataItems;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Provides seals.
    /// </summary>
    internal class SealsDataProviderService : ISealsDataProviderService
    {
        #region Fields

        /// <summary>
        /// Used to follow MasterShared structure links from a structure id to its master structure
        /// id.
        /// </summary>
        private readonly ITractQuoteManagerBC _tractQuoteManagerBC;
        /// <summary>
        /// Used to load a cloned copy of the order transaction that owns the master structure.
        /// </summary>
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        /// <summary>
        /// Used to read the items of the master structure when searching for a matching component.
        /// </summary>
        private readonly IStructureManagerBC _structureManagerBC;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes all generic instance of manager Bcs required for this class.
        /// </summary>
        public SealsDataProviderService()
        {
            // All three managers are resolved once here and reused for every lookup made by this
            // instance.
            _tractQuoteManagerBC = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<TractQuoteManagerBC, TractQuote>();
            _orderTransactionManagerBC = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            _structureManagerBC = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
        }

        #endregion

        #region ISealsDataProviderService Members

        /// <summary>
        /// Gets items in the given contexts without seals.
        /// </summary>
        /// <param name="currentDataSelection">Current context selection.</param>
        /// <returns>
        /// Items in the given contexts without seals.
        /// </returns>
        public IEnumerable<ComponentItemData> GetItemsWithoutSeals(ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            List<ComponentItemData> result = new List<ComponentItemData>();

            foreach (var componentItemData in GetComponentItemsForContext(currentDataSelection))
            {
                // The cast requires ItemBaseData to be an IntData, whose Id is the item's database
                // id; any other runtime type throws InvalidCastException.
                var componentItemId = ((IntData)componentItemData.ItemCommonData.ItemBaseData).Id;
                // The structure id is passed as a string because GetItemSealsData takes it by ref;
                // any value rewritten into it is ignored here.
                var structureIdString = componentItemData.ItemCommonData.ItemBaseData.StructureId.ToString();
                var componentFilesId = componentItemData.ComponentFilesId;
                // Only the reference number matters for this filter, so the second element of the
                // tuple is discarded.
                var (sealReferenceNumber, _) = GetItemSealsData(componentItemId, ref structureIdString, componentFilesId);

                // A null reference and an empty reference both count as having no seal.
                if (string.IsNullOrEmpty(sealReferenceNumber))
                {
                    result.Add(componentItemData);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets item seals data.
        /// </summary>
        /// <param name="itemId">Item Id.</param>
        /// <param name="structureIdString">Structure id.</param>
        /// <param name="componentFilesId">Component files Id.</param>
        /// <returns>
        /// Item seals data.
        /// </returns>
        public Tuple<string, string> GetItemSealsData(long itemId, ref string structureIdString, Guid? componentFilesId)
        {
            // The first lookup uses the item's own database id.
            Tuple<string, string> result = DataProviderManagerBC.Instance.GetSealReferenceNumber(itemId);

            // Only a null or empty reference triggers the master fallback; a reference found here
            // is returned with structureIdString left unchanged.
            if (string.IsNullOrEmpty(result.Item1))
            {
                result = TryGetSealsDataFromTractMaster(ref structureIdString, componentFilesId);
            }

            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Try gets seal reference number and file attachment from item in Tract's master structure.
        /// </summary>
        /// <param name="structureIdString">Structure id.</param>
        /// <param name="componentFilesId">Component files Id.</param>
        /// <returns>
        /// Seal reference number and file attachment from item in Tract's master structure.
        /// </returns>
        private Tuple<string, string> TryGetSealsDataFromTractMaster(ref string structureIdString, Guid? componentFilesId)
        {
            // This both-empty default is returned whenever any step of the fallback fails, so
            // callers read it as no seal.
            var result = new Tuple<string, string>(string.Empty, string.Empty);

            // The fallback needs both a numeric structure id and a component files id; for
            // example, "abc" or a null files id returns the empty default.
            if (long.TryParse(structureIdString, out long structures_id) && componentFilesId.HasValue)
            {
                var masterStructure = GetMasterStructure(structures_id);

                if (masterStructure != null)
                {
                    // Matches the first component item in the master structure whose component
                    // files id equals the given one, comparing the nullable Guids by value.
                    var masterStructureItem = _structureManagerBC.GetItems(masterStructure).OfType<ProjectManagement.BusinessEntities.ProductItemStructures.ComponentItem>()
                        .FirstOrDefault(
                            x =>
                                {
                                    var masterComponentFilesId = x.Component.ComponentFilesId;
                                    return masterComponentFilesId == componentFilesId;
                                });

                    if (masterStructureItem != null)
                    {
                        // A master item without a database id cannot be passed to the reference
                        // lookup, so it is skipped.
                        if (masterStructureItem.DatabaseId != null)
                        {
                            result = DataProviderManagerBC.Instance.GetSealReferenceNumber((long)masterStructureItem.DatabaseId);

                            // The caller's structure id is switched to the master structure only
                            // on success, so it then names the structure that supplied the seal.
                            if (!string.IsNullOrEmpty(result.Item1))
                            {
                                structureIdString = masterStructure.DatabaseId.ToString();
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets master structure.
        /// </summary>
        /// <param name="structures_id">Structures id.</param>
        /// <returns>
        /// Master structure.
        /// </returns>
        private Structure GetMasterStructure(long structures_id)
        {
            Structure retVal = null;
            // Links are followed twice. For example, if structure 10 links to 20 and 20 links to
            // 30, then 30 is used as the master structure id.
            long? linkedStructures_id = _tractQuoteManagerBC.GetLinkedStructureIdFromStructureId(structures_id, StructureLinkType.MasterShared);

            if (linkedStructures_id != null)
            {
                long? masterStructureDbId = _tractQuoteManagerBC.GetLinkedStructureIdFromStructureId(linkedStructures_id, StructureLinkType.MasterShared);

                if (masterStructureDbId != null)
                {
                    // Finds the order transaction that owns the master structure, looked up by the
                    // entity type name "Structure".
                    var orderTransactionId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(masterStructureDbId.Value, "Structure");

                    if (orderTransactionId != null)
                    {
                        bool allClonedSuccessfully;
                        // Loads a cloned copy of that transaction and picks the structure whose
                        // database id equals the master id, or null if none matches.
                        var masterTract = _orderTransactionManagerBC.GetClonedOrderTransaction(orderTransactionId.Value.Value, out allClonedSuccessfully);
                        retVal = masterTract.Structures.FirstOrDefault(x => x.DatabaseId == masterStructureDbId);
                    }
                }
            }

            // Null whenever a link, the owning transaction or the matching structure is missing.
            return retVal;
        }

        /// <summary>
        /// Gets component items data for context.
        /// </summary>
        /// <param name="currentDataSelection">Reference to the <see cref="ReadOnlyCollection&lt;DataContextPart&gt;"/>.</param>
        /// <returns>
        /// Component items data for context.
        /// </returns>
        private IEnumerable<ComponentItemData> GetComponentItemsForContext(ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // Requests the ComponentItem data set for the selection, passing null and an empty
            // package list as the remaining arguments.
            return DataProviderManagerBC.Instance.GetComponentItemsDataSet(ReportingDataSetsEnum.ComponentItem, currentDataSelection, null, new List<PackageData>());
        }

        #endregion
    }
}

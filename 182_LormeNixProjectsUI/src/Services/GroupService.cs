using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Globalization;
using System.Text.RegularExpressions;
using Unity;
using Unity.Resolution;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Units.UI;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Groups;
using LormeNix.Materials.View;
using LormeNix.Materials.View.Converters;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Items;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Common.UI.Helpers;
using LormeNix.Fusion.Model;
using LormeNix.Members.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.Projects.UI.Converters;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Foundation.Utilities.UI.Converters;
using LengthConverter = LormeNix.Foundation.Units.UI.LengthConverter;
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Group service implementation.
    /// </summary>
    /// <seealso cref="LormeNix.Projects.UI.Services.IGroupService" />
    public sealed class GroupService : IGroupService
    {
        #region Fields

        private static readonly string NoSelectedReferenceItemsKey = "CreateGroupReference_NoSelectedReferenceItems";
        private static readonly string CreateCopiedGroupReference_CancelKey = "CreateCopiedGroupReference_Cancel";
        private static readonly string CreateCopiedGroupReference_NotUniqueKey = "CreateCopiedGroupReference_NotUnique";

        private readonly IUnityContainer _container;
        private readonly ICompanyProfileManagerBC _companyProfileManagerBC;
        private readonly IEmployeeManagerBC _employeeManagerBC;
        private readonly INumberingSystemManagerBC _numberingSystemManagerBC;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly IGroupManagerBC _groupManagerBC;
        private readonly ITransactionStatusManagerBC _transactionStatusManagerBC;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupService"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="companyProfileManagerBC">The company profile manager BC.</param>
        /// <param name="employeeManagerBC">The employee manager BC.</param>
        /// <param name="numberingSystemManagerBC">The numbering system manager Bc.</param>
        /// <param name="orderTransactionManagerBC">The order transaction manager Bc.</param>
        /// <param name="groupManagerBC">The group manager Bc.</param>
        /// <param name="transactionStatusManagerBC">The transaction status manager BC.</param>
        public GroupService(IUnityContainer container,
            ICompanyProfileManagerBC companyProfileManagerBC,
            IEmployeeManagerBC employeeManagerBC,
            INumberingSystemManagerBC numberingSystemManagerBC,
            IOrderTransactionManagerBC orderTransactionManagerBC,
            IGroupManagerBC groupManagerBC,
            ITransactionStatusManagerBC transactionStatusManagerBC)
        {
            _container = container;
            _companyProfileManagerBC = companyProfileManagerBC;
            _employeeManagerBC = employeeManagerBC;
            _numberingSystemManagerBC = numberingSystemManagerBC;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _groupManagerBC = groupManagerBC;
            _transactionStatusManagerBC = transactionStatusManagerBC;
        }
        #endregion Constructors

        #region IValidateChange Methods

        /// <summary>
        /// Check the "Is Purchase Order Number Required" state for the specified ot.
        /// </summary>
        /// <param name="ot">The ot.</param>
        public bool CheckIsPurchaseOrderNumberRequired(OrderTransaction ot)
        {
            // The project is looked up from the entity cache by the transaction's ProjectId.
            return CheckIsPurchaseOrderNumberRequired(ot, EntityCacheFactory.Instance.GetCache<Project>().GetValue(ot.ProjectId));
        }

        /// <summary>
        /// Check the "Is Purchase Order Number Required" state for the specified OT.
        /// </summary>
        /// <param name="ot">The OT.</param>
        /// <param name="project">The project.</param>
        /// <returns>
        ///   <c>true</c> if [is purchase order number required] [the specified ot]; otherwise, <c>false</c>.
        /// </returns>
        public bool CheckIsPurchaseOrderNumberRequired(OrderTransaction ot, Project project)
        {
            // This returns false when the transaction, its status, the project, or the customer's
            // block details are missing. It returns true only if the current status is one of the
            // block's required purchase-order statuses.
            if (ot != null)
            {
                var ts = _transactionStatusManagerBC.Get(ot.TransactionStatusesId, null, false);
                if (project != null && ts != null)
                {
                    var companyProfile = _companyProfileManagerBC.Get(ot.CustomerId, null, false);
                    var bd = CompanyProfileBlockDetailsManagerBC.GetCompanyProfileBlockDetails(companyProfile, project.Facility);
                    if (bd != null)
                    {
                        return bd.RequiredPurchaseOrderStatuses.Any(s => ts.Id == s.Id);
                    }
                }
            }
            return false;
        }
        #endregion IValidateChange Methods

        #region Items Moving Methods

        /// <summary>
        /// Gets the items associations mappings.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>A mapping of item ids to items association.</returns>
        public Dictionary<Guid, IList<ItemsAssociation>> GetItemsAssociationMappings(Group group)
        {
            var itemsAssociationMappings = new Dictionary<Guid, IList<ItemsAssociation>>();
            if (group == null) return itemsAssociationMappings;

            var itemsAssociations = new List<ItemsAssociation>();
            // Shipping groups hang directly off an order transaction, so associations from all of
            // its structures are gathered. Other non-"Other" groups hang off a single structure.
            // "Other" groups produce an empty mapping.
            if (group.GroupType == GroupType.ShippingGroup)
            {
                var ot = _groupManagerBC.GetParent(group) as OrderTransaction;
                if (ot != null)
                {
                    Array.ForEach(ot.Structures.ToArray(), s => itemsAssociations.AddRange(s.ItemsAssociationCollection));
                }
            }
            else if (group.GroupType != GroupType.Other)
            {
                var structure = _groupManagerBC.GetParent(group) as Structure;
                if (structure != null) itemsAssociations.AddRange(structure.ItemsAssociationCollection);
            }
            foreach (var ia in itemsAssociations)
            {
                // Several associations can share a supporting item, so each key collects a list of
                // ancillary associations.
                if (!itemsAssociationMappings.ContainsKey(ia.SupportingItemsId))
                {
                    itemsAssociationMappings.Add(ia.SupportingItemsId, new List<ItemsAssociation>());
                }
                itemsAssociationMappings[ia.SupportingItemsId].Add(ia);
            }
            return itemsAssociationMappings;
        }

        /// <summary>
        /// Adds the associated items to selected items based on the selected item and itemsAssociationMappings.
        /// </summary>
        /// <param name="group">The group model.</param>
        /// <param name="items">The items obtainable from the group.</param>
        /// <param name="selectedGroupItems">The selected items.</param>
        /// <param name="itemsAssociationMappings">The items association mappings.</param>
        /// <param name="moveAssociatedItemsOption">The move associated items option.</param>
        public void AddAssociatedItemsToSelected(Group group, IEnumerable<GroupItemModel> items, IList selectedGroupItems,
            Dictionary<Guid, IList<ItemsAssociation>> itemsAssociationMappings, AlwaysNeverPromptOption moveAssociatedItemsOption)
        {
            if (moveAssociatedItemsOption != AlwaysNeverPromptOption.Never && itemsAssociationMappings != null)
            {
                // Only selected items that are supporting items in some association can pull
                // ancillary items along. The check below only continues when at least one such
                // ancillary item is present in the group.
                var parentGroupItemModels = selectedGroupItems.Cast<GroupItemModel>().Where(item => itemsAssociationMappings.ContainsKey(item.ItemId)).ToList();
                var associatedItemIds = from parent in parentGroupItemModels from ia in itemsAssociationMappings[parent.ItemId] select ia.AncillaryItemsId;
                if (parentGroupItemModels.Any() && items.Any(item => associatedItemIds.Contains(item.ItemId)))
                {
                    if (moveAssociatedItemsOption == AlwaysNeverPromptOption.Prompt)
                    {
                        // Cancel leaves the selection as it was. No clears the whole selection,
                        // not just the associated items, so nothing is moved.
                        var result = MessageBoxEx.ShowQuestionMessage(Resource.MoveAssociatedItems_PromptMessage, MessageBoxEx.MessageBoxExButton.YesNoCancel);
                        if (result == MessageBoxEx.ResultValue.Cancel)
                        {
                            return;
                        }
                        if (result == MessageBoxEx.ResultValue.No)
                        {
                            selectedGroupItems.Clear();
                            return;
                        }
                    }
                    //We have items remaining after transfer. 
                    {
                        // Associated items are taken only from items not already selected, so a
                        // selected ancillary row is never added or split a second time.
                        var remainingItems = items.Except(selectedGroupItems.Cast<GroupItemModel>()).ToList();

                        //Retrieve associated items typed as GroupItemModel
                        foreach (var associatedItem in GetAssociatedGroupItems(remainingItems, parentGroupItemModels, itemsAssociationMappings))
                            selectedGroupItems.Add(associatedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Splits the specified group item model.
        /// </summary>
        /// <param name="groupItemModel">The group item model.</param>
        /// <param name="currentItemQuantity">The current item quantity.</param>
        /// <param name="splitItemQuantity">The split item quantity.</param>
        /// <returns>Newly generated <see cref="GroupItemModel"/>.</returns>
        public GroupItemModel Split(GroupItemModel groupItemModel, int currentItemQuantity, int splitItemQuantity)
        {
            // Returns null, leaving the model untouched, unless the two parts add up exactly to
            // the current quantity. For example, 10 splits into 7 and 3, but not into 7 and 4.
            // Zero or negative parts are not rejected as long as the sum matches.
            if (groupItemModel == null || (currentItemQuantity + splitItemQuantity) != groupItemModel.Quantity)
            {
                return null;
            }

            // The clone gets a fresh GroupItemId so the two halves stay distinct rows. The
            // original keeps its id and is reduced in place, so callers holding it see the new
            // quantity.
            var newGroupItemModel = groupItemModel.Clone() as GroupItemModel;
            newGroupItemModel.GroupItemId = Guid.NewGuid();
            groupItemModel.Quantity = currentItemQuantity;
            newGroupItemModel.Quantity = splitItemQuantity;

            return newGroupItemModel;
        }

        /// <summary>
        /// Gets the move associated items option of the order transaction the group belongs to.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>The move associated items option.</returns>
        public AlwaysNeverPromptOption GetMoveAssociatedItemsOption(Group group)
        {
            // Never is the fallback when the group is null, is of type Other, or has no resolvable
            // order transaction, so no associated items are moved in those cases.
            var moveAssociatedItemsOption = AlwaysNeverPromptOption.Never;
            if (group == null) return moveAssociatedItemsOption;

            OrderTransaction ot = null;
            if (group.GroupType == GroupType.ShippingGroup)
            {
                ot = _groupManagerBC.GetParent(group) as OrderTransaction;
            }
            else if (group.GroupType != GroupType.Other)
            {
                var structure = _groupManagerBC.GetParent(group) as Structure;
                if (structure != null) ot = _orderTransactionManagerBC.Get(structure.TransactionsId, null, false);
            }
            if (ot != null)
            {
                moveAssociatedItemsOption = ot.MoveAssociatedItemsOption;
            }
            return moveAssociatedItemsOption;
        }

        /// <summary>
        /// Gets groupItemModels where ancillaryItemIds existed in parentDictionary.
        /// </summary>
        private IEnumerable<GroupItemModel> GetAssociatedGroupItems(IEnumerable<GroupItemModel> items, IEnumerable<GroupItemModel> parentGroupItemModels, 
            Dictionary<Guid, IList<ItemsAssociation>> itemsAssociationMappings)
        {
            var associatedGroupItems = new List<GroupItemModel>();
            foreach (var parentGroupItemModel in parentGroupItemModels)
            {
                foreach (var association in itemsAssociationMappings[parentGroupItemModel.ItemId])
                {
                    // The ancillary quantity to move is the parent's quantity times the
                    // association ratio. For example, a parent quantity of 4 with an association
                    // quantity of 3 moves 12 ancillary units.
                    int movingQuantity = parentGroupItemModel.Quantity * association.Quantity;

                    //Search for a matching quantity groupModel
                    var associatedItems = items.Where(gItemModel => gItemModel.ItemId == association.AncillaryItemsId 
                                                && !associatedGroupItems.Contains(gItemModel)).OrderBy(gItemModel => gItemModel.Quantity).ToList();

                    // An exact quantity match is tried first, so a whole row moves without a
                    // split. Failing that, the smallest row larger than the needed amount is
                    // split.
                    var associatedItem = associatedItems.FirstOrDefault(gItemModel => gItemModel.Quantity == movingQuantity);
                    if (associatedItem == null)
                    {
                        associatedItem = associatedItem = associatedItems.FirstOrDefault(gItemModel => gItemModel.Quantity > movingQuantity);
                    }

                    if (associatedItem != null) //Found a quantity that was greater than or equal to
                    {
                        // This is always zero or positive, because the row was picked with a
                        // quantity equal to or greater than the moving quantity. Zero means the
                        // whole row moves.
                        var remainingQuantity = associatedItem.Quantity - movingQuantity;

                        //Found a match!
                        if (remainingQuantity <= 0)
                        {
                            associatedGroupItems.Add(associatedItem);
                        }
                        //Requires split.
                        else
                            associatedGroupItems.Add(Split(associatedItem, remainingQuantity, movingQuantity));
                    }
                    else //no item quantity matched the moving quantity.
                    {
                        // No single row is large enough, so rows are consumed smallest first. Each
                        // whole row reduces the amount still needed, and the last row is split for
                        // the leftover. For example, rows 2, 5 and 8 with 10 needed take 2 and 5,
                        // then split 8 into 5 staying and 3 moving. If the rows together hold less
                        // than needed, all of them move and the shortfall is ignored.
                        foreach (var associatedItemToSplit in associatedItems)
                        {
                            if (movingQuantity <= 0)
                                break;

                            //Quantity needs to be split.
                            if (movingQuantity < associatedItemToSplit.Quantity)
                            {
                                associatedGroupItems.Add(Split(associatedItemToSplit, associatedItemToSplit.Quantity - movingQuantity, movingQuantity));
                                break;
                            }
                            else //continue subtracting the moving quantity out of the next associated item quantity
                            {
                                movingQuantity -= associatedItemToSplit.Quantity;
                                associatedGroupItems.Add(associatedItemToSplit);
                            }
                        }
                    }  
                }
            }
            return associatedGroupItems;
        }

        #endregion Items Moving Methods

        #region Copy Methods

        /// <summary>
        /// Step 1: Processes the children in a copied order transaction
        /// Step 2: Sets the correct references for the structure.
        /// This method is similar to SetCorrectReferencesForChildren but without the structure parameter
        /// </summary>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="project">The project.</param>
        /// <param name="customer">The customer.</param>
        /// <param name="salesPerson">The sales person.</param>
        /// <param name="oldOTReferenceNumber">The old order transaction reference number.</param>
        /// <param name="oldSTReferenceNumbers">The old structure reference number.</param>
        /// <param name="isCopiedToSameOT">If set to true, the structure groups are being copied to the same OT.</param>
        /// <param name="isCopiedToSameProject">If set to true, OT is copied to the same Project.</param>
        /// <param name="sourceOT">The OT to be copied</param>
        /// <param name="mappedIds">The mapped ids.</param>
        /// <returns>
        /// Returns a broken rule if the end user want to stop to copy if a reference is required.
        /// </returns>
        public BrokenRule ProcessChildrenInCopiedOrderTransaction(OrderTransaction orderTransaction, Project project, CompanyProfile customer,
                Employee salesPerson, Regex oldOTReferenceNumber, IDictionary<Guid, Regex> oldSTReferenceNumbers, bool isCopiedToSameOT,
                bool isCopiedToSameProject, OrderTransaction sourceOT, IDictionary<Guid, Guid> mappedIds)
        {
            // The cache records every group whose reference was set, together with its numbering
            // system, structure id, sequence value, previous reference, and new counter owner.
            // This is what allows a full rollback if any later step returns a broken rule.
            var referenceCache = new List<Tuple<Group, NumberingSystem, Guid?, string, string, Guid?>>();

            var b = SetCorrectGroupReferences(null, orderTransaction, project, customer, salesPerson, CategoryType.InvoiceGroupReference,
                orderTransaction.InvoiceGroups.Cast<Group>().ToArray(), oldOTReferenceNumber, null, false, isCopiedToSameProject, referenceCache, sourceOT, null);

            // Structures are processed in order after the invoice groups. The first broken rule
            // stops all remaining structures.
            foreach (Structure structure in orderTransaction.Structures)
            {
                if (b != null)
                {
                    break;
                }

                // The indexers throw if a structure id is missing from oldSTReferenceNumbers or
                // mappedIds, so both must contain every structure of the transaction.
                b = SetCorrectReferencesForChildren(structure, orderTransaction, project, customer, salesPerson, oldOTReferenceNumber, oldSTReferenceNumbers[structure.Id],
                    false, isCopiedToSameProject, referenceCache, sourceOT, mappedIds[structure.Id]);
            }

            // On failure, every reference set so far is undone. Its sequence number is released,
            // the previous reference is restored, and any sequence counter copied to a new owner
            // is deleted.
            if (b != null && referenceCache.Any())
            {
                foreach (var r in referenceCache)
                {
                    _numberingSystemManagerBC.HandleUnusedSequenceNumber(r.Item2, r.Item4, r.Item1.Reference, project.Facility.Business.Id, project.Facility.Id, customer.Id, 
                        salesPerson.Id, project.Id, orderTransaction.Id, r.Item3, r.Item1.DatabaseId);
                    r.Item1.Reference = r.Item5;
                    if (r.Item6.HasValue)
                    {
                        _numberingSystemManagerBC.DeleteGeneratedSequenceCounterByOwner(r.Item2.Id, r.Item6.Value);
                    }
                }
            }

            return b;
        }

        /// <summary>
        /// Step 1: Processes the children in a copied structures
        /// Step 2: Sets the correct references for the structure.
        /// </summary>
        /// <param name="copiedStructure">Newly copied Structure</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="project">The project.</param>
        /// <param name="customer">The customer.</param>
        /// <param name="salesPerson">The sales person.</param>
        /// <param name="oldOTReferenceNumber">The old order transaction reference number.</param>
        /// <param name="oldSTReferenceNumber">The old structure reference number.</param>
        /// <param name="isCopiedToSameOT">If set to true, the structure groups are being copied to the same OT.</param>
        /// <param name="isCopiedToSameProject">If set to true, OT is copied to the same Project.</param>
        /// <param name="sourceStructureId">The source structure id.</param>
        /// <param name="sourceOT">the OT to be copied</param>
        /// <returns></returns>
        public BrokenRule ProcessChildrenInCopiedStructure(Structure copiedStructure, OrderTransaction orderTransaction, Project project, CompanyProfile customer, Employee salesPerson,
            Regex oldOTReferenceNumber, Regex oldSTReferenceNumber, bool isCopiedToSameOT,
                bool isCopiedToSameProject, OrderTransaction sourceOT, Guid sourceStructureId)
        {
            var referenceCache = new List<Tuple<Group, NumberingSystem, Guid?, string, string, Guid?>>();
            var b = SetCorrectReferencesForChildren(copiedStructure, orderTransaction, project, customer, salesPerson, oldOTReferenceNumber, 
                                                oldSTReferenceNumber, isCopiedToSameOT, isCopiedToSameProject, referenceCache, sourceOT, sourceStructureId);
            // The rollback matches ProcessChildrenInCopiedOrderTransaction, but it is limited to
            // the groups of this one structure.
            if (b != null && referenceCache.Any())
            {
                foreach (var r in referenceCache)
                {
                    _numberingSystemManagerBC.HandleUnusedSequenceNumber(r.Item2, r.Item4, r.Item1.Reference, project.Facility.Business.Id, project.Facility.Id, customer.Id, 
                        salesPerson.Id, project.Id, orderTransaction.Id, r.Item3, r.Item1.DatabaseId);
                    r.Item1.Reference = r.Item5;
                    if (r.Item6.HasValue)
                    {
                        _numberingSystemManagerBC.DeleteGeneratedSequenceCounterByOwner(r.Item2.Id, r.Item6.Value);
                    }
                }
            }
            return b;
        }
        #endregion Copy Methods

        #region Display Methods

        /// <summary>
        /// Fills the display properties of the group piece models from the pieces of the order transaction.
        /// </summary>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="models">The group piece models.</param>
        public void RealizeGroupPieceDisplayProperties(OrderTransaction orderTransaction, IList<GroupPieceModel> models)
        {
            var defaultCountry = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
            var pieceRateConverter = new PieceRateConverter();
            var materialCategoryNameConverter = new MaterialCategoryNameConverter();
            var overallLengthConverter = new MaterialOverallLengthConverter();
            var widthOrDepthConverter = new PieceWidthOrDepthConverter();
            var lengthConverter = new LengthConverter { ExternalUnits = "Small" };
            var businessObjectIdConverter = new BusinessObjectIdConverter();
            var itemLocationConverter = new ItemLocationConverter { UseReferenceWhenNameNotAvailable = true, IncludeItemName = true };
            var itemCache = new Dictionary<Guid, Item>();

            foreach (var model in models)
            {
                Item item;
                // Items are cached per id because many piece models share an item. Lookups that
                // fail are not cached and are retried for each model.
                if (!itemCache.TryGetValue(model.ItemId, out item))
                {
                    item = _orderTransactionManagerBC.GetItemFromOrderTransaction(model.ItemId, orderTransaction);
                    if (item != null)
                    {
                        itemCache.Add(model.ItemId, item);
                    }
                }
                if (item == null) continue;

                var piece = item.GetAllPieces().FirstOrDefault(p => p.Id == model.PieceId);
                if (piece == null) continue;

                model.Item = item;
                model.Piece = piece;
                float totalQuantity = item.TotalQuantity;
                // The piece count is scaled by the item's total quantity and, when present, by the
                // ply count. For example, 2 plies times 3 pieces times an item quantity of 5 gives
                // 30.
                model.Quantity = piece.PlyCount.HasValue ? piece.PlyCount.Value * piece.Quantity * totalQuantity : piece.Quantity * totalQuantity;
                model.QuantityDisplay = Math.Round((double)model.Quantity, 2).ToString();
                model.TotalCost = (decimal)totalQuantity * piece.TotalCost;
                model.TotalCostDisplay = NumberFormattingHelper.GetFormattedCurrency(defaultCountry, model.TotalCost, 2);
                model.UnitCostDisplay = NumberFormattingHelper.GetFormattedCurrency(defaultCountry, piece.UnitCost, 2);
                model.RateDisplay = (string)pieceRateConverter.Convert(piece, typeof(string), null, CultureInfo.InvariantCulture);
                model.StockLengthDisplay = (string)lengthConverter.Convert(piece.StockLength, typeof(float), null, CultureInfo.InvariantCulture);
                // Numeric values are read back from the formatted display strings, so the stored
                // numbers match exactly what is shown, including the rounding to display units.
                model.StockLength = (float)lengthConverter.ConvertBack(model.StockLengthDisplay, typeof(float), null, CultureInfo.InvariantCulture);
                if (piece.ComponentMember != null)
                {
                    model.CenterLineLengthDisplay = (string)lengthConverter.Convert(piece.ComponentMember.CenterLineLength, typeof(double), null, CultureInfo.InvariantCulture);
                    model.CenterLineLength = (double)lengthConverter.ConvertBack(model.CenterLineLengthDisplay, typeof(double), null, CultureInfo.InvariantCulture);
                }
                // This converter is called with a null culture, unlike the others, which use the
                // invariant culture.
                model.OverallLengthDisplay = (string)overallLengthConverter.Convert(new object[] { piece.PieceType, piece.ComponentMember != null ? piece.ComponentMember.OverallLength : 0f, piece.ActualMeasurement },
                    typeof(float), null, null);
                model.OverallLength = (float)lengthConverter.ConvertBack(model.OverallLengthDisplay, typeof(float), null, CultureInfo.InvariantCulture);
                model.WidthDisplay = (string)widthOrDepthConverter.Convert(new object[] { item.ItemType, piece.Width, piece.ActualWidth }, typeof(float), null, CultureInfo.InvariantCulture);
                model.Width = (float)lengthConverter.ConvertBack(model.WidthDisplay, typeof(float), null, CultureInfo.InvariantCulture);
                model.DepthDisplay = (string)widthOrDepthConverter.Convert(new object[] { item.ItemType, piece.Depth, piece.ActualThickness }, typeof(float), null, CultureInfo.InvariantCulture);
                model.Depth = (float)lengthConverter.ConvertBack(model.DepthDisplay, typeof(float), null, CultureInfo.InvariantCulture);
                model.MaterialCategoryName = (string)((OneWayToTargetValueConverter)materialCategoryNameConverter).Convert(piece.MaterialCategoriesID, typeof(string), null, CultureInfo.InvariantCulture);
                model.StructureReference = (string)businessObjectIdConverter.Convert(item.StructureId, null, BusinessObjectIdConverterUsage.StructureReference, null);
                model.Hierarchy = (string)itemLocationConverter.Convert(item, null, null, null);
            }
        }

        #endregion Display Methods

        #region Reference Methods

        /// <summary>
        /// Generates a new reference for the invoice group.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="structure">The structure.</param>
        /// <param name="invoiceGroup">The invoice group.</param>
        public void GenerateNewInvoiceReference(Project project, OrderTransaction orderTransaction, Structure structure, Group invoiceGroup)
        {
            string value = null;
            string fullReferenceValue = null;
            string structureReference = structure != null ? structure.Reference : null;
            var structId = structure != null ? (Guid?)structure.Id : null;
            var customer = _companyProfileManagerBC.Get(orderTransaction.CustomerId, null, false);
            var salesPerson = _employeeManagerBC.Get(orderTransaction.SalesPersonId, null, false);
            var ns = _numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.InvoiceReference);
            var brokenRule = _numberingSystemManagerBC.GenerateReferenceNumberForGroup(ns, project.Facility, customer, salesPerson, project.Id,
                                                    orderTransaction.Id, structId, project.Reference,
                                                    orderTransaction.Reference, structureReference, false, ref fullReferenceValue, ref value);
            if (brokenRule != null)
            {
                NumberingSystemManagerBC.ShowErrorMessages(brokenRule, null);
            }
            if (brokenRule == null || fullReferenceValue != null)
            {
                invoiceGroup.Reference = fullReferenceValue;
            }
        }

        #endregion Reference Methods

        #region Private 


        /// <summary>
        /// This method is used to set the correct references for the children of a structure i.e Delivery/Banding/Production Groups which includes 
        /// Step 1: checking if the copied Child's reference  is taken from source
        /// Step 2: if the children reference is unique the continue with the copy process
        /// Step 3: if the children reference already exists, continue to create a new one based on Numbering System selected
        /// Step 4: Prompt the user with copied children reference view to edit the children reference 
        /// Step 5: check if the new reference is unique, otherwise prompt an error
        /// Step 6: Repeat step 1 to 5 to all children
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="project">The project.</param>
        /// <param name="customer">The customer.</param>
        /// <param name="salesPerson">The sales person.</param>
        /// <param name="oldOTReferenceNumber">The old order transaction reference number.</param>
        /// <param name="oldSTReferenceNumber">The old structure reference number.</param>
        /// <param name="isCopiedToSameOT">If set to true, the structure groups are being copied to the same OT.</param>
        /// <param name="isCopiedToSameProject">If set to true, OT is copied to the same Project.</param>
        /// <returns>
        /// Returns a broken rule if the end user want to stop to copy if a reference is required.
        /// </returns>
        private BrokenRule SetCorrectReferencesForChildren(Structure structure, OrderTransaction orderTransaction, Project project, 
                CompanyProfile customer, Employee salesPerson, Regex oldOTReferenceNumber,
                Regex oldSTReferenceNumber, bool isCopiedToSameOT, bool isCopiedToSameProject, 
                List<Tuple<Group, NumberingSystem, Guid?, string, string, Guid?>> referenceCache, 
                OrderTransaction sourceOT, Guid? sourceStructureId)
        {
            // The order of banding packs, then delivery groups, then production groups sets the
            // order of sequence numbers and prompts. The first broken rule skips the remaining
            // kinds.
            var brokenRule = SetCorrectGroupReferences(structure, orderTransaction, project, customer, salesPerson, CategoryType.BandingPackReference,
                                                        structure.BandingPackCollection.Cast<Group>().ToArray(), oldOTReferenceNumber, oldSTReferenceNumber,
                                                        isCopiedToSameOT, isCopiedToSameProject, referenceCache, sourceOT, sourceStructureId);

            if (brokenRule == null)
            {
                brokenRule = SetCorrectGroupReferences(structure, orderTransaction, project, customer, salesPerson, CategoryType.DeliveryGroupReference,
                                            structure.DeliveryGroups.Cast<Group>().ToArray(), oldOTReferenceNumber, oldSTReferenceNumber,
                                            isCopiedToSameOT, isCopiedToSameProject, referenceCache, sourceOT, sourceStructureId);
            }

            if (brokenRule == null)
            {
                brokenRule = SetCorrectGroupReferences(structure, orderTransaction, project, customer, salesPerson, CategoryType.ProductionGroupReference,
                                                structure.ProductionGroups.Cast<Group>().ToArray(), oldOTReferenceNumber, oldSTReferenceNumber,
                                                isCopiedToSameOT, isCopiedToSameProject, referenceCache, sourceOT, sourceStructureId);
            }

            return brokenRule;
        }

        /// <summary>
        /// This method is used to set the correct reference for the structure which includes checking following items
        /// Step 1: Check if the structure reference is taken from source
        /// Step 2: If reference is taken from source, check if the structure's reference is unique or not
        /// Step 3: If reference is unique, continue to next step.
        /// Step 4: If reference is not unique, generate another reference.
        /// Step 5: M[prompt the user with the structure reference view, allowing user to edit the reference; 
        /// this view will always be shown except for while processing children.
        /// Step 6: Check if the generated reference is unique, otherwise stop the copy and prompt an error message.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="project">The project.</param>
        /// <param name="customer">The customer.</param>
        /// <param name="salesPerson">The sales person.</param>
        /// <param name="categoryType">Type of the category.</param>
        /// <param name="groups">The groups.</param>
        /// <param name="oldOTReferenceNumber">The old order transaction reference number.</param>
        /// <param name="oldSTReferenceNumber">The old structure reference number.</param>
        /// <param name="isCopiedToSameOT">If set to true, the structure groups are being copied to the same OT.</param>
        /// <param name="isCopiedToSameProject">If set to true, OT is copied to the same Project.</param>
        /// <param name="sourceStructureId">The source structure id.</param>
        /// <param name="sourceOT">The source ot.</param>
        /// <returns>
        /// Returns a broken rule if the end user want to stop to copy if a reference is required.
        /// </returns>
        private BrokenRule SetCorrectGroupReferences(Structure structure, OrderTransaction orderTransaction, Project project, CompanyProfile customer, 
                    Employee salesPerson, CategoryType categoryType, Group[] groups, Regex oldOTReferenceNumber,
                    Regex oldSTReferenceNumber, bool isCopiedToSameOT, bool isCopiedToSameProject, 
            List<Tuple<Group, NumberingSystem, Guid?, string, string, Guid?>> referenceCache, 
                    OrderTransaction sourceOT, Guid? sourceStructureId)
        {
            BrokenRule brokenRule = null;

            // The type of the first group decides for the whole array. An empty array or groups of
            // type Other are left untouched and return null.
            if (groups.Any() && groups.First().GroupType != GroupType.Other)
            {
                var ns = _numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, categoryType);
                var structId = structure != null ? (Guid?)structure.Id : null;
                var oldOT = EntityCacheFactory.Instance.GetCache<Project>().GetValue(sourceOT.ProjectId);
                var oldCustomerId = customer != null ? (Guid?)customer.Id : null;
                var oldSalesPersonId = salesPerson != null ? (Guid?)salesPerson.Id : null;
                // When a new reference is not forced, the copied reference is kept, with its old
                // structure and order-transaction parts replaced by the new ones (first occurrence
                // only). It is then checked for uniqueness.
                bool generateNewRef = _numberingSystemManagerBC.ShouldGenerateNewReference(ns, isCopiedToSameOT, isCopiedToSameProject);
                bool doesUserWantMoreRefs = _numberingSystemManagerBC.DoesNumberingSystemContainReferenceItem(ns, ApplicationSelectionListItemType.CurrentOrderTransactionReference);
                bool isCopiedFromSameNumSys = _numberingSystemManagerBC.DoesNumberingSystemContainReferenceItem(ns, ApplicationSelectionListItemType.CurrentSalesTransactionStructureReference);
                foreach (var group in groups)
                {
                    bool unique = true;
                    string oldGroupRef = group.Reference;
                    if (!generateNewRef)
                    {
                        string oldRef = group.Reference;
                        if (structure != null && isCopiedFromSameNumSys && oldSTReferenceNumber.Match(group.Reference).Success)
                        {
                            group.Reference = oldSTReferenceNumber.Replace(group.Reference, structure.Reference, 1);
                        }

                        if (doesUserWantMoreRefs && oldOTReferenceNumber.Match(group.Reference).Success)
                        {
                            group.Reference = oldOTReferenceNumber.Replace(group.Reference, orderTransaction.Reference, 1);
                        }

                        // The copy-aware uniqueness check is used only when both the source
                        // structure id and the source transaction are known.
                        if (!sourceStructureId.HasValue || sourceOT == null)
                        {
                            unique = NumberingSystemManagerBC.IsReferenceUnique(ns, group.Reference, group.DatabaseId, project.Id, orderTransaction.Id, structId);
                        }
                        else
                        {
                            unique = NumberingSystemManagerBC.IsReferenceUniqueForCopied(ns, group.Reference, group.DatabaseId, project.Id, orderTransaction.Id, 
                                                                        structId, sourceOT, sourceStructureId.Value, categoryType, oldRef);
                        }

                        if (unique)
                        {
                            // The kept reference keeps its sequence position, so the counter state
                            // is copied from the source owner to the new owner when they differ.
                            // That owner id is cached so a rollback can delete the copied counter.
                            var oldOwnerId = _numberingSystemManagerBC.GetOwnerOfCyclingFrequency(ns, oldOT.Facility.Business.Id, oldOT.Facility.Id, sourceOT.CustomerId, sourceOT.SalesPersonId, oldOT.Id, sourceOT.Id, sourceStructureId);
                            var newOwnerId = _numberingSystemManagerBC.GetOwnerOfCyclingFrequency(ns, project.Facility.Business.Id, project.Facility.Id, oldCustomerId, oldSalesPersonId, project.Id, orderTransaction.Id, structId);
                            if (oldOwnerId != newOwnerId) _numberingSystemManagerBC.CopyGeneratedSequenceCounter(ns.Id, oldOwnerId, newOwnerId);
                            referenceCache.Add(new Tuple<Group, NumberingSystem, Guid?, string, string, Guid?>(group, ns, structId, null, oldGroupRef, oldOwnerId != newOwnerId ? (Guid?)newOwnerId : null));
                        }
                    }

                    // This branch runs both when a new reference is forced and when the kept
                    // reference turned out not to be unique.
                    if (generateNewRef || !unique)
                    {
                        string value = null;
                        string fullReferenceValue = null;
                        string structureReference = structure != null ? structure.Reference : null;

                        //Generate reference number for the group
                        if (ns.SelectedReferenceItems.Any())
                        {
                            if (ns.NumberingMethod == NumberingMethod.Prefix || ns.NumberingMethod == NumberingMethod.Suffix)
                            {
                                //Make sure the numbering system has enough sequence number generated.
                                brokenRule = _numberingSystemManagerBC.GenerateReferenceNumberForGroup(ns, project.Facility, customer, salesPerson, project.Id,
                                                                        orderTransaction.Id, structId, project.Reference,
                                                                        orderTransaction.Reference, structureReference, false, ref fullReferenceValue, ref value);
                                if (brokenRule != null)
                                {
                                    NumberingSystemManagerBC.ShowErrorMessages(brokenRule, null);
                                    // For Prefix numbering, any error other than reaching the
                                    // threshold aborts the copy. A threshold warning, and any
                                    // Suffix error, is shown and then cleared so the copy
                                    // continues.
                                    if (ns.NumberingMethod == NumberingMethod.Prefix && brokenRule.MessageOrMessageID != "NumberingSystem_Threshold_Limit_Is_Reached")
                                    {
                                        return brokenRule;
                                    }
                                    brokenRule = null;
                                }
                                if (ns.NumberingMethod == NumberingMethod.Prefix)
                                {
                                    group.Reference = fullReferenceValue;
                                    referenceCache.Add(new Tuple<Group, NumberingSystem, Guid?, string, string, Guid?>(group, ns, structId, value, oldGroupRef, null));
                                }
                            }
                        }

                        // A numbering system with no reference items can only be used when the
                        // method is UserDefined. Otherwise the copy stops.
                        if (!ns.SelectedReferenceItems.Any() && ns.NumberingMethod != NumberingMethod.UserDefined)
                        {
                            brokenRule = new BrokenRule(NoSelectedReferenceItemsKey);
                            MessageBoxEx.ShowInformationMessage(brokenRule.ErrorMessage);
                            return brokenRule;
                        }
                        else if (ns.NumberingMethod != NumberingMethod.Prefix)
                        {
                            // For Suffix the generated value is offered as the starting reference.
                            // For every other non-Prefix method the reference is cleared so the
                            // user has to enter one in the dialog.
                            Guid shellId = Guid.Empty;
                            var typeName = _groupManagerBC.GetGroupTypeNameFromGroupType(group.GroupType);
                            var copiedGroupReference = string.Format(Resource.CreateCopiedGroupReference, typeName, oldGroupRef);
                            if (ns.NumberingMethod == NumberingMethod.Suffix)
                            {
                                group.Reference = fullReferenceValue;
                            }
                            else
                            {
                                group.Reference = null;
                            }
                            var wnd = _container.Resolve<AddGroupView>(new ParameterOverride("shellId", shellId));
                            wnd.ViewModel.SequenceNumber = value;
                            wnd.ViewModel.ShouldCancelGroupReference = false;
                            wnd.ViewModel.Structure = structure;
                            wnd.ViewModel.OrderTransaction = orderTransaction;
                            wnd.ViewModel.Project = project;
                            wnd.ViewModel.Initialize(group, copiedGroupReference);
                            wnd.Owner = WindowHelper.GetActiveWindow();
                            var result = wnd.ShowDialog();
                            // The reference is cached before the cancel check, so a reference
                            // entered before cancelling is still rolled back.
                            if (!string.IsNullOrWhiteSpace(group.Reference))
                            {
                                referenceCache.Add(new Tuple<Group, NumberingSystem, Guid?, string, string, Guid?>(group, ns, structId, wnd.ViewModel.SequenceNumber, oldGroupRef, null));
                            }

                            if (result == false)
                            {
                                brokenRule = new BrokenRule(CreateCopiedGroupReference_CancelKey);
                                MessageBoxEx.ShowInformationMessage(brokenRule.ErrorMessage);
                                return brokenRule;
                            }
                        }

                        // This checks uniqueness only among the references set during this copy
                        // under the same numbering system. Because the group itself is already in
                        // the cache, a count above one means there is a duplicate.
                        if (!IsReferenceUnique(group.Reference, ns, referenceCache))
                        {
                            brokenRule = new BrokenRule(CreateCopiedGroupReference_NotUniqueKey);
                            MessageBoxEx.ShowInformationMessage(brokenRule.ErrorMessage);
                            return brokenRule;
                        }
                    }

                    // Banding packs nested in a delivery group get their own references,
                    // recursively, in the same cache. A failure there stops the outer loop.
                    if (group is StructureDeliveryGroup structureDeliveryGroup)
                    {
                        brokenRule = SetCorrectGroupReferences(structure, orderTransaction, project, customer, salesPerson, CategoryType.BandingPackReference,
                                structureDeliveryGroup.GroupItems.OfType<BandingPack>().ToArray(), oldOTReferenceNumber, oldSTReferenceNumber, isCopiedToSameOT, isCopiedToSameProject, referenceCache, 
                        sourceOT, sourceStructureId);
                        if (brokenRule != null)
                        {
                            return brokenRule;
                        }
                    }
                }
            }
            return brokenRule;
        }

        /// <summary>
        /// If multiple groups contain the reference numbering system and they're all referencing the same items, 
        /// then we need to make sure that we don't cyle from previous reference that has already referenced. 
        /// This check should only apply to a single numbering system and applies to the entire ot and not just the current structure.
        /// Since the valid check is only called when opening up the copy structure wizard, the check will only worry about other groups 
        /// that aren't already saved and will not check against groups already in the database.
        /// Since this method is being called for each group that need to create reference, as soon as there's a duplicate, we found a 
        /// non-unique reference and can stop checking. Since, this method should be used with the numbering system of the group, we 
        /// are check the items per numbering system in order to that we can isolate the referenceCache
        /// </summary>
        /// <param name="reference">The reference number to be check.</param>
        /// <param name="numberingSystem">The numbering system created for the group</param>
        /// <param name="referenceCache">Contains the list of references that should not be considered in the uniqueness check</param>
        /// <returns></returns>
        private bool IsReferenceUnique(string reference, NumberingSystem numberingSystem, List<Tuple<Group, NumberingSystem, Guid?, string, string, Guid?>> referenceCache)
        {
            if (referenceCache.Any())
            {
                // Numbering systems are compared by reference, so the entries must come from the
                // same NumberingSystem instance to be counted together.
                var groups = referenceCache.Where(rc => rc.Item2 == numberingSystem).Select(rc => rc.Item1.Reference).ToList();
                if (groups.Any() && groups.FindAll(r => r == reference).Count > 1)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion Private 
    }
}

/*
 * Picks a DataTemplate for each pivot grid cell, choosing between read-only and editable numeric
 * or checkbox templates. SelectTemplate finds the container's merged resource dictionary and works
 * out which pricing field the cell shows. It then asks CanEdit whether the cell may be edited and
 * looks up the field name plus that flag in a template table, falling back to the read-only
 * numeric template. CanEdit combines the cell's drill-down rows, the order of the row-area fields
 * and the pricing engine's field permissions, with help from HasEmptyStructure,
 * IsValidPivotPosition and GetPreviousPivot. For tract quote view models, any cell that has a
 * value gets the editable numeric template.
 */
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.PivotGrid.Internal;
using DevExpress.XtraPivotGrid.Data;
using LormeNix.Fusion.Resources;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.Projects.UI.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Shared
{
    internal class PivotGridTemplateSelector : DataTemplateSelector
    {
        private readonly string _resourceDictionary;

        private readonly string _readOnlyNumericTemplate;

        private readonly string _editableNumericTemplate;

        private readonly string _readOnlyCheckBoxTemplate;

        private readonly string _editableCheckBoxTemplate;

        /// <summary>
        /// Keyed by field name and the final editable flag; only the listed pairs exist, so a pair
        /// such as ("MarkupPercent", false) finds no entry and falls back to the read-only numeric
        /// template.
        /// </summary>
        private readonly IDictionary<Tuple<string, bool>, string> _templates;

        /// <summary>
        /// Row fields treated as structure levels; they count toward editability, markup lock
        /// editing and pivot position checks.
        /// </summary>
        private readonly IEnumerable<string> _structureConfigurations;

        /// <summary>
        /// Row fields whose cells can be edited at all; anything else is editable only on the grand
        /// total cell.
        /// </summary>
        private readonly IEnumerable<string> _editableConfigurations;

        public PivotGridTemplateSelector()
        {
            // These strings are resource keys looked up in the container's resources, so they must
            // match the keys declared there.
            _resourceDictionary = "_resourceDictionary";
            _readOnlyNumericTemplate = "_readOnlyNumericDataTemplate";
            _editableNumericTemplate = "_editableNumericDataTemplate";
            _readOnlyCheckBoxTemplate = "_readOnlyCheckBoxDataTemplate";
            _editableCheckBoxTemplate = "_editableCheckBoxDataTemplate";
            _templates = new Dictionary<Tuple<string, bool>, string>
            {
                { Tuple.Create("MarkupPercent", true), _editableNumericTemplate },
                { Tuple.Create("DiscountPercent", true), _editableNumericTemplate },
                { Tuple.Create("MarginPercent", true), _editableNumericTemplate },
                { Tuple.Create("MaterialMarginPercent", true), _editableNumericTemplate },
                { Tuple.Create("ContractPricePerNominalVolume", true), _editableNumericTemplate },
                { Tuple.Create("ContractPricePerLinealLength", true), _editableNumericTemplate },
                { Tuple.Create("ContractPricePerArea", true), _editableNumericTemplate },
                { Tuple.Create("MarkupAmountPerWorkUnit", true), _editableNumericTemplate },
                { Tuple.Create("TotalContractPrice", true), _editableNumericTemplate },
                { Tuple.Create("TotalPrice", true), _editableNumericTemplate },
                { Tuple.Create("NetMarginPercent", true), _editableNumericTemplate },
                { Tuple.Create("IsPriceLocked", false), _readOnlyCheckBoxTemplate },
                { Tuple.Create("IsPriceLocked", true), _editableCheckBoxTemplate }
            };
            _structureConfigurations = new List<string>
            {
                "StructureReference",
                "StructureName",
                "StructureCategory",
                "JobName"
            };
            // Concat is deferred, so this sequence is enumerated over both lists again on every
            // Contains call.
            _editableConfigurations = new List<string>
            {
                "ItemType",
                "ItemName",
                "Category"
            }.Concat(_structureConfigurations);
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            CellsAreaItem cellsAreaItem = item as CellsAreaItem;
            FrameworkElement frameworkElement = container as FrameworkElement;

            if (frameworkElement != null)
            {
                // FindResource throws when the key is missing, and indexing MergedDictionaries[0]
                // needs at least one merged dictionary; read-only and checkbox templates come from
                // that first dictionary.
                ResourceDictionary resources = ((ResourceDictionary)frameworkElement.FindResource(_resourceDictionary)).MergedDictionaries[0];
                PivotGridControl pivotGrid = cellsAreaItem?.PivotGrid;

                // A null item or a grid without a matching view model leaves template null, so the
                // default cell template is used.
                if (pivotGrid?.DataContext is PricingDetailsTableViewModel pricingDetailsTableViewModel)
                {
                    // Fields that map to no PricingFields value use their raw field name as the
                    // lookup key.
                    PricingFields pricingFieldEnum = PricingDetailsTable.GetPricingField(cellsAreaItem.Field);
                    string pricingField = pricingFieldEnum == PricingFields.None
                        ? cellsAreaItem.Field.FieldName
                        : pricingFieldEnum.ToString();

                    bool canEdit = CanEdit(pricingDetailsTableViewModel, cellsAreaItem, pivotGrid, pricingFieldEnum, pricingField);
                    string templateKey;

                    // Both the view-model-wide IsPricingEditable and the per-cell result must be
                    // true; for example IsPriceLocked with either one false maps to the read-only
                    // checkbox template, while a numeric field maps to read-only numeric.
                    if (!_templates.TryGetValue(Tuple.Create(pricingField, pricingDetailsTableViewModel.IsPricingEditable && canEdit), out templateKey))
                    {
                        templateKey = _readOnlyNumericTemplate;
                    }

                    // The editable numeric template is looked up through the element tree rather
                    // than the merged dictionary.
                    if (templateKey == _editableNumericTemplate)
                    {
                        template = (DataTemplate)frameworkElement.FindResource(_editableNumericTemplate);
                    }
                    else
                    {
                        template = (DataTemplate)resources[templateKey];
                    }
                }
                else if (pivotGrid?.DataContext is TractQuotesViewModel)
                {
                    // In tract quotes, editability depends only on whether the cell has a value,
                    // regardless of field.
                    if (cellsAreaItem.Value == null)
                    {
                        template = (DataTemplate)resources[_readOnlyNumericTemplate];
                    }
                    else
                    {
                        template = (DataTemplate)frameworkElement.FindResource(_editableNumericTemplate);
                    }
                }
            }

            return template;
        }

        /// <summary>
        /// Starts as false and is only worked out when pricing models exist and the cell's row
        /// field is an editable configuration or the cell is the grand total; later steps mostly
        /// narrow it with &amp;=, though some cases overwrite it.
        /// </summary>
        private bool CanEdit(PricingDetailsTableViewModel viewModel, CellsAreaItem cellsAreaItem, PivotGridControl pivotGrid, PricingFields pricingFieldEnum, string pricingField)
        {
            PivotGridCellItem cell = cellsAreaItem.Item;
            // A missing row field becomes an empty string, which matches no configuration, so such
            // cells pass the first check only as grand totals.
            string fieldName = cell.RowField?.FieldName ?? string.Empty;
            bool isGrandTotal = cell.RowField == null && cell.ColumnField == null;
            bool result = false;

            if (viewModel.PricingModels?.Count > 0 && (_editableConfigurations.Contains(fieldName) || isGrandTotal))
            {
                PivotDrillDownDataSource ds = pivotGrid.CreateDrillDownDataSource(cellsAreaItem.ColumnIndex, cellsAreaItem.RowIndex);
                int? rowCount = null;

                // Reading RowCount can throw; any failure makes the cell read-only.
                try
                {
                    rowCount = ds?.RowCount;
                }
                catch
                {
                    return result;
                }

                // Base rule: at least one underlying row exists and the first row is not price
                // locked; a null count compares false.
                result = rowCount > 0 && !(bool)ds[0]["IsPriceLocked"];

                IPricingEngine pricingEngine = viewModel.PricingEngine;
                List<PivotGridField> fieldsByRowArea = pivotGrid.GetFieldsByArea(FieldArea.RowArea);
                string primaryPivot = fieldsByRowArea.Any() ? fieldsByRowArea[0].FieldName : null;
                // True only when the engine allows markup editing and the row field is a structure
                // field that is also the first row-area field.
                bool canEditMarkup = pricingEngine.CanEditField(PricingFields.MarkupAmountPerWorkUnit)
                    && _structureConfigurations.Any(config => config == fieldName && config == primaryPivot);
                bool isValidPivotPosition = IsValidPivotPosition(pivotGrid, fieldName);

                switch (fieldName)
                {
                    // This guarded Category case is tested first, so in tract quote mode Category
                    // only needs a valid pivot position; other modes fall through to the general
                    // Category case below.
                    case "Category" when PricingDetailsTable.GetViewMode(pivotGrid) == PricingDetailsTableMode.TractQuote:
                        result &= isValidPivotPosition;
                        break;
                    case "ItemType":
                        result &= isValidPivotPosition;
                        break;
                    case "ItemName":
                        result &= fieldName == primaryPivot;
                        break;
                    // Category is editable only when ItemType sits in a valid pivot position,
                    // ItemType directly precedes Category in the row area, and the cell's ItemType
                    // value contains the misc-items resource text, ignoring case.
                    case "Category":
                        bool isValidPivotPositionForItemType = IsValidPivotPosition(pivotGrid, "ItemType");
                        PivotGridField fieldGridField = pivotGrid.Fields["ItemType"];
                        PivotCellBaseEventArgs cellInfo = pivotGrid.GetCellInfo(cellsAreaItem.ColumnIndex, cellsAreaItem.RowIndex);
                        string pivotFieldName = GetPreviousPivot(pivotGrid, pivotGrid.Fields["Category"]);
                        string type = cellInfo.GetFieldValue(fieldGridField) as string;
                        bool navigateToParentCategory = pivotFieldName == "ItemType"
                            && type?.IndexOf(Resource.PricingDetails_ProductCategoryMiscItems, System.StringComparison.OrdinalIgnoreCase) >= 0;

                        result &= isValidPivotPositionForItemType && navigateToParentCategory;
                        break;
                }

                switch (pricingField)
                {
                    // With markup permission these cases keep the earlier restrictions via &=;
                    // without it the next cases assign result outright, discarding the drill-down
                    // and row-field checks.
                    case "MarkupAmountPerWorkUnit" when pricingEngine.CanEditField(PricingFields.MarkupAmountPerWorkUnit):
                    case "MarkupPercent" when pricingEngine.CanEditField(PricingFields.MarkupAmountPerWorkUnit):
                        result &= !HasEmptyStructure(viewModel, cellsAreaItem) && fieldName != "ItemName";
                        break;
                    case "MarkupAmountPerWorkUnit":
                    case "MarkupPercent":
                        result = !HasEmptyStructure(viewModel, cellsAreaItem) && fieldName != "ItemName";
                        break;
                    case "IsPriceLocked":
                        // Grand totals may be locked only in these view modes; the structure
                        // grouping mode also needs markup permission.
                        bool locked = viewModel.ViewMode == PricingDetailsTableMode.GroupingLevelOT
                            || viewModel.ViewMode == PricingDetailsTableMode.TractQuote
                            || (viewModel.ViewMode == PricingDetailsTableMode.GroupingLevelStructure && pricingEngine.CanEditField(PricingFields.MarkupAmountPerWorkUnit));
                        // Assigned rather than narrowed: lock permission is always required, plus
                        // either a grand total in a locking mode or canEditMarkup.
                        result = (isGrandTotal && locked || canEditMarkup) && viewModel.HasLockUnlockPermission;
                        break;
                    case "ContractPricePerNominalVolume":
                    case "ContractPricePerLinealLength":
                    case "ContractPricePerArea":
                        // Per-unit prices are never editable on the grand total, nor when the cell
                        // spans more than one distinct structure.
                        result &= !isGrandTotal && !HasEmptyStructure(viewModel, cellsAreaItem, true);
                        break;
                    case "TotalContractPrice":
                    case "TotalPrice":
                        // Totals also need the engine's permission for this field within the
                        // current order transaction.
                        result &= !HasEmptyStructure(viewModel, cellsAreaItem, true) && pricingEngine.CanEditField(pricingFieldEnum, viewModel.OrderTransaction);
                        break;
                    default:
                        result &= !HasEmptyStructure(viewModel, cellsAreaItem);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Collects distinct StructureId values from the cell's drill-down rows, but only when the
        /// view model reports empty structures; otherwise the set stays empty and the result is
        /// false. Null ids are skipped. Example: ids A, A, B give two entries, so both modes return
        /// true; A alone returns true by default but false when checkForMultipleStructures is set.
        /// </summary>
        private bool HasEmptyStructure(PricingDetailsTableViewModel viewModel, CellsAreaItem cellsAreaItem, bool checkForMultipleStructures = false)
        {
            HashSet<Guid> hashSet = new HashSet<Guid>();

            if (viewModel.HasEmptyStructures)
            {
                PivotDrillDownDataSource ds = cellsAreaItem.PivotGrid.CreateDrillDownDataSource(cellsAreaItem.ColumnIndex, cellsAreaItem.RowIndex);

                if (ds != null)
                {
                    for (int i = 0; i < ds.RowCount; i++)
                    {
                        Guid? structureId = (Guid?)ds[i]["StructureId"];

                        if (structureId.HasValue)
                        {
                            hashSet.Add(structureId.Value);
                        }
                    }
                }
            }

            if (!checkForMultipleStructures)
            {
                return hashSet.Any();
            }

            return hashSet.Count > 1;
        }

        /// <summary>
        /// Returns the name of the row-area field just before the given one, or null when the field
        /// is first or not in the row area, since IndexOf then gives 0 or -1.
        /// </summary>
        private string GetPreviousPivot(PivotGridControl pivotGrid, PivotGridField pivotGridField)
        {
            var pivots = pivotGrid.GetFieldsByArea(FieldArea.RowArea);
            int currentFieldPosition = pivots.IndexOf(pivotGridField);

            if (currentFieldPosition <= 0)
            {
                return null;
            }

            return pivots[currentFieldPosition - 1].FieldName;
        }

        /// <summary>
        /// A field is valid when it is the first row field, or the second one with a structure
        /// field first. Example: rows [JobName, ItemType] make ItemType valid, [ItemName, ItemType]
        /// do not; with an empty row area only nothing matches, as null is not a structure
        /// configuration.
        /// </summary>
        private bool IsValidPivotPosition(PivotGridControl pivotGrid, string fieldName)
        {
            var pivots = pivotGrid.GetFieldsByArea(FieldArea.RowArea);
            var primaryPivot = pivots.Any() ? pivots[0].FieldName : null;
            var secondPivot = pivots.Count() > 1 ? pivots?[1].FieldName : null;

            return fieldName == primaryPivot
                || (_structureConfigurations.Contains(primaryPivot) && secondPivot == fieldName);
        }
    }
}

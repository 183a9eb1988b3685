/*
 * Chooses the WPF data template for each cell of a DevExpress pivot grid of option pricing,
 * picking read-only or editable numeric or check-box templates. SelectTemplate reads the grid's
 * DataContext. For an OptionPricingTableViewModel it resolves the cell's pricing field name, asks
 * CanEdit whether the cell may be edited, and looks up the template key by that name and
 * editability. CanEdit combines the cell's drill-down rows, the order of row-area fields,
 * pricing-engine permissions and the view mode, helped by HasEmptyOptions, GetPreviousPivot and
 * IsValidPivotPosition. For a TractQuotesViewModel only whether the cell has a value matters.
 */
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.Projects.UI.Projects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.PivotGrid.Internal;
using DevExpress.XtraPivotGrid.Data;
using static LormeNix.Projects.UI.Shared.OptionPricing.OptionPricingDetailsTable;
using LormeNix.Fusion.Resources;

namespace LormeNix.Projects.UI.Shared.OptionPricing
{
    internal class OptionTableTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Pack URI of the resource dictionary that SelectTemplate loads on each call; its keys
        /// must match the template key strings assigned in the constructor.
        /// </summary>
        private const string _resourceDictionaryUri = "pack://application:,,,/LormeNix.Projects.UI;component/Shared/OptionPricing/OptionPricingTableResourceDictionary.xaml";
        private readonly string _readOnlyNumericTemplate;
        private readonly string _editableNumericTemplate;
        private readonly string _readOnlyCheckBoxTemplate;
        private readonly string _editableCheckBoxTemplate;
        /// <summary>
        /// Keys pair a field name with whether the cell is editable. Any pair not listed falls back
        /// to the read-only numeric template, so ("MarkupPercent", false) resolves to read-only
        /// numeric.
        /// </summary>
        private readonly IDictionary<Tuple<string, bool>, string> _templates;
        private readonly IEnumerable<string> _structureConfigurations;
        /// <summary>
        /// Option-level row fields, used both as editable row fields and to test whether the first
        /// row-area field is an option field.
        /// </summary>
        private readonly IEnumerable<string> _optionConfigurations;
        /// <summary>
        /// Row fields whose cells may become editable: ItemType, ItemName, Category and the option
        /// fields.
        /// </summary>
        private readonly IEnumerable<string> _editableConfigurations;

        public OptionTableTemplateSelector()
        {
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

            _optionConfigurations = new List<string>
            {
                "OptionCode",
                "OptionName",
                "SubOptionCode",
                "SubOptionName",
            };

            // Concat returns a deferred sequence, so each Contains call enumerates both lists
            // again.
            _editableConfigurations = new List<string>
            {
                "ItemType",
                "ItemName",
                "Category",
            }.Concat(_optionConfigurations);
        }

        /// <summary>
        /// Returns null when the container is not a FrameworkElement, when the item is not a
        /// CellsAreaItem, or when the grid's DataContext is neither view model type.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;
            CellsAreaItem cellsAreaItem = item as CellsAreaItem;
            if (container is FrameworkElement)
            {
                Uri resourceDictionaryUri = new Uri(_resourceDictionaryUri, UriKind.RelativeOrAbsolute);
                ResourceDictionary resourceDictionary = new ResourceDictionary
                {
                    Source = resourceDictionaryUri
                };

                PivotGridControl pivotGrid = cellsAreaItem?.PivotGrid;
                var viewModel = (pivotGrid as FrameworkElement)?.DataContext as OptionPricingTableViewModel;
                if (viewModel != null)
                {
                    PricingFields fieldByName = GetPricingField(cellsAreaItem.Field);
                    // When GetPricingField yields None, the pivot field's own name is used;
                    // otherwise the enum member's name, which must match the string keys of
                    // _templates.
                    string pricingField = fieldByName == PricingFields.None ? cellsAreaItem.Field.FieldName : fieldByName.ToString();
                    bool canEdit = CanEdit(viewModel, cellsAreaItem, pivotGrid, fieldByName, pricingField);

                    // Editability needs both the view model's IsPricingEditable flag and CanEdit.
                    // For example, IsPriceLocked with CanEdit false gives the key
                    // ("IsPriceLocked", false) and the read-only check box.
                    if (!_templates.TryGetValue(Tuple.Create(pricingField, viewModel.IsPricingEditable && canEdit), out string templateKey))
                    {
                        templateKey = _readOnlyNumericTemplate;
                    }

                    // The editable numeric template is found through the container's FindResource,
                    // which searches up the element tree and application resources and throws if
                    // the key is missing; other keys come from the freshly loaded dictionary.
                    if (templateKey == _editableNumericTemplate)
                    {
                        dataTemplate = (DataTemplate)((FrameworkElement)container).FindResource(_editableNumericTemplate);
                    }
                    else
                    {
                        dataTemplate = (DataTemplate)resourceDictionary[templateKey];
                    }
                }
                else if ((pivotGrid as FrameworkElement)?.DataContext is TractQuotesViewModel)
                {
                    // Tract quote cells with a null value get the read-only numeric template; any
                    // other value gets the editable numeric one from the container's resources.
                    dataTemplate = cellsAreaItem.Value == null ? (DataTemplate)resourceDictionary[_readOnlyNumericTemplate] : (DataTemplate)((FrameworkElement)container).FindResource(_editableNumericTemplate);
                }
            }
            return dataTemplate;
        }

        /// <summary>
        /// Starts from false and only evaluates further when pricing models exist and the cell is
        /// either a grand total or on an editable row field. The base result is that the cell's
        /// first drill-down row is not price-locked; row-field rules then narrow it, and
        /// pricing-field rules narrow or replace it.
        /// </summary>
        private bool CanEdit(OptionPricingTableViewModel viewModel, CellsAreaItem cellsAreaItem, PivotGridControl pivotGrid,
            LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.PricingFields pricingFieldEnum, string pricingField)
        {
            PivotGridCellItem cellItem = cellsAreaItem.Item;
            // An empty string stands for no row field, so Contains and the switch below compare
            // without null checks.
            string fieldName = cellItem.RowField?.FieldName ?? string.Empty;
            // A cell with neither a row nor a column field is treated as the grand total.
            var isTotalCell = cellItem.RowField == null && cellItem.ColumnField == null;
            bool canEdit = false;

            if (viewModel.PricingModels?.Count > 0 && (_editableConfigurations.Contains(fieldName) || isTotalCell))
            {
                var selectedCell = pivotGrid.CreateDrillDownDataSource(cellsAreaItem.ColumnIndex, cellsAreaItem.RowIndex);
                int? rowCount = default;
                // Reading RowCount can throw; any exception here makes the cell read-only.
                try
                {
                    rowCount = selectedCell?.RowCount;
                }
                catch
                {
                    return false;
                }

                // A null or zero rowCount makes the comparison false. Only the first drill-down
                // row's IsPriceLocked value is consulted, and it is unboxed as bool.
                canEdit = rowCount > 0 && !(bool)selectedCell[0]["IsPriceLocked"];
                IPricingEngine viewModelPricingEngine = viewModel.PricingEngine;
                var pivotGridFields = pivotGrid.GetFieldsByArea(FieldArea.RowArea);
                string primaryPivot = pivotGridFields.Any() ? pivotGridFields[0].FieldName : null;

                // True only when the engine allows editing markup price per unit and the cell's
                // row field is an option field that is also the first row-area field.
                bool canEditMarkup = viewModelPricingEngine.CanEditField(PricingFields.MarkupPricePerUnit) &&
                                    _optionConfigurations.Any(config => config == fieldName && config == primaryPivot);
                var isValidPivotPosition = IsValidPivotPosition(pivotGrid, fieldName);

                // Row fields not listed keep canEdit unchanged. The guarded Category case comes
                // first, so in TractQuote mode Category uses the position rule and otherwise falls
                // to the later Category case.
                switch (fieldName)
                {
                    case "Category" when GetViewMode(pivotGrid) == PricingDetailsTableMode.TractQuote:
                        canEdit &= isValidPivotPosition;
                        break;
                    case "ItemType":
                        canEdit &= isValidPivotPosition;
                        break;
                    case "ItemName":
                        canEdit &= fieldName == primaryPivot;
                        break;
                    case "Category":
                        // Outside TractQuote mode a Category cell stays editable only if ItemType
                        // sits in a valid row position, ItemType directly precedes Category, and
                        // the cell's ItemType value contains the misc-items resource text,
                        // ignoring case.
                        bool isMiscMaterialsValid = IsValidPivotPosition(pivotGrid, "ItemType");
                        PivotGridField itemTypeField = pivotGrid.Fields["ItemType"];
                        PivotCellBaseEventArgs itemTypeDataLocation = pivotGrid.GetCellInfo(cellsAreaItem.ColumnIndex, cellsAreaItem.RowIndex);
                        var previousPivot = GetPreviousPivot(pivotGrid, pivotGrid.Fields["Category"]);
                        string itemTypeValue = itemTypeDataLocation.GetFieldValue(itemTypeField) as string;
                        bool isMiscMaterialsWithValidClass = previousPivot == "ItemType" && itemTypeValue?.IndexOf(Resource.PricingDetails_ProductCategoryMiscItems, StringComparison.OrdinalIgnoreCase) >= 0;
                        canEdit &= isMiscMaterialsValid && isMiscMaterialsWithValidClass;
                        break;
                }

                // Pricing-field rules applied after the row-field rules.
                switch (pricingField)
                {
                    case "MarkupAmountPerWorkUnit":
                    case "MarkupPercent":
                        if (viewModelPricingEngine.CanEditField(LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.MarkupPricePerUnit))
                        {
                            canEdit &= !HasEmptyOptions(viewModel, cellsAreaItem, false) && fieldName != "ItemName";
                        }
                        else
                        {
                            // When the engine does not allow markup editing this assignment
                            // replaces canEdit, so the lock and row-position checks above do not
                            // apply.
                            canEdit = !HasEmptyOptions(viewModel, cellsAreaItem, false) && fieldName != "ItemName";
                        }
                        break;
                    case "IsPriceLocked":
                        bool canLockUnlock = viewModel.ViewMode == PricingDetailsTableMode.GroupingLevelOT ||
                            viewModel.ViewMode == PricingDetailsTableMode.TractQuote ||
                            (viewModel.ViewMode == PricingDetailsTableMode.GroupingLevelStructure && viewModelPricingEngine.CanEditField(LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.PricingFields.MarkupPricePerUnit));

                        // Computed afresh: a grand total in a permitted view mode, or a cell where
                        // canEditMarkup holds, and in both cases the view model must grant lock
                        // permission.
                        canEdit = ((isTotalCell && canLockUnlock) || canEditMarkup) && viewModel.HasLockUnlockPermission;

                        break;
                    case "ContractPricePerNominalVolume":
                    case "ContractPricePerLinealLength":
                    case "ContractPricePerArea":
                        // Per-unit contract prices are not editable on the grand total or when the
                        // cell covers more than one distinct OptionId.
                        canEdit &= !isTotalCell && !HasEmptyOptions(viewModel, cellsAreaItem, true);
                        break;
                    case "TotalContractPrice":
                    case "TotalPrice":
                        // The engine also decides per field, given the view model's order
                        // transaction.
                        canEdit &= !HasEmptyOptions(viewModel, cellsAreaItem, true) && viewModelPricingEngine.CanEditField(pricingFieldEnum, (IPriceableTransaction)viewModel.OrderTransaction);
                        break;
                    default:
                        canEdit &= !HasEmptyOptions(viewModel, cellsAreaItem, false);
                        break;
                }
            }
            return canEdit;
        }
        
        /// <summary>
        /// Only when the view model reports empty options does this collect distinct non-null
        /// OptionId values from the cell's drill-down rows; otherwise the set stays empty and the
        /// result is false. Without checkForMultipleStructures any value gives true; with it more
        /// than one is needed. Rows with OptionIds A, A and null give {A}: true in the first mode,
        /// false in the second.
        /// </summary>
        private bool HasEmptyOptions(OptionPricingTableViewModel viewModel, CellsAreaItem cellsAreaItem, bool checkForMultipleStructures)
        {
            HashSet<Guid> structuresWithOptions = new HashSet<Guid>();

            if (viewModel.HasEmptyOptions)
            {
                var pivotCellDataSource = cellsAreaItem.PivotGrid.CreateDrillDownDataSource(cellsAreaItem.ColumnIndex, cellsAreaItem.RowIndex);
                if (pivotCellDataSource != null)
                {
                    for (int i = 0; i < pivotCellDataSource.RowCount; i++)
                    {
                        Guid? optionId = (Guid?)pivotCellDataSource[i]["OptionId"];
                        if (optionId.HasValue)
                        {
                            structuresWithOptions.Add(optionId.GetValueOrDefault());
                        }
                    }
                }
            }

            if (!checkForMultipleStructures)
            {
                return structuresWithOptions.Any();
            }

            return structuresWithOptions.Count > 1;
        }

        /// <summary>
        /// Returns the name of the row-area field just before the given one; null when it is first
        /// or absent, since IndexOf then gives 0 or -1.
        /// </summary>
        private string GetPreviousPivot(PivotGridControl pivotGrid, PivotGridField pivotGridField)
        {
            var pivotGridFields = pivotGrid.GetFieldsByArea(FieldArea.RowArea);
            int index = pivotGridFields.IndexOf(pivotGridField);
            if (index <= 0)
            {
                return null;
            }

            return pivotGridFields[index - 1].FieldName;
        }

        /// <summary>
        /// True when the field is the first row-area field, or the second when the first is an
        /// option field. Row area [OptionCode, ItemType] makes ItemType valid; [Category, ItemType]
        /// does not.
        /// </summary>
        private bool IsValidPivotPosition(PivotGridControl pivotGrid, string fieldName)
        {
            var pivotGridFields = pivotGrid.GetFieldsByArea(FieldArea.RowArea);
            string primaryPivot = pivotGridFields.Any() ? pivotGridFields[0].FieldName : null;
            string secondaryPivot = pivotGridFields.Count() > 1 ? pivotGridFields?[1].FieldName : null;
            return fieldName == primaryPivot || (_optionConfigurations.Contains(primaryPivot) && secondaryPivot == fieldName);
        }
    }
}

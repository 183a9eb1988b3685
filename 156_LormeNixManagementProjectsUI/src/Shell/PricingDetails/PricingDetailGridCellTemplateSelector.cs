/*
 * Chooses the DataTemplate for each pricing pivot grid cell: read-only or editable numeric, or a
 * read-only or editable checkbox for IsPriceLocked. SelectTemplate maps the cell's field to a
 * PricingFields value and asks CanEditCell whether the cell may be edited. It combines that answer
 * with the manage-pricing permission and looks up the pair in the template table. CanEditCell
 * applies three layers of checks: the cell's row grouping, the rows behind the cell from a
 * drill-down, and per-field rules on structure items and the pricing engine.
 */
using DevExpress.Xpf.PivotGrid;
using DevExpress.Xpf.PivotGrid.Internal;
using DevExpress.XtraPivotGrid.Data;
using LormeNix.Fusion.Resources;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Management.Projects.UI.Shell.PricingDetails
{
    internal class PricingDetailGridCellTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Keys pair a field name with whether the cell is editable. Any pair not listed, such as
        /// (TotalPrice, false), falls back to the read-only numeric template.
        /// </summary>
        private readonly IDictionary<Tuple<string, bool>, string> _templates;
        /// <summary>
        /// Row fields that group by structure. They are accepted as the first grouping, and they
        /// let ItemType count as valid when it comes second under one of them.
        /// </summary>
        private readonly IEnumerable<string> _structureConfigurations;
        private readonly IEnumerable<string> _editableConfigurations;
        /// <summary>
        /// Resource keys resolved with FindResource on the cell. If a key is missing, FindResource
        /// throws instead of returning null.
        /// </summary>
        private readonly string _readOnlyNumericTemplate = "_readOnlyNumericDataTemplate";
        private readonly string _editableNumericTemplate = "_editableNumericDataTemplate";
        private readonly string _readOnlyCheckBoxTemplate = "_readOnlyCheckBoxDataTemplate";
        private readonly string _editableCheckBoxTemplate = "_editableCheckBoxDataTemplate";

        public PricingDetailGridCellTemplateSelector()
        {
            _templates = new Dictionary<Tuple<string, bool>, string>
            {
                { Tuple.Create(nameof(PricingFields.MarkupPercent), true), _editableNumericTemplate },
                { Tuple.Create(nameof(PricingFields.DiscountPercent), true), _editableNumericTemplate },
                { Tuple.Create(nameof(PricingFields.MarginPercent), true), _editableNumericTemplate },
                { Tuple.Create(nameof(PricingFields.ContractPricePerNominalVolume), true), _editableNumericTemplate },
                { Tuple.Create(nameof(PricingFields.ContractPricePerLinealLength), true), _editableNumericTemplate },
                { Tuple.Create(nameof(PricingFields.ContractPricePerArea), true), _editableNumericTemplate },
                { Tuple.Create(nameof(PricingFields.MarkupAmountPerWorkUnit), true), _editableNumericTemplate },
                { Tuple.Create(nameof(PricingFields.TotalContractPrice), true), _editableNumericTemplate },
                { Tuple.Create(nameof(PricingFields.TotalPrice), true), _editableNumericTemplate },
                { Tuple.Create(nameof(PricingDetailContext.IsPriceLocked), false), _readOnlyCheckBoxTemplate },
                { Tuple.Create(nameof(PricingDetailContext.IsPriceLocked), true), _editableCheckBoxTemplate },
            };

            _structureConfigurations = new List<string>
            {
                nameof(PricingDetailContext.StructureReference),
                nameof(PricingDetailContext.StructureName),
                nameof(PricingDetailContext.StructureCategory),
                nameof(PricingDetailContext.JobName)
            };

            // The row groupings whose cells may become editable: item type, item name, category,
            // and the structure groupings.
            _editableConfigurations =
                new List<string> { nameof(PricingDetailContext.ItemType), nameof(PricingDetailContext.ItemName), nameof(PricingDetailContext.Category) }
                    .Concat(_structureConfigurations);
        }

        /// <summary>
        /// Returns null when the container is not a FrameworkElement, the item is not a
        /// CellsAreaItem, or the grid's DataContext is not a PricingDetailsViewModel.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate result = null;

            if (container is FrameworkElement gridCell)
            {
                if (item is CellsAreaItem cellsAreaItem)
                {
                    PivotGridControl pivotGrid = cellsAreaItem.PivotGrid;

                    if (pivotGrid.DataContext is PricingDetailsViewModel viewModel)
                    {
                        PricingFields pricingField = PricingDetailsView.GetPricingField(cellsAreaItem.Field);
                        // The null check short-circuits, so CanEditCell, which dereferences the
                        // structure, runs only when a structure is loaded.
                        bool canEditCell = viewModel.Structure != null && CanEditCell(viewModel, cellsAreaItem, pivotGrid, pricingField);

                        // Fields with no PricingFields mapping use the raw pivot field name; this
                        // is how IsPriceLocked reaches its checkbox entries.
                        string templateName = pricingField == PricingFields.None ? cellsAreaItem.Field.FieldName : pricingField.ToString();

                        // Example: CanEditCell allows TotalPrice but the user lacks manage
                        // pricing. The key becomes (TotalPrice, false), which is not in the table,
                        // so the cell gets the read-only numeric template. IsPriceLocked checks
                        // its lock permission inside CanEditCell, but it still needs this
                        // permission as well.
                        bool hasAllPermissions =
                            viewModel.HasManagePricingPermission &&
                            canEditCell;

                        if (!_templates.TryGetValue(Tuple.Create(templateName, hasAllPermissions), out string selectedTemplate))
                        {
                            selectedTemplate = _readOnlyNumericTemplate;
                        }

                        result = (DataTemplate)gridCell.FindResource(selectedTemplate);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Expects viewModel.Structure to be non-null. Returns false unless every applicable check
        /// passes.
        /// </summary>
        private bool CanEditCell(PricingDetailsViewModel viewModel, CellsAreaItem cellsAreaItem, PivotGridControl pivotGrid, PricingFields pricingField)
        {
            bool result = false;

            // This is the row field of the cell's own level, which is not always the grid's first
            // row field. It is an empty string when there is no row field, so that case never
            // matches an editable grouping.
            string primaryPivot = cellsAreaItem.Item.RowField?.FieldName ?? string.Empty;
            // A cell with neither a row field nor a column field is treated as the grand total
            // row. It skips the grouping check.
            bool isGrandTotalRow = cellsAreaItem.Item.RowField == null && cellsAreaItem.Item.ColumnField == null;

            if ((viewModel.PricingDetailContexts.Any() && _editableConfigurations.Contains(primaryPivot)) || isGrandTotalRow)
            {
                // Builds the source rows behind this cell; the checks below inspect them.
                PivotDrillDownDataSource drill = pivotGrid.CreateDrillDownDataSource(cellsAreaItem.ColumnIndex, cellsAreaItem.RowIndex);

                if (drill != null)
                {
                    // Base result: the drill-down has rows and its first row is not price-locked.
                    // The checks below are ANDed onto it, except in the IsPriceLocked case.
                    result = IsGridEmpty(drill);

                    // Check sub-pivot position based on first pivot if multiple pivots are present
                    switch (primaryPivot)
                    {
                        case nameof(PricingDetailContext.Category):
                            // Category is editable only for the miscellaneous item type, grouped
                            // directly under ItemType.
                            result &= CanEditCategoryField(pivotGrid, cellsAreaItem);
                            break;
                        case nameof(PricingDetailContext.ItemType):
                            // ItemType must be the first row field, or the second one under a
                            // structure grouping.
                            result &= IsValidPivotPosition(pivotGrid, primaryPivot);
                            break;
                        case nameof(PricingDetailContext.ItemName):
                            // An ItemName cell must sit at the grid's first row level.
                            result &= CanEditItemNameField(pivotGrid, primaryPivot);
                            break;
                    }

                    // Check pricing fields configuration
                    switch (pricingField)
                    {
                        // Markup Method
                        case PricingFields.MarkupPercent:
                        case PricingFields.MarginPercent:
                            if (!viewModel.PricingEngine.CanEditField(PricingFields.TotalContractPrice, null))
                            {
                                // When the pricing engine forbids editing the total contract price,
                                // markup and margin still keep the earlier lock and grouping checks,
                                // and also need the structure to have items and the first grouping
                                // not to be ItemName.
                                result &= CanEditMarkupMethodField(viewModel.Structure, primaryPivot);
                            }
                            else
                            {
                                result &= CanEditMarkupMethodField(viewModel.Structure, primaryPivot);
                            }
                            break;
                        // Price Per Measurement
                        case PricingFields.ContractPricePerNominalVolume:
                        case PricingFields.ContractPricePerLinealLength:
                        case PricingFields.ContractPricePerArea:
                            // Price-per-measurement fields are never editable on the grand total
                            // row.
                            result &= CanEditPricePerMeasurementField(viewModel.Structure, isGrandTotalRow);
                            break;
                        // Total Price
                        case PricingFields.TotalContractPrice:
                        case PricingFields.TotalPrice:
                            // Needs items, plus the pricing engine's approval for this field given
                            // the structure's order transaction.
                            result &= CanEditTotalPriceField(viewModel, pricingField);
                            break;
                        // Is Price Locked
                        case PricingFields.None:
                            if (cellsAreaItem.Field.FieldName == nameof(PricingDetailContext.IsPriceLocked))
                            {
                                // Assigns rather than ANDs, which drops the base lock check. A row
                                // that is already locked can therefore still get an editable
                                // checkbox.
                                result = CanEditIsPriceLockedField(pivotGrid, viewModel.PricingEngine, isGrandTotalRow, primaryPivot) 
                                    && viewModel.HasLockUnlockPermission
                                    ;
                            }
                            break;
                        // Use default editable configuration
                        default:
                            // Any other mapped pricing field only needs the structure to have
                            // items.
                            result &= StructureHasItems(viewModel.Structure);
                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Example: row fields [StructureName, ItemType, Category]. ItemType is second under a
        /// structure grouping, and the field before Category is ItemType. The ItemType value at
        /// this cell must also contain the misc-items resource text, compared case-insensitively.
        /// </summary>
        private bool CanEditCategoryField(PivotGridControl pivotGrid, CellsAreaItem cellsAreaItem)
        {
            bool isValidPivotPosition = IsValidPivotPosition(pivotGrid, nameof(PricingDetailContext.ItemType));

            PivotGridField itemTypeField = pivotGrid.Fields[nameof(PricingDetailContext.ItemType)];
            // Reads the ItemType value at the same column and row as the cell.
            PivotCellBaseEventArgs structureCell = pivotGrid.GetCellInfo(cellsAreaItem.ColumnIndex, cellsAreaItem.RowIndex);
            string previousPivot = GetPreviousPivot(pivotGrid, pivotGrid.Fields[nameof(PricingDetailContext.Category)]);
            string fieldValue = structureCell.GetFieldValue(itemTypeField)?.ToString();

            bool isValidMiscCategory =
                previousPivot == nameof(PricingDetailContext.ItemType) &&
                fieldValue != null &&
                fieldValue.IndexOf(Resource.PricingDetails_ProductCategoryMiscItems, StringComparison.OrdinalIgnoreCase) >= 0;

            return isValidPivotPosition && isValidMiscCategory;
        }

        /// <summary>
        /// Markup and margin cells need items and must not be grouped by ItemName.
        /// </summary>
        private bool CanEditMarkupMethodField(StructureModel structure, string fieldName) =>
            StructureHasItems(structure) &&
            fieldName != nameof(PricingDetailContext.ItemName);

        private bool CanEditPricePerMeasurementField(StructureModel structure, bool isGrandTotalRow) =>
            !isGrandTotalRow && StructureHasItems(structure);

        /// <summary>
        /// Editable on the grand total row regardless of the engine. Elsewhere, the engine must
        /// allow editing the total contract price, and the cell's row field must be a structure
        /// grouping that is also the grid's first row field.
        /// </summary>
        private bool CanEditIsPriceLockedField(PivotGridControl pivotGrid, IPricingEngine pricingEngine, bool isGrandTotalRow, string fieldName)
        {
            List<PivotGridField> fields = pivotGrid.GetFieldsByArea(FieldArea.RowArea);
            string primaryPivot = fields.Any() ? fields[0].FieldName : null;

            return (pricingEngine.CanEditField(PricingFields.TotalContractPrice, null) &&
                   _structureConfigurations.Any(config => config == fieldName && config == primaryPivot)) ||
                   isGrandTotalRow;
        }

        private bool CanEditItemNameField(PivotGridControl pivotGrid, string fieldName)
        {
            List<PivotGridField> fields = pivotGrid.GetFieldsByArea(FieldArea.RowArea);
            string primaryPivot = fields.Any() ? fields[0].FieldName : null;

            return fieldName == primaryPivot;
        }

        /// <summary>
        /// True only when the drill-down has rows and its first row's IsPriceLocked is false. Later
        /// rows are not checked.
        /// </summary>
        private bool IsGridEmpty(PivotDrillDownDataSource drill) =>
            GetRowCount(drill) > 0 &&
            !(bool)drill[0][nameof(PricingDetailContext.IsPriceLocked)];

        /// <summary>
        /// An exception from RowCount is treated as zero rows, which makes the cell read-only
        /// instead of failing template selection.
        /// </summary>
        private int GetRowCount(PivotDrillDownDataSource drill)
        {
            try
            {
                return drill.RowCount;
            }
            catch
            {
                return 0;
            }
        }

        private bool CanEditTotalPriceField(PricingDetailsViewModel viewModel, PricingFields pricingField) =>
            StructureHasItems(viewModel.Structure) &&
            viewModel.PricingEngine.CanEditField(pricingField, viewModel.Structure.OrderTransaction);

        /// <summary>
        /// Returns null when the field is the first row field or is not in the row area, because
        /// IndexOf returns -1.
        /// </summary>
        private string GetPreviousPivot(PivotGridControl pivotGrid, PivotGridField pivotGridField)
        {
            List<PivotGridField> fields = pivotGrid.GetFieldsByArea(FieldArea.RowArea);
            int index = fields.IndexOf(pivotGridField);

            if (index <= 0)
            {
                return null;
            }

            return fields[index - 1].FieldName;
        }

        /// <summary>
        /// Example: row fields [StructureReference, ItemType] with ItemType gives true; [Category,
        /// ItemType] gives false. With no row fields, both pivots are null and the result is false.
        /// </summary>
        private bool IsValidPivotPosition(PivotGridControl pivotGrid, string fieldName)
        {
            List<PivotGridField> fields = pivotGrid.GetFieldsByArea(FieldArea.RowArea);

            string primaryPivot = fields.Any() ? fields[0].FieldName : null;
            string secondaryPivot = fields.Count() > 1 ? fields[1].FieldName : null;

            return fieldName == primaryPivot ||
                   (_structureConfigurations.Contains(primaryPivot) && secondaryPivot == fieldName);
        }

        /// <summary>
        /// Counts both regular items and service items.
        /// </summary>
        private bool StructureHasItems(StructureModel structure) =>
            structure.GetAllItems().Any() ||
            structure.GetAllServiceItems().Any();
    }
}

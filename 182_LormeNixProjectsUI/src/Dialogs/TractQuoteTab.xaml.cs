/*
 * A window lists structures and their item quotes in a tree list, and Unity supplies the view
 * model, which is stored as the DataContext for the bindings. On first load the columns are sized
 * to fit their content once. The unbound per-unit price columns are computed from each structure's
 * displayed contract price and its estimated volume, length or area. Editing an item's adjust
 * percentage updates its structure's displayed contract price.
 */
namespace LormeNix.Projects.UI.Dialogs;

using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Xpf.Grid.TreeList;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.Units;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Unity;
using Structure = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure;

public partial class TractQuoteTab : Window
{
    public TractQuoteTab()
    {
        this.InitializeComponent();
        // The handler unsubscribes itself, so fitting runs only on the first Loaded even if the
        // view is later re-added to the visual tree.
        this._treeListView.Loaded += this.BestFitColumns;
    }

    [Dependency]
    public TractQuoteViewModel ViewModel
    {
        get => (TractQuoteViewModel)this.DataContext;
        set => this.DataContext = value;
    }

    /// <summary>
    /// Auto-fits the columns to its content - Only executes once when the tree list control is Loaded-
    /// </summary>
    private void BestFitColumns(object sender, RoutedEventArgs e)
    {
        // This cannot be called within the `Loaded` event. Call dispatcher to queue the actions after the `Loaded` event.
        this.Dispatcher.BeginInvoke(
            new Action(
                () =>
                {
                    this._treeListView.BestFitColumns();
                }));

        this._treeListView.Loaded -= this.BestFitColumns;
    }

    private void CustomUnboundColumnData(object sender, TreeListUnboundColumnDataEventArgs e)
    {
        if (e.Node.Content is StructureTractModel structure)
        {
            var structureData = structure.Entity as Structure;

            // Structures new to the quote get no per-unit value, so e.Value stays unset.
            if (e.Column == this._contractPricePerNominalVolumeColumn && !structure.IsNewToQuote)
            {
                // The estimate is converted to the user's display unit before dividing. A zero
                // quantity gives zero instead of dividing by zero: a price of 1200 over 40 units
                // shows 30.
                var volume = UnitsAPI.ConvertToExternal<VolumeMeasurementUnit, double>(
                    (double)structureData.EstimatedNominalVolume,
                    ProductPropertyMeasurementUnitHelper.GetVolumeUnit());
                e.Value = volume != 0 ? structure.DisplayedContractPrice / (decimal)volume : decimal.Zero;
            }
            else if (e.Column == this._contractPricePerLinealLengthColumn && !structure.IsNewToQuote)
            {
                var length = UnitsAPI.ConvertToExternal<LengthMeasurementUnit, double>(
                    (double)structureData.EstimatedLinealLength,
                    ProductPropertyMeasurementUnitHelper.GetLengthUnit());
                e.Value = length != 0 ? structure.DisplayedContractPrice / (decimal)length : decimal.Zero;
            }
            else if (e.Column == this._contractPricePerAreaColumn && !structure.IsNewToQuote)
            {
                var area = UnitsAPI.ConvertToExternal<AreaMeasurementUnit, double>(
                    (double)structureData.EstimatedArea,
                    ProductPropertyMeasurementUnitHelper.GetAreaUnit());
                e.Value = area != 0 ? structure.DisplayedContractPrice / (decimal)area : decimal.Zero;
            }
        }
    }

    private void AdjustPercentageChanged(object sender, DataTransferEventArgs e)
    {
        Foundation.UI.Controls.AlmedexTextBox textbox = e.Source as Foundation.UI.Controls.AlmedexTextBox;

        if (textbox != null)
        {
            if (textbox.DataContext is ItemQuoteModel changedItem)
            {
                // Percentages are stored as fractions, so adding 1 turns them into multipliers:
                // 0.1 becomes 1.1.
                decimal previousAdjustPercentage = changedItem.PreviousAdjustPercentage + 1;
                decimal adjustPercentage = changedItem.AdjustPercentage + 1;

                // Only activated items affect the structure's total.
                if (changedItem.IsActivated)
                {
                    StructureTractModel structureTractModel = this.ViewModel.GetStructureTractModelForItemQuoteModel(changedItem);
                    // The old rounded-up adjusted price is removed and the new one added, so other
                    // items' contributions stay untouched. With a sell price of 99.5 and a change
                    // from 0 to 0.1, 100 is removed and 110 (ceiling of 109.45) is added, a net
                    // change of +10.
                    structureTractModel.DisplayedContractPrice -= Math.Ceiling(changedItem.OriginalSellPrice * previousAdjustPercentage);
                    structureTractModel.DisplayedContractPrice += Math.Ceiling(changedItem.OriginalSellPrice * adjustPercentage);
                }
            }
        }
    }

    private void ToggleIsActivated(object sender, MouseButtonEventArgs e)
    {
        if (sender is CheckBox checkBox)
        {
            if (checkBox.Command != null)
            {
                // Runs the bound command on the mouse event and marks it handled so it stops
                // routing. Nothing happens when no command is bound.
                checkBox.Command.Execute(checkBox.CommandParameter);
                e.Handled = true;
            }
        }
    }
}

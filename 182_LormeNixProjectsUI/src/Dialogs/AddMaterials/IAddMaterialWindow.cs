/*
 * Contract for the Add Material dialog view. It exposes the dialog's view model and lets callers
 * toggle quick-entry mode, move focus between input fields and the apply button, and size controls
 * for add versus edit mode. It raises events when the window is closing or when a quick-entry
 * cycle finishes.
 */
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Projects.UI.Events;
using System;
using System.ComponentModel;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public interface IAddMaterialWindow : IDialog, IClosableWindow
    {
        #region Methods

        void ToggleQuickEntryMode(bool isInQuickEntryMode);
        void FocusOnCategory();
        void FocusOnMaterial();
        void FocusOnLabel();
        void FocusOnActualMeasurement();
        void FocusOnStockLength();
        void FocusOnApplyButton(FocusApplyButtonEventArgs args);
        void FocusOnStandardItemList(bool moveFocusToNextItem = false);
        void FocusOnTotalQuantity();
        void RaiseLostFocusEvent();
        void SetWindowControlSizesForMode(bool inAddMode, bool isEditingIndividualItem);

        #endregion

        #region Events

        /// <summary>
        /// As a CancelEventHandler, a subscriber can set Cancel to keep the window open.
        /// </summary>
        event CancelEventHandler Closing;
        event EventHandler QuickEntryCycleComplete;

        #endregion

        #region Properties

        AddMaterialViewModel ViewModel { get; }

        #endregion
    }
}

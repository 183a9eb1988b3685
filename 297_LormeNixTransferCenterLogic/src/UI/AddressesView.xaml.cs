/*
 * Code-behind for the addresses grid view, which Unity fills by injecting an AddressesViewModel as
 * the DataContext. When the view loads, it restores the saved grid layout from a settings subgroup
 * nested under the defaults group. It also asks the user what to do with unsaved edits before a
 * product change goes ahead.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Controls;
using LormeNix.TransferCenter.Logic.UISettings;
using Unity;

namespace LormeNix.TransferCenter.Logic.UI;

/// <summary>
/// Interaction logic for AddressesView.xaml
/// </summary>

// Excluded from code coverage analysis because this class contains no logic itself.

[ExcludeFromCodeCoverage]
[AddressesView.PersistsSettings]
public partial class AddressesView {
  /// <summary>
  /// Registers the grid under the DefaultsView group's "Addresses" subgroup, which is the same path
  /// OnLoaded passes to ApplySettings, so the two must stay in step.
  /// </summary>
  private class PersistsSettingsAttribute : SupportsSettingsPersistenceAttribute {
    internal override void RegisterUISettings(SettingsGroup group) {

      SettingsGroup addressSubGroup = group.RegisterKnownSubGroupId(DefaultsView.SettingsGroupName)
        .RegisterKnownSubGroupId(SettingsGroupName);
      GridSettings.RegisterKnownItem(addressSubGroup, nameof(_addressesGrid), "0");
    }

  }

  public AddressesView() {
    InitializeComponent();
    Loaded += OnLoaded;
  }

  [Dependency]
  internal AddressesViewModel ViewModel {
    get => DataContext as AddressesViewModel;
    set => DataContext = value;
  }

  private static string SettingsGroupName {
    get => "Addresses";
  }

  private void OnLoaded(object sender, RoutedEventArgs e) {
    var uiApplier = new UISettingsApplier(this);
    uiApplier.ApplySettings(_addressesGrid,
      DefaultsView.SettingsGroupName, SettingsGroupName);
  }

  /// <summary>
  /// Only prompts when there are unsaved changes. Yes saves, and cancels the product change if
  /// OnSave left Cancel set (a validation error or a service exception). No just clears HasChanges
  /// so the change goes ahead. Cancel keeps the current product.
  /// </summary>
  private void Product_EditValueChanging(object sender, EditValueChangingEventArgs e) {
    if (ViewModel.HasChanges) {
      switch (ViewModel.LinkGateway.UIService.ShowConfirmDialog(null, Properties.Resources.UnsavedChangesDetected,
        SharedTypes.Properties.Resources.TransferCenterDisplayName,
        MessageBoxEx.MessageBoxExButton.YesNoCancel)) {
        case MessageBoxEx.ResultValue.Yes:
          var validationArgs = new System.ComponentModel.CancelEventArgs();
          ViewModel.OnSave(validationArgs);
          e.IsCancel = validationArgs.Cancel;
          break;
        case MessageBoxEx.ResultValue.No:
          ViewModel.HasChanges = false;
          break;
        case MessageBoxEx.ResultValue.Cancel:
          e.IsCancel = true;
          break;
      }
    }
    // The event is marked handled in every case, including when nothing was unsaved.
    e.Handled = true;
  }
}

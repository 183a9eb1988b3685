namespace LormeNix.Reporting.Helper.ReportEngine {
  using ActiproSoftware.Windows.Controls.Ribbon.Controls;
  using System.Collections.Generic;
  using System.Windows;

  using IInteractiveCri = LormeNix.Reporting.ReportEngine.CustomReportItems.IInteractiveCri;

  /// <summary>
  /// Interface for working with Actipro controls.
  /// </summary>
  public interface IActiproInteractiveCri : IInteractiveCri {
    #region Methods
    /// <summary>
    /// Creates an object for user interaction.
    /// Called when a user chooses to modify data for a report/CRI - not meant to be persistent.
    /// Also called when print preview is reading settings changed by the user. 
    /// </summary>
    /// <param name="extents">The recommended height and width of the user interface object.</param>
    /// <param name="reportingControls">Controls for opening and printing associated report.</param>
    /// <param name="contextRibbonTabs">Context drive ribbon tabs for the user interface.</param>
    /// <returns>Returns FrameworkElement representing the UI for the item.</returns>
    FrameworkElement CreateUI(Size extents, IEnumerable<Group> reportingControls, out IEnumerable<Tab> contextRibbonTabs);

    /// <summary>
    /// Given a user interface resulting from CreateUI, saves its values to this instance.
    /// </summary>
    /// <param name="ui">A UI produced from a prior call to CreateUI.</param>
    void SaveState(FrameworkElement ui);
    #endregion
  }
}

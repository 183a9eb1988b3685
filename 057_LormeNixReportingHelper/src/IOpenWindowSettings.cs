namespace LormeNix.Reporting.Helper {
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Interface for accessing Open Window settings.
  /// </summary>
  public interface IOpenWindowSettings {
    #region Properties
    /// <summary>
    /// Gets a value, that is the type of item that should be reported on.
    /// </summary>
    ReportingItemType ReportingTypeSelection { get; }

    /// <summary>
    /// Gets a list of Guids representing the selected categories.
    /// </summary>
    IList<Guid> SelectedCategoryIds { get; }

    #endregion
  }
}

/*
 * Declares a tracking tab whose restrictor and resubmittal columns are shown or hidden
 * independently.
 */
namespace LormeNix.Projects.UI.Shared.Tracking
{
  using System;

  public interface ITrackingTab
  {
    void SetRestrictorColumn(Boolean isColumnVisible);
    void SetResubmittalColumn(Boolean isColumnVisible);
  }
}

/*
 * Flag enums name the drawable parts (lines, label, handle) of polygon trays and ordinary trays;
 * each member pairs a localized display name with either the view types it may be drawn in or a
 * text switch category.
 */
using System;
using System.Drawing.Design;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.LocalizedStrings;

namespace Daldaren.Entity
{
  /// <summary>
  /// Contains all the possible lines contained within a polygon tray entity.
  /// </summary>
  [Flags]
  public enum PolygonTrayLineID
  {
    /// <summary>
    /// Drawn in plan, both XY plane directions and non-interactive 3D; the ceiling and base lines
    /// share this view set and name.
    /// </summary>
    [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.IDS_PolygonTrayLine)]
    [ValidViewType(ViewType.Plan | ViewType.PlaneXYPositive | ViewType.PlaneXYNegative | ViewType.View3DNonInteractive)]
    TrayLine = 9,
    [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.IDS_PolygonTrayLine)]
    [ValidViewType(ViewType.Plan | ViewType.PlaneXYPositive | ViewType.PlaneXYNegative | ViewType.View3DNonInteractive)]
    TrayCeilingLine = 10,
    [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.IDS_PolygonTrayLine)]
    [ValidViewType(ViewType.Plan | ViewType.PlaneXYPositive | ViewType.PlaneXYNegative | ViewType.View3DNonInteractive)]
    TrayBaseLine = 12,

    /// <summary>
    /// Grouped by text switch category instead of a view-type limit.
    /// </summary>
    [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.IDS_PolygonTrayLine)]
    [SwitchCategory(SwitchCategory.CategoryText, SwitchSubCategory.SubcategoryNone)]
    TrayLabel = 8,
    /// <summary>
    /// Restricted to plan view, with its own handle display name.
    /// </summary>
    [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.IDS_PolygonTrayHandle)]
    [ValidViewType(ViewType.Plan)]
    TrayHandle = 16
  }

  /// <summary>
  /// Contains all the possible lines contained within a tray entity.
  /// </summary>
  [Flags]
  public enum TrayLineID
  {
    /// <summary>
    /// Same view set as polygon tray lines, but the tray-specific name.
    /// </summary>
    [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.IDS_TrayLine)]
    [ValidViewType(ViewType.Plan | ViewType.PlaneXYPositive | ViewType.PlaneXYNegative | ViewType.View3DNonInteractive)]
    TrayLine = 5,
    [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.IDS_TrayLine)]
    [SwitchCategory(SwitchCategory.CategoryText, SwitchSubCategory.SubcategoryNone)]
    TrayLabel = 4,
    /// <summary>
    /// Like the polygon tray handle, shown only in plan view.
    /// </summary>
    [LormeNix.DisplayProperties.LocDisplayName(Strings.ID.IDS_TrayHandle)]
    [ValidViewType(ViewType.Plan)]
    TrayHandle = 8
  }
}

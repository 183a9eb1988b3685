using System;
using Daldaren.LocalizedStrings;
using Daldaren.Persistence;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  /// <summary>
  /// Identity of drawing lines of Repair Truss drawing
  /// </summary>
  [System.Flags]
  public enum RepairTrussLineID
  {
    /// <summary>
    /// Gusset of the repair.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutGussetLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOnByDefault]
    Gusset = 0x1,

    /// <summary>
    /// Scab of the repair.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutScabLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOnByDefault]
    Scab = 0x4,

    /// <summary>
    /// The connector itself.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutConnectorLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOffByDefault]
    Connection = 0x8,

    /// <summary>
    /// Failed Gusset of the repair.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutFailedGussetLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOnByDefault]
    FailedGusset = 0x10,

    /// <summary>
    /// Failed Scab of the repair.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutFailedScabLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOnByDefault]
    FailedScab = 0x20,

    /// <summary>
    /// The failed connector itself.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutFailedConnectorLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOffByDefault]
    FailedConnection = 0x40,

    /// <summary>
    /// Spacing line between connectors.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutConnectorNailingLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOffByDefault]
    ConnectionNailing = 0x80,

    /// <summary>
    /// Buffer from the center line of the connector.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutConnectorBufferLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOffByDefault]
    ConnectionBuffer = 0x100,

    /// <summary>
    /// Inactive Gusset of the repair.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutInactiveGussetLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOnByDefault]
    InactiveGusset = 0x200,

    /// <summary>
    /// Inactive Scab of the repair.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutInactiveScabLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOnByDefault]
    InactiveScab = 0x400,

    /// <summary>
    /// Inactive connector itself.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.RepairLayoutInactiveConnectorLine)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    [SwitchOffByDefault]
    InactiveConnection = 0x800,

    /// <summary>
    /// Background of the elevation.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.RepairElevationView)]
    [LocDisplayName(Strings.ID.ElevationRepairBackground)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.RepairItems)]
    ElevationRepairBackGround = 0x1000,

    /// <summary>
    /// Repair Label
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [SwitchCategory(SwitchCategory.Additional, SwitchSubCategory.SubcategoryNone)]
    [LocDisplayName(Strings.ID.RepairLayoutDrawingLabel)]
    RepairLabel = 0x2000,

    /// <summary>
    /// Ghost Gusset Id.
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [SwitchCategory(SwitchCategory.Repair, SwitchSubCategory.SubcategoryNone)]
    [LocDisplayName(Strings.ID.GhostGusset)]
    [NoSwitch]
    GhostGusset = 0x4000,
    }
}

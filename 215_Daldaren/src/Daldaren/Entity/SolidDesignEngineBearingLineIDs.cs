/*
 * Names the drawing line used to colour user-created supports, shown in drawing and model views.
 */
using System;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  /// <summary>
  /// Marked as flags, so the single value 0x2 can be OR-ed with other bits; NoSwitch keeps it off
  /// the display switches.
  /// </summary>
  [Flags]
  public enum SolidDesignEngineBearingLineIDs
  {
    #region Bearing Line IDs
    /// <summary>
    /// line for color the supports
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.UserCreatdSupportsColor)]
    [NoSwitch]
    UserCreatedSupportsColor = 0x2,
    #endregion
  }
}

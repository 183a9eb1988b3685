using System;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  /// <summary>
  /// Flags enum, so each member must keep a distinct single bit; values run from 0x2 through 0x400
  /// and bit 0x1 is left unused. For example, Supports | UserLoads | SystemLoads combines to 0xE.
  /// Members marked NoColor have a display switch but no color setting. The four masks from 0x80 to
  /// 0x400 are NoSwitch, so they are always drawn in the Drawing and ModelView types and cannot be
  /// toggled. UserCreatedSupportsSwitch shares its display-name string with
  /// UserCreatedSupportsColor in SolidDesignEngineBearingLineIDs, and both enums use 0x2, so the
  /// two types must never be cast to one another. NonModeledMemberSwitchMask is described as Span
  /// Loads in its summary, but the name and display string refer to non-modeled members; rely on
  /// the name and string, not the summary. A new member needs the next free bit, 0x800, so that it
  /// does not overlap any existing combination.
  /// </summary>
  [Flags]
  public enum SolidDesignEngineLinearFramingLineIDs
  {
    #region Linear Framing Line IDs

    /// <summary>
    /// Supports
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.Supports)]
    Supports		 										= 0x2,

    /// <summary>
    /// Point Loads
    /// </summary>
    [NoColor]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.UserLoads)]
    UserLoads		 										= 0x4,

    /// <summary>
    /// Span Loads
    /// </summary>
    [NoColor]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.SystemLoads)]
    SystemLoads		 										= 0x8,

    /// <summary>
		/// Design Summary
    /// </summary>
    [NoColor]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.DesignSummary)]
    DesignSummary		 								= 0x10,

    /// <summary>
    /// Supports
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.UserCreatdSupportsColor)]
    [NoColor]
    UserCreatedSupportsSwitch		 						= 0x20,

    /// <summary>
    /// Span Loads
    /// </summary>
    [NoColor]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.NonModeledMemberSwitchMask)]
    NonModeledMemberSwitchMask		 					= 0x40,
    
    /// <summary>
    /// Mask on the front side
    /// </summary>
    [NoSwitch]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.FrontSideMask)]
    FrontSideMask                                       = 0x80,

    /// <summary>
    /// Mask on the back side
    /// </summary>
    [NoSwitch]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.BackSideMask)]
    BackSideMask                                        = 0x100,

    /// <summary>
    /// Mask on the flange
    /// </summary>
    [NoSwitch]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.FlangeMask)]
    FlangeMask                                          = 0x200,


    /// <summary>
    /// Mask on the web.
    /// </summary>
    [NoSwitch]
    [ValidViewType(Daldaren.Shared.ViewType.Drawing | Daldaren.Shared.ViewType.ModelView)]
    [LocDisplayName(Strings.ID.WebMask)]
    WebMask                                             = 0x400,

    #endregion

    // Part 087: the four framing line colours of a non-modelled solid, and the point additional
    // products are aligned to.
    FramingLineRed                                      = 0x800,
    FramingLineGreen                                    = 0x1000,
    FramingLineBlue                                     = 0x2000,
    FramingLineYellow                                   = 0x4000,
    AdditionalProductAlignmentPoint                     = 0x8000,
  }
}

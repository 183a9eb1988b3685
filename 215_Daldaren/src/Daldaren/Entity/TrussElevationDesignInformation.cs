using System;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Persistence;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
  /// <summary>
  /// Switchable truss design information for the elevation display
  /// </summary>
  [Flags]
  public enum TrussElevationDesignInformation
  {
    #region design items in loaded elevation

    /// <summary>
    /// Display the governing design values on the elevatoin, not just the ones in own drawing
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.LoadDiagramMaxLoadValue)]
    TrussDesignMaxDesignValues = 0x1,

    /// <summary>
    /// Display CE design info on the elevatiuon
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.LoadMemberMaterials)]
    TrussDesignMemberMaterials = 0x2,

    /// <summary>
    /// Display design reactions on the drawing
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.LoadUnskewedReactions)]
    TrussDesignReactionValues = 0x4,

    /// <summary>
    /// Display sheathing information on the drawing
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.LoadSheathingInformation)]
    TrussDesignSheathingInformation = 0x8,

    /// <summary>
    /// Display member connection forces on the drawing
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [SwitchCategory(SwitchCategory.Additional, SwitchSubCategory.ConnectionForces)]
    [LocDisplayName(Strings.ID.MemberConnectionForces)]
    TrussDesignConnectionForces = 0x10,

    /// <summary>
    /// Display member bevel note on the drawing
    /// </summary>
    [ValidViewType(Daldaren.Shared.ViewType.Drawing)]
    [LocDisplayName(Strings.ID.SchematicMemberBevelNote)]
    TrussDesignMemberBevelNote = 0x20,

    #endregion
  }
}

/*
 * Defines the defaults for strip bracing labels on elevations. The parameterless constructor
 * applies them by calling InitializeDefaultValues, which lets the base class set its own defaults
 * first and then replaces the font, symbol, template, pinning, wall side, offset and sequence
 * flag. The copy and deserialization constructors skip these defaults and leave all values to the
 * base class.
 */
using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Runtime.Serialization;
using DbManager;
using Geometry.Entities;
using LormeNix.Security.Licensing;
using Daldaren.Components.Wall.Properties;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.Mathematics;
using Daldaren.Shared.Components.Wall;
using static Daldaren.Shared.Units;
namespace Daldaren.Shared.DisplayProperties
{
  ///-----------------------------------------------------------------------------
  /// Namespace     : Daldaren.Shared.DisplayProperties
  /// Class         : ElevationStripBracingLabelSettings
  /// <summary>
  /// Contains information for Elevation Strip Bracing labeling. A new label is published for 
  /// every time this piece of information changes.
  /// </summary>
  ///-----------------------------------------------------------------------------
  [Serializable]
  public class ElevationStripBracingLabelSettings : WallComponentLabelSettings
  {
    #region Construction
    public ElevationStripBracingLabelSettings() : base()
    {
      // Runs after base(), so for a new instance these defaults are the last values assigned.
      InitializeDefaultValues();
    }
    /// <summary>
    /// Values come from props through the base copy constructor, and defaults are not applied
    /// again, so a copy keeps the source's settings.
    /// </summary>
    public ElevationStripBracingLabelSettings(ElevationStripBracingLabelSettings props)
      : base(props)
    {
    }
    #endregion

    public override void InitializeDefaultValues()
    {
      // Base defaults run first so that each assignment below overrides them.
      base.InitializeDefaultValues();
      // Text height is 4 inches, converted to internal distance units by the default units
      // factory.
      Font = new OptiFont("Arial", UnitsFactory.DefaultInstance.DistanceToInternal(4.0f, LengthUnits.Inches));
      this.Symbol = LabelSymbol.None;
      this.SuppressLabels = false;
      // The template is "SB" followed by the incremental sequence token.
      this.Template = "SB" + InternalLabelingConstants.IncrementalSequence;
      IsPinned = false;
      LabelWallSide = ComponentLabelWallSide.Left;
      // The label offset is 1.25 inches, converted to internal units.
      LabelOffsetDist = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1.25f, Daldaren.Shared.Units.LengthUnits.Inches);
      MustUseIncrementalSequence = false;
    }

    #region Serialization Members
    /// <summary>
    /// Deserialization constructor; the base class restores all values.
    /// </summary>
    protected ElevationStripBracingLabelSettings(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    #endregion
  }
}

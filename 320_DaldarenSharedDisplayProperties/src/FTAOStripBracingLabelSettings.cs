/*
 * Defines the defaults for FTAO strip bracing labels. They match the elevation strip bracing
 * settings except for the template prefix. A new instance gets its defaults from
 * InitializeDefaultValues, which applies the base defaults and then sets the font, symbol,
 * template, pinning, wall side, offset and sequence flag. The copy and deserialization
 * constructors rely only on the base class and do not apply defaults.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Runtime.Serialization;

using DbManager;

using Geometry.Entities;
using Geometry.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.Mathematics;
using Daldaren.Shared.Components.Wall;
using static Daldaren.Shared.Units;
using Daldaren.Components.Wall.Properties;
namespace Daldaren.Shared.DisplayProperties
{
  ///-----------------------------------------------------------------------------
  /// Namespace     : Daldaren.Shared.DisplayProperties
  /// Class         : FTAOStripBracingLabelSettings
  /// <summary>
  /// Contains information for FTAO Strip Bracing labeling. A new label is published for 
  /// every time this piece of information changes.
  /// </summary>
  ///-----------------------------------------------------------------------------
  [Serializable]
  public class FTAOStripBracingLabelSettings : WallComponentLabelSettings
  {
    #region Construction
    public FTAOStripBracingLabelSettings()
      : base()
    {
      // Applied after base(), so these values replace whatever the base constructor left.
      InitializeDefaultValues();
    }

    /// <summary>
    /// Copies through the base constructor without calling InitializeDefaultValues, so values from
    /// props are kept.
    /// </summary>
    public FTAOStripBracingLabelSettings(FTAOStripBracingLabelSettings props)
      : base(props)
    {
    }

    #endregion

    public override void InitializeDefaultValues()
    {
      // Must stay first: otherwise the base call would overwrite the values set below.
      base.InitializeDefaultValues();
      // A 4-inch font height, converted into internal units.
      Font = new OptiFont("Arial", UnitsFactory.DefaultInstance.DistanceToInternal(4.0f, LengthUnits.Inches));
      this.Symbol = LabelSymbol.None;
      this.SuppressLabels = false;
      // The label template is the "DB" prefix plus the incremental sequence token.
      this.Template = "DB" + InternalLabelingConstants.IncrementalSequence;
      IsPinned = false;
      LabelWallSide = ComponentLabelWallSide.Left;
      // The offset distance is 1.25 inches, converted to internal units.
      LabelOffsetDist = Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1.25f, Daldaren.Shared.Units.LengthUnits.Inches);
      MustUseIncrementalSequence = false;
    }

    #region Serialization Members
    /// <summary>
    /// Used by deserialization; all value restoring is handled by the base constructor.
    /// </summary>
    protected FTAOStripBracingLabelSettings(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
    #endregion

  }
}

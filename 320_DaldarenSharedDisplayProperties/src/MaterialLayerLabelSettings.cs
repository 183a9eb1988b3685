/*
 * Material layer label settings that apply their own defaults only when built with no arguments,
 * while copying and deserialization take all values through the base class.
 */
namespace Daldaren.Shared.DisplayProperties
{
  using LormeNix.DisplayProperties;
  using LormeNix.Geometry.Objects;
  using Daldaren.Shared;
  using Daldaren.Shared.DisplayProperties;
  using Daldaren.Interfaces;
  using System;
  using System.Drawing;
  using System.Runtime.Serialization;

  [Serializable]
  public class MaterialLayerLabelSettings : LabelSettingsBase, IPersist, ISerializable
  {
    // Public Constructor(s)
    public MaterialLayerLabelSettings()
      : base()
    {
      InitializeDefaultValues();
    }

    /// <summary>
    /// Skips InitializeDefaultValues, so values come only from the copied settings.
    /// </summary>
    public MaterialLayerLabelSettings(MaterialLayerLabelSettings settings) : base(settings) { }

    // Private Constructor(s)
    private MaterialLayerLabelSettings(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    // Public Method(s)
    public override void InitializeDefaultValues()
    {
      // Base defaults run first so the assignments below take precedence over any the base sets.
      base.InitializeDefaultValues();
      Symbol = LabelSymbol.BracedBracketed;
      Font = new OptiFont("Verdana", 0.2f);
      tmpt = "";
    }
  }
}

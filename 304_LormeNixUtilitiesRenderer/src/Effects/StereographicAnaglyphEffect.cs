using System;

namespace LormeNix.Utilities.Renderer.Effects
{
  /// <summary>3D stereo-anaglyph special effect that is applied to all objects within the scene, including text.</summary>
  public class StereographicAnaglyphEffect : MeshEffect
  {
    private float stereoSeparation;
    private ColorChannels colorChannelLeft;
    private ColorChannels colorChannelRight;



    /// <inheritdoc cref="MeshEffectType"/>
    public override MeshEffectType EffectType { get { return MeshEffectType.Static; } }

    /// <summary>Gets or sets the scalar value to use for stereo separation. Use small numbers; ie. 0.00075 to 0.03.</summary>
    public float StereoSeparation 
    { 
      get { return stereoSeparation; } 
      set 
      {
        stereoSeparation = value; 
        Changed = true;
      } 
    }

    /// <summary>Gets or sets the color channels you wish to visualize for the left eye. Default <see cref="ColorChannels.Red"/>.</summary>
    public ColorChannels ColorChannelLeft
    {
      get { return colorChannelLeft; }
      set
      {
        colorChannelLeft = value;
        Changed = true;
      }
    }

    /// <summary>Gets or sets the color channels you wish to visualize for the right eye. Default <see cref="ColorChannels.Cyan"/>.</summary>
    public ColorChannels ColorChannelRight
    {
      get { return colorChannelRight; }
      set
      {
        colorChannelRight = value;
        Changed = true;
      }
    }

    internal StereographicAnaglyphEffect()
      : base("GlobalEffect_StereoAnaglyph")
    {
    }

    /// <inheritdoc cref="MeshEffect.SetEffectDefaults"/>
    public override void SetEffectDefaults()
    {
      // Default separation is 1, far above the 0.00075 to 0.03 range recommended on the property.
      stereoSeparation = 1f;
      colorChannelLeft = ColorChannels.Red;
      colorChannelRight = ColorChannels.Cyan;
    }

    /// <summary>Defines color channels as bitmasked values.</summary>
    [Flags()]
    public enum ColorChannels
    {
      None   = 0x0000,
      Red    = 0x0001,
      Green  = 0x0002,
      Blue   = 0x0004,
      Alpha  = 0x0008,
      /// <summary>
      /// Cyan is Green | Blue = 0x6, so the default Red (0x1) and Cyan pair covers all three color
      /// channels with no overlap.
      /// </summary>
      Cyan   = Green | Blue,
      Magenta= Red | Blue,
      Yellow = Red | Green,
      All    = Red | Green | Blue | Alpha
    }
  }
}

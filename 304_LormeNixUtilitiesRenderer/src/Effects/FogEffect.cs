using System.Drawing;

namespace LormeNix.Utilities.Renderer.Effects
{
  /// <summary>Fog special effect that is applied only to objects physically drawn within the scene.</summary>
  public class FogEffect : MeshEffect
  {
    private Color fogColor;
    private FogEffectMode fogMode;
    private float fogStart;
    private float fogEnd;
    private float fogDensity;

    /// <inheritdoc cref="MeshEffectType"/>
    public override MeshEffectType EffectType { get { return MeshEffectType.Static; } }

    /// <summary>Gets or sets the fog color.</summary>
    public Color FogColor
    {
      get { return fogColor; }
      set
      {
        fogColor = value;
        // Each setter marks the effect changed so the next render pass picks up the new value.
        Changed = true;
      }
    }

    /// <summary>Gets or sets the formula used to calculate the blending factor for transparency.</summary>
    public FogEffectMode FogMode
    {
      get { return fogMode; }
      set
      {
        fogMode = value;
        Changed = true;
      }
    }

    /// <summary>Gets or sets the starting distance for fade effects using the <see cref="FogEffectMode.Linear"/> method.</summary>
    public float FogStart
    {
      get { return fogStart; }
      set
      {
        fogStart = value;
        Changed = true;
      }
    }

    /// <summary>Gets or sets the stopping distance for fade effects using the <see cref="FogEffectMode.Linear"/> method.</summary>
    public float FogEnd
    {
      get { return fogEnd; }
      set
      {
        fogEnd = value;
        Changed = true;
      }
    }

    /// <summary>Gets or sets the scale of density for fade effects using the <see cref="FogEffectMode.Exponential"/> method.</summary>
    public float FogDensity
    {
      get { return fogDensity; }
      set
      {
        fogDensity = value;
        Changed = true;
      }
    }

    /// <summary>
    /// The base constructor calls SetEffectDefaults before this body runs, so the field values set
    /// by the other constructors take precedence over the defaults.
    /// </summary>
    internal FogEffect()
      : base("GlobalEffect_Fog")
    {
    }

    internal FogEffect(Color color, float start, float end) : this()
    {
      fogColor = color;
      // The linear constructor leaves density at its default 0.333; the exponential one leaves
      // start and end at 10 and 100.
      fogMode = FogEffectMode.Linear;
      fogStart = start;
      fogEnd = end;
    }

    internal FogEffect(Color color, float density) : this()
    {
      fogColor = color;
      fogMode = FogEffectMode.Exponential;
      fogDensity = density;
    }

    /// <inheritdoc cref="MeshEffect.SetEffectDefaults"/>
    public override void SetEffectDefaults()
    { 
      // The base constructor calls this before the derived constructor body runs; it writes the
      // fields directly and does not set Changed.
      fogColor = Color.Gray;
      fogMode = FogEffectMode.Linear;
      fogStart = 10f;
      fogEnd = 100f;
      fogDensity = 0.333f;
    }

    /// <summary>Specifies the calculation method used to adjust the opacity of fog based on distance.</summary>
    public enum FogEffectMode
    {
      /// <summary>
      /// Corrects the ratio of visibility from 100 percent to 0 percent linearly over a specified range. It computes a value from 1 to 0 to be used by the renderer to determine what portion of a source graphic object is visible. For example, if a value of 1 is computed, the source object will be visible 100 percent; if a value of 0.25 is computed, only 25 percent of the source object will be visible.
      /// </summary>
      Linear = 0x00000000,

      /// <summary>
      /// Corrects the ratio of visibility from 100 percent to 0 percent exponentially. If this method is set, the scene must also contain fog density information. For more information, see the D3DRS_FOGDENSITY member of the <b>D3DRENDERSTATETYPE</b> enumerated type. It computes a value from 1 to 0 to be used by the renderer to determine what portion of a source graphic object is visible. For example, if a value of 1 is computed, the source object will be visible 100 percent; if a value of 0.25 is computed, only 25 percent of the source object will be visible.
      /// </summary>
      Exponential = 0x00000001
    }
  }
}

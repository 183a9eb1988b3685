namespace LormeNix.Utilities.Renderer.Effects
{
  /// <summary>Depth bias special effect that is applied only to objects physically drawn within the scene.</summary>
  public class DepthBiasEffect : MeshEffect
  {
    private float depthBufferBias;
    private float slopeScaleAmount;

    /// <inheritdoc cref="MeshEffectType"/>
    public override MeshEffectType EffectType { get { return MeshEffectType.Static; } }

    /// <summary>Gets or sets the multiplier used to determine how much to bring a pixel towards the camera. Use a small negative number.</summary>
    public float DepthBufferBias
    {
      get { return depthBufferBias; }
      set
      {
        depthBufferBias = value;
        Changed = true;
      }
    }

    /// <summary>
    /// <para>
    /// Gets or sets the amount by which to bring a pixel towards the camera when it is approaching the camera, based
    /// on the slope of the rendered primitive face. Use a small negative value.
    /// </para>
    /// <para>
    /// Slope scale depth bias is a hardware rasterizer feature that applies depth bias based on the depth slope of a
    /// polygon. If the polygon is parallel to the near and far clipping planes, there is no depth slope, and the value
    /// used for depth bias is at a minimum. The more slope the polygon has, the higher the value that is applied for
    /// depth bias.  The slope scale depth bias value is multiplied by the depth slope and then added to the depth
    /// buffer bias value to arrive at a final value to use for depth bias.
    /// </para>
    /// <para>
    /// The most accurate way to compute the depth slope of a polygon is to read the values of adjacent pixels from the
    /// depth buffer and compute the partial derivatives in the x and y direction, then take a Euclidean norm of their
    /// results. <em>It is considerably faster</em>, however, to use the largest depth value of one pixel and the
    /// smallest depth value of another pixel in the depth buffer to estimate depth slope. This is normally close enough
    /// to the true depth slope and is how the depth slope is computed in Direct3D software rasterizer and our partner's
    /// Direct3D hardware rasterizers.
    /// </para>
    /// <para>
    /// Computing depth slope from adjacent pixels' depth values is insufficient when rendering lines, as lines by
    /// definition are not two pixels wide. In these cases, use an estimate of the true slope, rather than computing the
    /// actual slope.
    /// </para>
    /// </summary>
    public float SlopeScaleAmount
    {
      get { return slopeScaleAmount; }
      set
      {
        slopeScaleAmount = value;
        Changed = true;
      }
    }

    /// <summary>
    /// Internal instances stay disabled until SetDefaultEffects or a caller sets Enabled.
    /// </summary>
    internal DepthBiasEffect()
      : base("GlobalEffect_DepthBias")
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DepthBiasEffect"/> class.
    /// </summary>
    /// <param name="effectName">The effect name.</param>
    public DepthBiasEffect(string effectName)
        : base(effectName)
    {
      // Named instances start enabled; Enabled also marks the effect changed.
      Enabled = true;
    }

    /// <inheritdoc cref="MeshEffect.SetEffectDefaults"/>
    public override void SetEffectDefaults()
    {
      // Default values; the property comments advise small negative values.
      depthBufferBias = -0.00001f;
      slopeScaleAmount = -1f;
    }
  }
}

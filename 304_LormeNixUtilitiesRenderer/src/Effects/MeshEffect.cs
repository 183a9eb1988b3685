namespace LormeNix.Utilities.Renderer.Effects
{
  /// <summary>Visual appearance modification special effect used to change the appearance of the rendered object.</summary>
  public abstract class MeshEffect
  {
    private string effectID;
    private bool enabled;
    private bool changed;

    /// <summary>Gets the effect type (static or dynamic).</summary>
    public abstract MeshEffectType EffectType { get; }

    /// <summary>Gets the visual appearance effect ID (or name).</summary>
    public string EffectID { get { return effectID; } }


    /// <summary>Gets or sets a boolean value that determines if the effect is currently active on the renderer.</summary>
    public bool Enabled { get { return enabled; } set { enabled = value; changed = true; } }

    /// <summary>Gets or sets a boolean value that determines if the effect has changed since the last render pass.</summary>
    public bool Changed { get { return changed; } set { changed = value; } }


    /// <summary>Returns a mesh to be rendered instead of the default mesh with dynamic modifications.</summary>
    /// <param name="meshEffectArgs">Information about where this effect is being applied.</param>
    /// <returns><see cref="MeshData"/> instance to use instead of the default geometry.</returns>
    public virtual MeshData GetDynamicGeometry(DynamicMeshEffectViewArgs meshEffectArgs)
    {
      return null;
    }

    /// <summary>Resets all member variables back to their default values.</summary>
    public abstract void SetEffectDefaults();

    /// <summary>Initializes a new instance of the <see cref="MeshEffect"/> class.</summary>
    /// <param name="effectNameID">Name to use for the effect. Must be unique across all ID names of custom effects.</param>
    protected MeshEffect(string effectNameID)
    {
      // SetEffectDefaults is virtual and runs before derived constructors, so overrides must not
      // depend on fields that a derived constructor sets.
      effectID = effectNameID;
      SetEffectDefaults();
    }
  }
}

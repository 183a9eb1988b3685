using System;
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.Utilities.Renderer.Effects
{
  /// <summary>Collection of effect objects.</summary>
  public class EffectCollection
  {
    /// <summary>
    /// Built-in effects always exist; only custom effects are added or removed.
    /// </summary>
    private StereographicAnaglyphEffect anaglyphEffect;
    private VolumeClippingEffect        clippingEffect;
    private FogEffect                   fogEffect;
    private DepthBiasEffect             depthBiasEffect;
    private GlobalEffectExclusions      defaultGlobalEffectExclusions;
    private Dictionary<string, MeshEffect> customEffects;


    /// <summary>Gets the stereographic anaglyph effect used during 3D drawing within the render control.</summary>
    public StereographicAnaglyphEffect AnaglyphEffect
    {
      get { return anaglyphEffect; }
    }

    /// <summary>Gets the volume clipping effect used during 3D drawing within the render control.</summary>
    public VolumeClippingEffect ClippingEffect
    {
      get { return clippingEffect; }
    }

    /// <summary>Gets the fog effect used during 3D drawing within the render control.</summary>
    public FogEffect FogEffect
    {
      get { return fogEffect; }
    }

    /// <summary>Gets the global depth bias effect used during 3D drawing within the render control.</summary>
    public DepthBiasEffect DepthBiasEffect
    {
      get { return depthBiasEffect; }
    }

    /// <summary>Gets the default exclusion settings for global effects.</summary>
    public GlobalEffectExclusions DefaultGlobalEffectExclusions
    {
      get { return defaultGlobalEffectExclusions; }
    }


    /// <summary>
    /// Each effect's constructor applies its own defaults, but enabled states are only set by
    /// SetDefaultEffects.
    /// </summary>
    internal EffectCollection()
    {
      anaglyphEffect = new StereographicAnaglyphEffect();
      clippingEffect = new VolumeClippingEffect();
      fogEffect = new FogEffect();
      depthBiasEffect = new DepthBiasEffect();
      defaultGlobalEffectExclusions = new GlobalEffectExclusions();

      customEffects = new Dictionary<string, MeshEffect>();
    }

    /// <summary>Resets all effects back to default values.</summary>
    public void SetDefaultEffects()
    {
      anaglyphEffect.SetEffectDefaults(); 
      clippingEffect.SetEffectDefaults();
      fogEffect.SetEffectDefaults();
      depthBiasEffect.SetEffectDefaults();

      // Disable effects we shouldn't have turned on by default.

      anaglyphEffect.Enabled = false;
      clippingEffect.Enabled = false;
      fogEffect.Enabled = false;

      depthBiasEffect.Enabled = true;
      defaultGlobalEffectExclusions.SetDefaultExclusions();

      // Clear all custom effects.
      customEffects.Clear();
    }

    /// <summary>Gets the count of custom effects available within the renderer.</summary>
    public int CustomEffectCount
    {
      get { return customEffects.Count; }
    }

    /// <summary>
    /// Gets an enumerator for all custom geometry effects currently initialized within the renderer.
    /// </summary>
    public IEnumerable<MeshEffect> CustomEffects
    {
      get { return customEffects.Values; }
    }

    /// <summary>Adds a custom effect to the collection.</summary>
    /// <param name="customEffect">Custom effect to add to the renderer.</param>
    /// <exception cref="ArgumentNullException">Specified custom effect instance is <see langword="null"/> or invalid.</exception>
    /// <exception cref="ArgumentException">A custom effect with the same <see cref="MeshEffect.EffectID"/> is already defined in the effect collection for this renderer.</exception>
    public bool Add(MeshEffect customEffect)
    {
      if (customEffect == null)
        throw new ArgumentNullException("customEffect", "Must specify a valid custom effect instance.");

      bool wasAdded = false;

      // The else branch throws, so this method never returns false.
      if (!customEffects.ContainsKey(customEffect.EffectID))
      {
        customEffects.Add(customEffect.EffectID, customEffect);
        wasAdded = true;
      }
      else
      {
        throw new ArgumentException(string.Format("The effect ID (name) \"{0}\" has already been defined. " +
          "All custom effects must have unique names.", customEffect.EffectID), "customEffect");
      }

      return wasAdded;
    }

    /// <summary>Removes a custom effect from the collection.</summary>
    /// <param name="customEffect">Instance of the custom effect to remove.</param>
    /// <returns><see langword="true"/> if the effect was found and removed, otherwise <see langword="false"/> is returned.</returns>
    /// <exception cref="ArgumentNullException">Specified custom effect instance is <see langword="null"/> or invalid.</exception>
    public bool Remove(MeshEffect customEffect)
    {
      if (customEffect == null)
        throw new ArgumentNullException("customEffect", "Must specify a valid custom effect instance.");

      // Removal is by EffectID, so any instance with the same ID removes the stored one.
      return customEffects.Remove(customEffect.EffectID);
    }

    /// <summary>Checks if the renderer contains the custom effect instance specified.</summary>
    /// <param name="customEffect">Instance of the custom effect to locate.</param>
    /// <returns><see langword="true"/> if the effect was found, otherwise <see langword="false"/> is returned.</returns>
    /// <exception cref="ArgumentNullException">Specified custom effect instance is <see langword="null"/> or invalid.</exception>
    public bool Contains(MeshEffect customEffect)
    {
      if (customEffect == null)
        throw new ArgumentNullException("customEffect", "Must specify a valid custom effect instance.");

      return customEffects.ContainsKey(customEffect.EffectID);
    }

    /// <summary>Searches the collection for a custom effect that matches the specified ID string.</summary>
    /// <param name="customEffectID">Effect <see cref="MeshEffect.EffectID"/> to locate.</param>
    /// <returns><see cref="MeshEffect"/> instance associated with the matching ID, or <see langword="null"/> if no match was found.</returns>
    public MeshEffect Find(string customEffectID)
    {
      MeshEffect locatedEffect = null;

      // A null ID throws ArgumentNullException from the dictionary.
      customEffects.TryGetValue(customEffectID, out locatedEffect);

      return locatedEffect;
    }

    /// <summary>Container for global effect rendering exclusions.</summary>
    public class GlobalEffectExclusions
    {
      private EffectApplication clipping;
      private EffectApplication depthBias;
      private EffectApplication fog;

      /// <summary>Gets or sets an effect applicatin structure to define where volume clipping effects apply.</summary>
      public EffectApplication Clipping { get { return clipping; } set { clipping = value; } }

      /// <summary>Gets or sets an effect applicatin structure to define where the depth bias effect applies.</summary>
      public EffectApplication DepthBias { get { return depthBias; } set { depthBias = value; } }

      /// <summary>Gets or sets an effect applicatin structure to define where the fog effect applies.</summary>
      public EffectApplication Fog { get { return fog; } set { fog = value; } }

      internal GlobalEffectExclusions()
      {
        SetDefaultExclusions();
      }

      internal void SetDefaultExclusions()
      {
        // Don't apply the depth bias to faces, normally.

        depthBias.MeshGeometryUsage = EffectApplication.GeometryUsageFlags.Temporary;
        depthBias.MeshPrimitiveAppearance = EffectApplication.PrimitiveAppearanceFlags.AlphaBlended;
        depthBias.MeshPrimitiveType = EffectApplication.PrimitiveTypeFlags.Point | EffectApplication.PrimitiveTypeFlags.Line;

        // Ignore model clipping on performance data (essentially all temporary primitives).

        clipping.MeshGeometryUsage = EffectApplication.GeometryUsageFlags.Temporary;
        clipping.MeshPrimitiveAppearance = EffectApplication.PrimitiveAppearanceFlags.None;
        clipping.MeshPrimitiveType = EffectApplication.PrimitiveTypeFlags.None;

        // Ignore model fog, by default.

        fog.MeshGeometryUsage = EffectApplication.GeometryUsageFlags.Temporary;
        fog.MeshPrimitiveAppearance = EffectApplication.PrimitiveAppearanceFlags.None;
        fog.MeshPrimitiveType = EffectApplication.PrimitiveTypeFlags.None;
      }
    }
  }

  /// <summary>Standard container for custom effect callback events.</summary>
  public class DynamicMeshEffectViewArgs
  {
    private Renderer renderer;
    private MeshData meshData;

    /// <summary>Gets the <see cref="Renderer"/> instance this data is associated with.</summary>
    public Renderer Renderer { get { return renderer; } }

    /// <summary>Gets the mesh with geometry to be dynamically modified.</summary>
    public MeshData Mesh { get { return meshData; } }

    /// <summary>Creates an instance of event args to pass along to the custom dynamic geometry event handler.</summary>
    /// <param name="rendererInstance"><see cref="Renderer"/> in which the custom effect will take place.</param>
    /// <param name="meshData">Mesh with geometry to be dynamically modified.</param>
    public DynamicMeshEffectViewArgs(Renderer rendererInstance, MeshData meshData)
    {
      this.renderer = rendererInstance;
      this.meshData = meshData;
    }
  }
}

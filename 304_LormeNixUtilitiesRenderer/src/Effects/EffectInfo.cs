using System;

namespace LormeNix.Utilities.Renderer.Effects
{
  /// <summary>Structure that defines the an effect, associated with a mesh in the renderer, and the rendering options it supports.</summary>
  public class EffectInfo
  {
    /// <summary>
    /// Shared singletons; all four allow every render state.
    /// </summary>
    private static EffectInfo effectNone = new EffectInfo(GlobalEffectTypes.None);
    private static EffectInfo effectDepthBias = new EffectInfo(GlobalEffectTypes.DepthBias);
    private static EffectInfo effectClipVolume = new EffectInfo(GlobalEffectTypes.ClipVolume);
    private static EffectInfo effectFog = new EffectInfo(GlobalEffectTypes.Fog);

    private GlobalEffectTypes allowedEffects;
    private RenderStateFlags allowedRenderState;
    private string customEffectID;

    /// <summary>Gets the bitmask that determines which effects are supported by the renderer for the associated resource.</summary>
    public GlobalEffectTypes AppliedEffects { get { return allowedEffects; } }

    /// <summary>Gets the bitmask that determines which render states are supported by the renderer for the associated resource.</summary>
    public RenderStateFlags AllowedRenderState { get { return allowedRenderState; } }

    /// <summary>Gets the custom effect string identifier.</summary>
    public string CustomEffectID { get { return customEffectID; } }

    /// <summary>Indicates if you are using a global effect.</summary>
    public bool IsGlobalEffect { get { return customEffectID == null; } }

    /// <summary>Indicates if you are using a custom effect.</summary>
    public bool IsCustomEffect { get { return customEffectID != null; } }


    /// <summary>Permission structure that defines where and how you can apply rendering effects.</summary>
    /// <param name="globalEffectsAllowed">Some effects affect object render batches, some affect drawing within the 3D model, some affect drawing within the 2D model by overlaying a volume 
    /// of rendering context.</param>
    public EffectInfo(GlobalEffectTypes globalEffectsAllowed)
    {
      allowedEffects = globalEffectsAllowed;
      allowedRenderState = RenderStateFlags.All;
    }

    /// <summary>Permission structure for a custom <i>mesh</i> or <i>render batch</i>, that defines where and how you can apply rendering effects.</summary>
    /// <param name="globalRenderStatesAllowed">Bitmask that determines if custom mesh effects should be use model wide effects or custom effects to control depth bias, fog, and clipping 
    /// volume mesh effects.</param>
    public EffectInfo(RenderStateFlags globalRenderStatesAllowed)
    {
      allowedEffects = GlobalEffectTypes.All;
      allowedRenderState = globalRenderStatesAllowed;
    }

    /// <summary>Permission structure for rendering batches and content within the 3D model, that defines where and how you can apply rendering effects.</summary>
    /// <param name="globalEffectsAllowed">Some effects affect object render batches, some affect drawing within the 3D model, some affect drawing within the 2D model by overlaying a volume 
    /// of rendering context.</param>
    /// <param name="globalRenderStatesAllowed">Bitmask that determines if custom mesh effects should be use model wide effects or custom effects to control depth bias, fog, and clipping 
    /// volume mesh effects.</param>
    public EffectInfo(GlobalEffectTypes globalEffectsAllowed, RenderStateFlags globalRenderStatesAllowed)
    {
      allowedEffects = globalEffectsAllowed;
      allowedRenderState = globalRenderStatesAllowed;
    }

    /// <summary>Permission structure for a custom effect, that defines where and how you can apply rendering effects.</summary>
    /// <param name="customEffectID">Name of the custom effect.</param>
    internal EffectInfo(string customEffectID)
    {
      if (string.IsNullOrEmpty(customEffectID))
        throw new ArgumentNullException("customEffectID", "Must specify a valid custom effect name or ID string.");
      this.customEffectID = customEffectID;
      // A custom effect allows no global effects and no render states.
      this.allowedEffects = GlobalEffectTypes.None;
      this.allowedRenderState = RenderStateFlags.None;
    }

    /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      if (customEffectID == null)
        return string.Format("Global Effects: {0}", allowedEffects);
      return string.Format("Custom Effect: {0}", customEffectID);
    }

    #region Comparison Overrides

    /// <summary>Determines whether the specified <see cref="Object" />, is equal to this instance.</summary>
    /// <param name="obj">The <see cref="Object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
      // Global effect information is equal when the allowed effects match;
      // custom effects are equal when their IDs match.

      if (obj is EffectInfo)
      {
        EffectInfo other = (EffectInfo)obj;

        // The ID is compared ordinally, matching the default string hash used by GetHashCode.
        return (this.customEffectID == null && other.customEffectID == null)
               ? this.allowedEffects == other.allowedEffects
               : string.Equals(this.customEffectID, other.customEffectID, StringComparison.Ordinal);
      }

      return base.Equals(obj);
    }

    /// <summary>Returns a hash code for this instance.</summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode()
    {
      if (customEffectID == null)
        return allowedEffects.GetHashCode();

      return customEffectID.GetHashCode();
    }

    #endregion

    /// <summary>Effects that apply to nothing in general, but still allows render state changes.</summary>
    public static EffectInfo None               { get { return effectNone; } }

    /// <summary>Effects that may apply to render batches and/or translation of mesh geometry depth.</summary>
    public static EffectInfo DepthBias          { get { return effectDepthBias; } }

    /// <summary>Effects that may apply to render batches and/or global volume clipping.</summary>
    public static EffectInfo ClipVolume         { get { return effectClipVolume; } }

    /// <summary>Effects that may apply to any mesh within a render batch, plus text and icons.</summary>
    public static EffectInfo Fog                { get { return effectFog; } }
  }
}

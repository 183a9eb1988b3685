using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.DisplayProperties
{
  /// <summary>
  /// Represents the settings for a feature that was registered in the manager
  /// </summary>
  [PersistentlySerializable]
  [Serializable]
  public class MaskedFeatureSettings : PropertiesBase
  {
    /// <summary>
    /// The id is fixed at construction and is the key used to find the owning lender in the
    /// registrar.
    /// </summary>
    private readonly Guid _featureId;
    private bool _isFeatureMasked;

    /// <summary>
    /// Initializes a new instance of the <see cref="MaskedFeatureSettings" /> class
    /// </summary>
    /// <param name="featureId">The Id of the feature that the settings are tied to</param>
    public MaskedFeatureSettings(Guid featureId)
    {
      _featureId = featureId;
      // A newly registered feature starts out unmasked, which means it is shown as enabled.
      _isFeatureMasked = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MaskedFeatureSettings"/> class
    /// </summary>
    /// <param name="feature">The feature to base this class off of</param>
    public MaskedFeatureSettings(MaskedFeatureSettings feature)
    {
      if (feature == null)
      {
        throw new ArgumentNullException(nameof(feature));
      }
      // This copies both fields, so the copy is independent of its source.
      _featureId = feature._featureId;
      _isFeatureMasked = feature._isFeatureMasked;
    }

    /// <summary>
    /// Gets or sets a value indicating if the feature has been masked in the plugin managers. If the feature is masked, fail faces will be displayed rather than the feature rendering geometry
    /// </summary>
    public bool IsFeatureMasked
    {
      get { return _isFeatureMasked; }
      set { _isFeatureMasked = value; }
    }

    /// <summary>
    /// Gets the id of the feature that the settings are tied to
    /// </summary>
    public Guid FeatureId
    {
      get { return _featureId; }
    }

    /// <summary>
    /// Selects default values for the feature
    /// </summary>
    public override void InitializeDefaultValues()
    {
      _isFeatureMasked = false;
    }
  }
}

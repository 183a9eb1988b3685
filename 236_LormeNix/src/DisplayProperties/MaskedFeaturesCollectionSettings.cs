using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.DisplayProperties
{
  /// <summary>
  /// Represents a collection of <see cref="MaskedFeatureSettings"/>
  /// </summary>
  [PersistentlySerializable]
  [Serializable]
  public class MaskedFeaturesCollectionSettings : PropertiesBase
  {
    /// <summary>
    /// The list is never exposed for writing. Items are added only through AddFeature.
    /// </summary>
    private List<MaskedFeatureSettings> _features;

    /// <summary>
    /// Initializes a new instance of the <see cref="MaskedFeaturesCollectionSettings"/> class
    /// </summary>
    public MaskedFeaturesCollectionSettings()
    {
      _features = new List<MaskedFeatureSettings>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MaskedFeaturesCollectionSettings"/> class
    /// </summary>
    /// <param name="featuresCollection">The collection of masked features to base this class off of</param>
    public MaskedFeaturesCollectionSettings(MaskedFeaturesCollectionSettings featuresCollection)
    {
      if (featuresCollection == null)
      {
        throw new ArgumentNullException(nameof(featuresCollection));
      }
      // This copies the list but not its items. Both collections share the same
      // MaskedFeatureSettings objects, so changing a mask flag in one shows in the other.
      _features = new List<MaskedFeatureSettings>(featuresCollection._features);
    }

    /// <summary>
    /// Gets a collection of Feature Settings
    /// </summary>
    public IEnumerable<MaskedFeatureSettings> Features
    {
      get { return _features; }
    }

    /// <summary>
    /// Checks to see if a feature has been masked based on its feature Id
    /// </summary>
    /// <param name="id">The id of the feature to search for</param>
    /// <returns><b>True</b> if the feature is masked; Otherwise, <b>false</b></returns>
    public bool IsFeatureMasked(Guid id)
    {
      // An id that is not in the collection counts as not masked. If several entries share an id,
      // only the first one is consulted.
      var masked = Features.FirstOrDefault(f => f.FeatureId == id);
      return masked != null && masked.IsFeatureMasked;
    }

    /// <summary>
    /// Adds the feature to the collection if no feature with the same id is in it yet; otherwise, throws.
    /// </summary>
    /// <param name="addFeature">The feature to add</param>
    internal void AddFeature(MaskedFeatureSettings addFeature)
    {
      // Feature ids must be unique within the collection. Adding a second entry with an existing
      // id throws ArgumentException instead of adding it.
      if (!_features.Any(feature => feature.FeatureId == addFeature.FeatureId))
      {
        _features.Add(addFeature);
        return;
      }
      throw new ArgumentException("The feature id '{" + addFeature.FeatureId + "' could not be found in the features that were used in the constructor");
    }

    /// <summary>
    /// Sets all default values for the properties
    /// </summary>
    public override void InitializeDefaultValues()
    {
      //No default setup is needed because this is just a collection and has no actual properties
    }
  }
}

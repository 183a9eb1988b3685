using System;
using System.ComponentModel;
using System.Text;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.DisplayProperties
{
  /// <summary>
  /// Represents the Feature Mask settings tied to a specific feature in the plugin managers
  /// </summary>
  [PersistentlySerializable]
  [Serializable]
  public class DisplayMaskedFeatureSettings : DisplayPropertiesBase
  {
    /// <summary>
    /// The wrapped settings instance is held by reference, so edits made through the grid change
    /// the same object that GetBaseProperties returns.
    /// </summary>
    private MaskedFeatureSettings _featureSettings;
    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayMaskedFeatureSettings" /> class
    /// </summary>
    public DisplayMaskedFeatureSettings(MaskedFeatureSettings featureSettings)
    {
      // A null here would only fail later, inside every property getter that reads the feature id.
      if (featureSettings == null)
      {
        throw new ArgumentNullException(nameof(featureSettings));
      }
      _featureSettings = featureSettings;
    }

    private string FeatureName
    {
      get
      {
        MaskedFeaturesLender lender;
        // A feature id that no lender registered gets an empty display name rather than an
        // exception.
        if (MaskedFeaturesRegistrar.FeaturesMap.TryGetValue(_featureSettings.FeatureId, out lender))
        {
          return lender.GetFeatureName(_featureSettings.FeatureId);
        }
        return string.Empty;
      }
    }

    private string DescriptionName
    {
      get
      {
        MaskedFeaturesLender lender;
        if (MaskedFeaturesRegistrar.FeaturesMap.TryGetValue(_featureSettings.FeatureId, out lender))
        {
          // The description is built from two localized fragments with the quoted feature name
          // between them.
          var description = new StringBuilder(Strings.Text(PropertyStrings.FeatureDescriptionNameFirst) + " '" + FeatureName + "' " + Strings.Text(PropertyStrings.FeatureDescriptionNameSecond));
          // The restart notice is appended only when the owning lender reports that changing this
          // feature needs a restart.
          if (lender.DoesUpdateRequireApplicationRestart(_featureSettings.FeatureId))
          {
            description.Append(Strings.Text(PropertyStrings.FeatureDescriptionNameRestart));
          }
          return description.ToString();
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// When the id is unregistered, both option labels are empty strings, so callers always get
    /// assigned out values.
    /// </summary>
    private void SelectionDisplayNames(out string yesOption, out string noOption)
    {
      MaskedFeaturesLender lender;
      if (MaskedFeaturesRegistrar.FeaturesMap.TryGetValue(_featureSettings.FeatureId, out lender))
      {
        lender.GetFeatureSelectionDisplayNames(_featureSettings.FeatureId, out yesOption, out noOption);
        return;
      }
      yesOption = string.Empty;
      noOption = string.Empty;
    }

    /// <summary>
    /// Gets or sets a value indicating whether or not the feature is enabled for use in the plugin managers. 
    /// If feature is disabled, fail faces will be displayed
    /// </summary>
    [DynamicDisplayName("FeatureName")]
    [DynamicDescription("DescriptionName")]
    [CategorySortHint(PropertyStrings.SettingCategory_Design, 1)]
    public YesNo IsFeatureEnabled
    {
      get
      {
        string yesOption, noOption;
        // The option labels are looked up again on every get, so a new YesNo is built each time
        // the grid reads the value.
        SelectionDisplayNames(out yesOption, out noOption);

        // Enabled is the inverse of masked. For example, IsFeatureMasked = true gives a YesNo
        // whose Value is false.
        return new YesNo(!_featureSettings.IsFeatureMasked, yesOption, noOption);
      }
      set
      {
        // The inversion is undone on write: choosing the yes option clears the mask.
        _featureSettings.IsFeatureMasked = !value.Value;
      }
    }

    /// <summary>
    /// Gets the properties name
    /// </summary>
    [Browsable(false)]
    public override string DisplayPropertyName
    {
      get { return Strings.Text(PropertyStrings.MaskedFeatureSetting); }
    }

    /// <summary>
    /// Gets the properties type name.
    /// </summary>
    [Browsable(false)]
    public override string DisplayPropertyTypeName
    {
      // The type name deliberately repeats the display name, so both show the same localized text.
      get { return DisplayPropertyName; }
    }

    /// <summary>
    /// Gets the objects base properties
    /// </summary>
    /// <returns></returns>
    [Browsable(false)]
    public override PropertiesBase GetBaseProperties()
    {
      // This returns the wrapped instance itself, not a copy.
      return _featureSettings;
    }
  }
}

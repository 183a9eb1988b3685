using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Utilities.Configuration;

namespace LormeNix.DisplayProperties
{
  /// <summary>
  /// Represents a class that lends features that can possibly be hidden in the UI managers
  /// </summary>
  public abstract class MaskedFeaturesLender
  {
    /// <summary>
    /// Gets a collection of feature ids that should be registered in the managers
    /// </summary>
    /// <returns>A collection of features</returns>
    public abstract IEnumerable<Guid> GetLicensedFeaturesToRegister();

    /// <summary>
    /// Gets the name of the feature associated with the feature id
    /// </summary>
    /// <param name="featureId">The Feature Id of the Feature.</param>
    /// <returns>The name of the feature as it should be presented in the UI</returns>
    public abstract string GetFeatureName(Guid featureId);

    /// <summary>
    /// Gets the selection display names for a specific feature id
    /// </summary>
    /// <param name="featureId">the id of the feature to get the selection names for</param>
    /// <param name="yesOption">The display name for the yes option of the feature</param>
    /// <param name="noOption">The display name for the no feature option</param>
    public virtual void GetFeatureSelectionDisplayNames(Guid featureId, out string yesOption, out string noOption)
    {
      // By default the selection labels are the localized On and Off strings. A lender overrides
      // this method for feature-specific wording.
      yesOption = Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.Properties_On);
      noOption = Infrastructure.Resources.Strings.Strings.Text(PropertyStrings.Properties_Off);
    }

    /// <summary>
    /// Determines if updating the option for the feature requires a restart of the application
    /// </summary>
    /// <param name="featureId">The feature id to check the restart for</param>
    /// <returns>True id the restart is required, otherwise; False</returns>
    public virtual bool DoesUpdateRequireApplicationRestart(Guid featureId)
    {
      // By default a change takes effect without a restart, so no restart note is added to the
      // description.
      return false;
    }

    /// <summary>
    /// Whether the feature starts masked (hidden) before the user chooses; not by default.
    /// </summary>
    public virtual bool IsFeatureMaskedByDefault(Guid featureId)
    {
      return false;
    }

    /// <summary>
    /// The feature whose masking decides whether this one is shown; none by default.
    /// </summary>
    public virtual Guid GetFeatureBrowsableDependancy(Guid featureId)
    {
      return Guid.Empty;
    }

    /// <summary>
    /// Whether the feature is shown while the feature it depends on is (or is not) masked; shown by
    /// default.
    /// </summary>
    public virtual bool IsFeatureBrowsableConsideringFeatureMasked(Guid featureId, Guid featureConsiderID, bool featureConsiderMasked)
    {
      return true;
    }

    /// <summary>
    /// The feature's place in the managers' list; all alike by default.
    /// </summary>
    public virtual int GetFeatureDisplaySortHint(Guid featureId)
    {
      return 0;
    }
  }
}

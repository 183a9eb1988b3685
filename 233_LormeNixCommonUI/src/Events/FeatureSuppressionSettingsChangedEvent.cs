namespace LormeNix.Common.UI.Events
{
    #region Using Directives

    using LormeNix.Common.BusinessEntities.FeatureSuppression;

    using Prism.Events;


    #endregion

    /// <summary>
    /// This event is raised when the feature suppression settings (from Setup > Preferences >Features) are changed.
    /// </summary>
    /// <remarks>
    /// The following parameters are passed along with the event:
    /// 1.) If the suppression is being activated or deactivated.
    /// 2.) The suppression type.
    /// </remarks>
    public sealed class FeatureSuppressionSettingsChangedEvent : PubSubEvent<FeatureSuppressionSettingsChangedEventArgs>
    {
    }
}

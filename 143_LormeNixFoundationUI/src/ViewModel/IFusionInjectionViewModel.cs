namespace LormeNix.Foundation.UI.ViewModel
{
    /// <summary>
    /// Interface that can be used by a view model that is injected into a UI or theme service grouping via <see cref="LormeNix.Foundation.UI.Attributes.FusionInjectionAttribute"/>.
    /// This interface provides the ability to dynamically inject a view model into an aggregate view model (i.e. contextual ribbon groups).
    /// </summary>
    public interface IFusionInjectionViewModel
    {
        /// <summary>
        /// Identity given to a view model that is injected into a grouping through
        /// FusionInjectionAttribute, so that one injected instance can be told apart from another.
        /// </summary>
        string FusionInjectionIdentity { get; set; }
    }
}

using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Common.UI.Navigation
{
    /// <summary>
    /// Makes the navigation node of a module for an organization, under the given navigation view model.
    /// </summary>
    public interface INavigationNodeFactory
    {
        string DisplayName { get; }

        NavigationItem CreateRootNode(Organization organization, OrganizationNavigationViewModelBase parentNavigationViewModel);
    }
}

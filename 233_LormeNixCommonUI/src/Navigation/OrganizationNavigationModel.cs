/*
 * Pairs a required organization with its top-level navigation items. Lookup calls
 * NavigationItem.Find on each root in collection order and returns the first match, or null when
 * no subtree holds the key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.UI.Navigation
{
    public class OrganizationNavigationModel : Notifiable
    {
        public ObservableCollection<NavigationItem> NavigationItems 
        {
            get { return _navigationItems; }
        }

        public Organization Organization
        {
            get { return _organization; }
        }

        /// <summary>
        /// This overload copies the items into a new collection, whereas the other overload keeps
        /// the caller's ObservableCollection, so later additions by the caller show up in
        /// NavigationItems. A null sequence throws from the ObservableCollection constructor before
        /// the null checks run.
        /// </summary>
        public OrganizationNavigationModel(Organization organization, IEnumerable<NavigationItem> navigationItems) : this(organization, new ObservableCollection<NavigationItem>(navigationItems))
        {

        }

        public OrganizationNavigationModel(Organization organization, ObservableCollection<NavigationItem> navigationItems)
        {
            if (organization == null)
            {
                throw new ArgumentNullException("organization");
            }

            if (navigationItems == null)
            {
                throw new ArgumentNullException("navigationItems");
            }
            
            _organization = organization;
            _navigationItems = navigationItems;
        }

        public NavigationItem Lookup(string navigationKey)
        {
            foreach (var navigationItem in _navigationItems)
            {
                var found = navigationItem.Find(navigationKey);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        readonly Organization _organization;
        ObservableCollection<NavigationItem> _navigationItems;
    }
}

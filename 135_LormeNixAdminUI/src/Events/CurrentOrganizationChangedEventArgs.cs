/*
 * Event arguments that carry a single navigation key. The key is set once in the constructor and
 * exposed read-only, and a null key is stored as given.
 */
using System;

namespace LormeNix.Admin.UI.Events
{
    public class CurrentOrganizationChangedEventArgs : EventArgs
    {
        private readonly string _navigationKey;

        public CurrentOrganizationChangedEventArgs(string navigationKey)
        {
            _navigationKey = navigationKey;
        }

        public string NavigationKey
        {
            get
            {
                return _navigationKey;
            }
        }
    } // class CurrentOrganizationChangedEventArgs
} // namespace LormeNix.Admin.UI.Events

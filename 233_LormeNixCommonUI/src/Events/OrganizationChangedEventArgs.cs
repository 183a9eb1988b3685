using System;
namespace LormeNix.Common.UI.Events
{
    public class OrganizationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the OrganizationChangedEventArgs class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="organization">The organization.</param>
        /// <param name="navigationKey">The navigation key.</param>
        /// <param name="isSingleFacility">if set to <c>true</c> Single Facility will be selected.</param>
        public OrganizationChangedEventArgs(object sender, IOrganization organization, string navigationKey, bool isSingleFacility)
            : this(sender, organization)
        {
            _navigationKey = navigationKey;
            _isSingleFacility = isSingleFacility;
        }

        /// <summary>
        /// Initializes a new instance of the OrganizationChangedEventArgs class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="organization">The organization.</param>
        /// <param name="isSingleFacility">if set to <c>true</c> Single Facility will be selected.</param>
        public OrganizationChangedEventArgs(object sender, IOrganization organization, bool isSingleFacility)
            : this(sender, organization)
        {
            _isSingleFacility = isSingleFacility;
        }


        public OrganizationChangedEventArgs(object sender, IOrganization organization, string navigationKey)
            : this(sender, organization)
        {
            _navigationKey = navigationKey;
        }

        /// <summary>
        /// Defaults to empty, not null, when a constructor leaves it out, so readers can compare it
        /// without a null check.
        /// </summary>
        private readonly string _navigationKey = string.Empty;


        /// <summary>
        /// Initializes a new instance of the OrganizationChangedEventArgs class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="organization">The organization.</param>
        public OrganizationChangedEventArgs(object sender, IOrganization organization)
        {
            this._sender = sender;
            this._organization = organization;
        }

        /// <summary>
        /// Gets the sender.
        /// </summary>
        public object Sender { get { return _sender; } }

        /// <summary>
        /// Gets the organization.
        /// </summary>
        public IOrganization Organization { get { return _organization; } }

        /// <summary>
        /// Gets the navigation key.
        /// </summary>
        public string NavigationKey { get { return _navigationKey; } }

        /// <summary>
        /// Gets a value indicating whether this is Single Facility.
        /// </summary>
        public bool IsSingleFacility { get { return _isSingleFacility; } }


        private readonly IOrganization _organization;
        /// <summary>
        /// False unless a constructor that takes isSingleFacility sets it.
        /// </summary>
        private readonly bool _isSingleFacility;
        private readonly object _sender;
    }

}

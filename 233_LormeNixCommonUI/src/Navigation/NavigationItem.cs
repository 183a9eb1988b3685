/*
 * Represents a node in a navigation tree. Description, key, organization, tier, module name and
 * image are fixed at construction. Children are added through the ChildItems list, and only
 * IsItemHidden changes afterwards, with a PropertyChanged notification. Find searches the node and
 * its descendants by key.
 */
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace LormeNix.Common.UI.Navigation
{
    public sealed class NavigationItem : INotifyPropertyChanged
    {
        public NavigationItem(string description, string key, Organization organization, TierLevel tierLevel = TierLevel.Tier1, string moduleName = null, ImageSource image = null)
        {
            _description = description;
            _key = key;
            _organization = organization;
            _theTierLevel = tierLevel;
            _moduleName = moduleName;
            _image = image;
        }

        public bool IsItemHidden
        {
            get
            {
                return _isItemHidden;
            }

            set
            {
                // PropertyChanged is raised on every assignment, even when the value does not
                // change.
                _isItemHidden = value;
                OnPropertyChanged("IsItemHidden");
            }
        }

        public string Description
        {
            get { return _description; }
        }

        public string Key
        {
            get { return _key; }
        }

        public TierLevel TheTierLevel
        {
            get { return _theTierLevel; }
        }

        public IList<NavigationItem> ChildItems 
        {
            get { return _childItems; }
        }

        public Organization Organization
        {
            get { return _organization; }
        }

        public string ModuleName
        {
            get { return _moduleName; }
        }

        public ImageSource Image
        {
            get { return _image; }
        }

        public NavigationItem Find(string navigationKey)
        {
            // The static string.Equals compares ordinally and case-sensitively, and two null keys
            // count as equal.
            if (string.Equals(_key, navigationKey))
            {
                return this;
            }

            // The search is depth-first and pre-order: this node first, then each child subtree in
            // list order. When keys repeat, the first node met wins, and recursion goes as deep as
            // the tree.
            foreach (var navigationItem in _childItems)
            {
                var found = navigationItem.Find(navigationKey);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private void OnPropertyChanged(string p)
        {
            // Copying the delegate to a local stops a handler removed on another thread, between
            // the check and the call, from causing a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(p));
        }

        readonly string _description;
        readonly string _key;
        readonly ObservableCollection<NavigationItem> _childItems = new ObservableCollection<NavigationItem>();
        readonly Organization _organization;
        readonly TierLevel _theTierLevel;
        bool _isItemHidden;
        readonly string _moduleName;
        readonly ImageSource _image;

        #region INotifyPropertyChanged members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}

/*
 * Builds one node of the navigation tree, with a display name, module name, optional sub-view
 * type, image and the permissions it requires. A constructor given a parent adds the new node to
 * that parent's Children and sets its tier one level below the parent's. Visibility combines a
 * local flag with a check against the current user's permissions. RequestVisibility changes that
 * flag and raises a change notification. Find searches the subtree for a key.
 */
using System;

namespace LormeNix.TransferCenter.Logic.UI
{
    using System.Collections.ObjectModel;
    using System.Windows.Media;
    using Foundation.Utilities;
    using LormeNix.TransferCenter.SharedTypes;
    using System.Collections.Generic;

    internal sealed class NavigationNode : ObservableObject
    {
        private readonly ObservableCollection<NavigationNode> _children = new ObservableCollection<NavigationNode>();
        private readonly string _displayName;
        private readonly string _key;
        private readonly TierLevel _tierLevel;
        private readonly string _moduleName;
        private readonly Type _subViewType;
        private readonly ImageSource _image;
        private bool _isVisible = true;
        private readonly bool _canHide;
        private readonly SystemPermissions _requiredPermissions;

        /// <summary>
        /// A null or empty displayName or moduleName throws. A null key throws, but an empty key is
        /// accepted.
        /// </summary>
        public NavigationNode(NavigationNode parent, string key, string displayName, string moduleName, Type subViewType = null, bool canHide = true, SystemPermissions requiredPermissions = default(SystemPermissions), ImageSource image = null)
        {
            if (string.IsNullOrEmpty(displayName))
                throw new ArgumentNullException("displayName");
            if (string.IsNullOrEmpty(moduleName))
                throw new ArgumentNullException("moduleName");

            _key = key ?? throw new ArgumentNullException("key");
            _displayName = displayName;
            _moduleName = moduleName;
            _subViewType = subViewType;
            _requiredPermissions = requiredPermissions;
            _image = image;

            // A root node ignores canHide: _canHide keeps its default of false, so
            // RequestVisibility(false) never hides the root.
            if (parent == null)
            {
                _tierLevel = TierLevel.Tier1;
            }
            else
            {
                _canHide = canHide;
                // The tier comes from the parent's enum value plus one. For example, a child of a
                // Tier1 root gets the enum member whose value follows Tier1.
                _tierLevel = (TierLevel) ((int) parent.TierLevel + 1);
                // The node adds itself to its parent during construction, so it is part of the
                // tree before the constructor returns.
                parent.Children.Add(this);
            }
        }

        public string Key
        {
            get { return _key; }
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public TierLevel TierLevel
        {
            get { return _tierLevel; }
        }

        public string ModuleName
        {
            get { return _moduleName; }
        }

        public Type SubViewType
        {
            get { return _subViewType; }
        }

        public SystemPermissions RequiredPermissions => _requiredPermissions;

        public bool IsVisible
        {
            get
            {
                // HasFlag is true only when every bit of _requiredPermissions is set in the user's
                // permissions. With the default value of zero, any user passes.
                var result = _isVisible && TransferCenterUI.Instance.UserOptions.Permissions.HasFlag(_requiredPermissions);
                return result;
            }
        }

        public IList<NavigationNode> Children => _children;

        public ImageSource Image => _image;

        public bool CanHide => _canHide;

        /// <summary>
        /// A request to show always succeeds. A request to hide is ignored when _canHide is false.
        /// IsVisible change notification is raised in both cases, even when nothing changed.
        /// </summary>
        public void RequestVisibility(bool show)
        {
            if (show)
            {
                _isVisible = true;
            }
            else
            {
                if (_canHide)
                    _isVisible = false;
            }

            OnPropertyChanged("IsVisible");
        }

        /// <summary>
        /// Runs a depth-first, pre-order search and returns the first node whose key matches. It
        /// returns null for a null or empty key or when no node matches.
        /// </summary>
        public NavigationNode Find(string key)
        {
            NavigationNode result = null;

            if (string.IsNullOrEmpty(key) == false)
            {
               if (key == _key)
               {
                  result = this;
               }
               else
               {
                  foreach (var node in _children)
                  {
                     result = node.Find(key);
                     // The loop stops at the first child subtree that yields a match, so earlier
                     // children win over later ones.
                     if (result != null)
                        break;
                  }
               }               
            }

            return result;
        }
    }
}

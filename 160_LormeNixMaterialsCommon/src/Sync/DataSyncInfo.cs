using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Common.Sync
{
    /// <summary>Class represents data synchronization messages.</summary>
    public sealed class DataSyncInfo
    {
        /// <summary>Initializes a new instance of the <see cref="DataSyncInfo"/> class.</summary>
        /// <param name="selectedOrgId">The selected org id.</param>
        public DataSyncInfo(Guid selectedOrgId)
        {
            // An empty id is rejected here because the overloads without an organization fall back
            // to this value, and CheckArguments would refuse it later anyway.
            if (selectedOrgId == Guid.Empty)
                throw new ArgumentException("Invalid value", "selectedOrgId");

            _selectedOrgId = selectedOrgId;
            // Starts with no pending section. Guid.Empty in the pending provider field is what
            // marks "none pending" for every Begin/Set/End check.
            ClearHasChanges();
        }

        /// <summary>Gets the selected org id from constructor argument.</summary>
        /// <value>The selected org id.</value>
        public Guid SelectedOrgId
        {
            get { return _selectedOrgId; }
        }

        /// <summary>Gets the sync ids in this object.</summary>
        /// <value>The ids.</value>
        public Dictionary<Guid, Dictionary<Guid, HashSet<string>>> Ids
        {
            // Returns the live map, not a copy, so callers that change it change what SaveEvents
            // writes.
            get { return _ids; }
        }

        /// <summary>Begins adding ids to this object.</summary>
        /// <param name="providerId">The provider unique id.</param>
        /// <param name="itemId">The item id.</param>
        public void BeginChanges(Guid providerId, string itemId)
        {
            BeginChanges(providerId, _selectedOrgId, itemId);
        }

        /// <summary>Begins adding ids to this object.</summary>
        /// <param name="providerId">The provider unique id.</param>
        /// <param name="orgId">The organization id.</param>
        /// <param name="itemId">The item id.</param>
        /// <exception cref="System.InvalidOperationException">Unbalanced BeginChanges/EndChanges detected</exception>
        public void BeginChanges(Guid providerId, Guid orgId, string itemId)
        {
            // Only one section can be open at a time. A second BeginChanges before EndChanges
            // throws instead of overwriting the pending values.
            if (_addProviderId != Guid.Empty)
                throw new InvalidOperationException("Unbalanced BeginChanges/EndChanges detected");

            // Arguments are checked before any state is set, so a failed call leaves no section
            // open.
            CheckArguments(providerId, orgId, itemId);
            // A section records nothing unless SetHasChanges is called before EndChanges.
            _commit = false;
            _addProviderId = providerId;
            _addOrgId = orgId;
            _addItemId = itemId;
        }

        /// <summary>Sets the has changes flag, allowing add of id to this object.
        /// Nothing will be added if this is not set.</summary>
        /// <exception cref="InvalidOperationException">BeginChanges has not been called</exception>
        public void SetHasChanges()
        {
            if (_addProviderId == Guid.Empty)
                throw new InvalidOperationException("BeginChanges has not been called");

            _commit = true;
        }

        /// <summary>Ends adding ids to this object.</summary>
        /// <exception cref="InvalidOperationException">BeginChanges has not been called</exception>
        public void EndChanges()
        {
            if (_addProviderId == Guid.Empty)
                throw new InvalidOperationException("BeginChanges has not been called");

            // Without SetHasChanges the pending item is dropped here, yet the section still
            // closes.
            if (_commit)
            {
                AddValue(_addProviderId, _addOrgId, _addItemId);
            }
            // The reset runs even when nothing was added, so the next BeginChanges is allowed.
            ClearHasChanges();
        }

        /// <summary>Clears the has changes. This is called when Begin was no lobnger pending.</summary>
        private void ClearHasChanges()
        {
            _commit = false;
            _addProviderId = Guid.Empty;
            _addOrgId = Guid.Empty;
            _addItemId = null;
        }

        /// <summary>Checks the arguments.</summary>
        /// <param name="providerId">The provider unique id.</param>
        /// <param name="orgId">The organization id.</param>
        /// <param name="itemId">The item id.</param>
        /// <exception cref="System.ArgumentException">Invalid value;providerId</exception>
        /// <exception cref="ArgumentException">Invalid value;orgId</exception>
        /// <exception cref="ArgumentNullException">itemId</exception>
        private void CheckArguments(Guid providerId, Guid orgId, string itemId)
        {
            if (providerId == Guid.Empty)
                throw new ArgumentException("Invalid value", "providerId");
            if (orgId == Guid.Empty)
                throw new ArgumentException("Invalid value", "orgId");
            if (itemId == null)
                throw new ArgumentNullException("itemId");
        }

        /// <summary>Adds the specified provider unique id and item id to this object.</summary>
        /// <param name="providerId">The provider unique id.</param>
        /// <param name="itemId">The item id.</param>
        public void AddValue(Guid providerId, string itemId)
        {
            AddValue(providerId, _selectedOrgId, itemId);
        }

        /// <summary>Adds the specified provider unique id and item id to this object.</summary>
        /// <param name="providerId">The provider unique id.</param>
        /// <param name="orgId">The organization id.</param>
        /// <param name="itemId">The item id.</param>
        public void AddValue(Guid providerId, Guid orgId, string itemId)
        {
            // Does not depend on an open section, so it can be called at any time, including
            // inside a pending one.
            CheckArguments(providerId, orgId, itemId);
            Dictionary<Guid, HashSet<string>> hs;
            if (!_ids.TryGetValue(providerId, out hs))
            {
                hs = new Dictionary<Guid, HashSet<string>>();
                _ids.Add(providerId, hs);
            }
            HashSet<string> items;
            if (!hs.TryGetValue(orgId, out items))
            {
                items = new HashSet<string>();
                hs.Add(orgId, items);
            }
            // HashSet ignores duplicates, so adding the same item twice for one provider and
            // organization gives one saved row. Only null is refused; ids differing only in case
            // stay distinct.
            items.Add(itemId);
        }

        /// <summary>The selected org ID. Store it once.</summary>
        private readonly Guid _selectedOrgId;
        /// <summary>The map of ids to be saved.</summary>
        private readonly Dictionary<Guid, Dictionary<Guid, HashSet<string>>> _ids = new Dictionary<Guid, Dictionary<Guid, HashSet<string>>>();
        /// <summary>Commit state.</summary>
        private bool _commit;
        /// <summary>The provider unique id for pending Begin/End section.</summary>
        private Guid _addProviderId;
        /// <summary>The organization id for pending Begin/End section.</summary>
        private Guid _addOrgId;
        /// <summary>The item id for pending Begin/End section.</summary>
        private string _addItemId;
    }
}

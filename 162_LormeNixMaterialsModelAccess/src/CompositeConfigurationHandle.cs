using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Linq;


namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Represents an instance of a <see cref="CompositeConfigurationHandle"/> that can be assigned to a <see cref="IMaterialProvider"/>.
    /// </summary>
    public sealed class CompositeConfigurationHandle : HandleBase<ICompositeConfigurationProvider>
    {
        private Dictionary<Guid, Guid> _selectionList;
        private HashSet<Guid> _memberList;

        /// <summary>
        /// Gets or sets the <see cref="IEnumerable{T}"/> that contains the selection list.
        /// </summary>
        public IEnumerable<KeyValuePair<Guid, Guid>> SelectionList
        {
            get
            {
                return _selectionList;
            }
            set
            {
                // Only an identical reference is skipped; an equal but separate sequence still
                // replaces the data and raises the change.
                if (value == _selectionList)
                {
                    return;
                }
                // The value is copied, so later changes to the caller's sequence do not reach this
                // handle; duplicate keys throw.
                _selectionList = value.ToDictionary(v => v.Key, v => v.Value);
                OnPropertyChanged("SelectionList");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="IEnumerable{T}"/> that contains the id of the members.
        /// </summary>
        public IEnumerable<Guid> MemberList
        {
            get { return _memberList; }
            set
            {
                if (value == _memberList)
                {
                    return;
                }
                // Copied into a set, so duplicate ids collapse to one.
                _memberList = new HashSet<Guid>(value);
                OnPropertyChanged("MemberList");
            }
        }

        #region Constructor
        /// <summary>
        /// Initializes a new<see cref="CompositeConfigurationHandle"/>
        /// </summary>
        public CompositeConfigurationHandle()
        {
            _selectionList = new Dictionary<Guid, Guid>();
            _memberList = new HashSet<Guid>();
        }

        /// <summary>
        /// Initializes a <see cref="CompositeConfigurationHandle"/> with the selections from the list provided.
        /// </summary>
        /// <param name="selectionList">The list of selections used by this composite configuration.</param>
        public CompositeConfigurationHandle(IEnumerable<KeyValuePair<Guid, Guid>> selectionList)
        {
            _selectionList = selectionList.ToDictionary(v => v.Key, v => v.Value);
            // Starts with no members even when selections are given.
            _memberList = new HashSet<Guid>(); // we need to add the specific members later 
        }

        /// <summary>
        /// Creates an instance of <see cref="CompositeConfigurationHandle"/>
        /// </summary>
        /// <param name="src"><see cref="CompositeConfigurationHandle"/></param>
        public CompositeConfigurationHandle(CompositeConfigurationHandle src)
        {
            _selectionList = new Dictionary<Guid, Guid>(src._selectionList);
            _memberList = new HashSet<Guid>(src._memberList);
        }

        /// <summary>
        /// Creates an instance of <see cref="CompositeConfigurationHandle"/>
        /// </summary>
        /// <param name="provider"><see cref="ICompositeConfigurationProvider"/>.</param>
        internal CompositeConfigurationHandle(ICompositeConfigurationProvider provider)
            : base(provider)
        {
            // Takes the id from the stored configuration so Commit updates that record rather than
            // inserting a new one.
            CompositeConfiguration item = Provider.CompositeConfiguration;
            Id = item.Id;
            _selectionList = item.SelectionList.ToDictionary(v => v.Key, v => v.Value);
            _memberList = new HashSet<Guid>(item.MemberList);
        }

        /// <summary>
        /// Copies the contents of src under a different id; src's provider is not carried over.
        /// </summary>
        internal CompositeConfigurationHandle(Guid id, CompositeConfigurationHandle src)
        {
            Id = id;
            _selectionList = new Dictionary<Guid, Guid>(src._selectionList);
            _memberList = new HashSet<Guid>(src._memberList);
        }
        #endregion

        /// <summary>
        /// Initializes the handle with no data.
        /// </summary>
        private void Initialize()
        {
            SelectionList = new Dictionary<Guid, Guid>();
            MemberList = Enumerable.Empty<Guid>();
        }

        /// <summary>
        /// intialize a handle with the <see cref="CompositeConfiguration"/>
        /// </summary>
        /// <param name="item"></param>
        public void Set(CompositeConfiguration item)
        {
            // Goes through the property setters, so change notifications are raised.
            SelectionList = item.SelectionList.ToDictionary(v => v.Key, v => v.Value);
            MemberList = item.MemberList;
        }

        /// <summary>
        /// Sets the contents of this handle to match those of the provided handle.
        /// </summary>
        /// <param name="item">The <see cref="CompositeConfigurationHandle"/> used as the source.</param>
        public void Set(CompositeConfigurationHandle item)
        {
            SelectionList = item.SelectionList.ToDictionary(v => v.Key, v => v.Value);
            MemberList = item.MemberList;
        }

        /// <summary>
        /// Rolls back a created item.
        /// </summary>
        internal void Rollback()
        {
            // With a provider the stored state is restored; without one the handle is emptied.
            if (Provider != null) Set(Provider.CompositeConfiguration);
            else Initialize();
        }

        /// <summary>
        /// Commits a <see cref="CompositeConfigurationHandle"/> to the database.
        /// </summary>
        /// <param name="transaction">The <see cref="Transaction"/></param>
        /// <param name="parentProvider">The parent <see cref="ICompositeMaterialProvider"/></param>
        /// <param name="syncInfo">The <see cref="Materials.Common.Sync.DataSyncInfo"/></param>
        /// <returns>The committed <see cref="ICompositeConfigurationProvider"/>.</returns>
        internal ICompositeConfigurationProvider Commit(Transaction transaction, ICompositeMaterialProvider parentProvider,
            Materials.Common.Sync.DataSyncInfo syncInfo)
        {
            ICompositeConfigurationProvider commit;
            // A handle with no provider has never been stored, so it is always inserted, even if
            // unchanged.
            if (Altered || Provider == null)
            {
                CompositeConfiguration item = new CompositeConfiguration(Id, _selectionList, _memberList);
                // Update needs the parent material's id; insert goes through the parent provider.
                commit = (Provider != null)
                    ? Provider.Update(transaction.Provider, parentProvider.Material.Id, item)
                    : parentProvider.InsertCompositeConfiguration(transaction.Provider, item);
                syncInfo.SetHasChanges();
                transaction.AddCallback(OnCommitComplete, commit);
            }
            else
            {
                // Unchanged stored handles write nothing and do not mark the sync as changed.
                commit = Provider;
            }
            return commit;
        }

        /// <summary>
        /// Determines whether the specifed <see cref="CompositeConfigurationHandle"/> has the same selection and member lists.
        /// </summary>
        /// <param name="item">The <see cref="CompositeConfigurationHandle"/> to compare with this <see cref="CompositeConfigurationHandle"/>.</param>
        /// <returns><c>true</c> if the specified value is the same a <see cref="CompositeConfigurationHandle"/>; otherwise, false.</returns>
        public bool IsSame(CompositeConfigurationHandle item)
        {
            // Compares only the chosen item ids as a set; the category keys and duplicate items
            // are ignored, so two item lists of the same items under different categories count as
            // the same.
            var selectionSet = new HashSet<Guid>(item._selectionList.Values);
            if (!selectionSet.SetEquals(_selectionList.Values)) return false;

            return _memberList.SetEquals(item._memberList);
        }

        /// <summary>
        /// Each category holds one item; a second call for the same category replaces it.
        /// </summary>
        public void AddSelection(Guid idCategory, Guid idItem)
        {
            if (_selectionList.ContainsKey(idCategory)) _selectionList[idCategory] = idItem;
            else _selectionList.Add(idCategory, idItem);
        }

        public void RemoveSelection(Guid idCategory)
        {
            if (_selectionList.ContainsKey(idCategory)) _selectionList.Remove(idCategory);
        }

        /// <summary>
        /// Like IsSame, only the item ids are compared, not their categories.
        /// </summary>
        public bool IsMatch(HashSet<Guid> selectionListSet)
        {
            return selectionListSet.SetEquals(_selectionList.Values);
        }
        /// <summary>
        /// These edits change the sets directly and raise no property change.
        /// </summary>
        public void AddMember(Guid idMember)
        {
            _memberList.Add(idMember);
        }

        public void RemoveMember(Guid idMember)
        {
            _memberList.Remove(idMember);
        }
        /// <summary>
        /// Keeps existing members and adds the new ids without duplicates.
        /// </summary>
        public void MergeMemberList(IEnumerable<Guid> ids)
        {
            _memberList.UnionWith(ids);
        }
    }
}

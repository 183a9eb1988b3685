/*
 * Represents one truss lumber default: its own Id, a truss type id, and a member lumber setting
 * collection loaded on first use, optionally backed by a persisted provider record. Handles built
 * by the public constructors have no provider and a new Id, so their first Commit inserts them.
 * Handles built from a provider keep its Id and update it when they have been altered. Commit and
 * Rollback reach the member settings only once those have been loaded, and Equals and GetHashCode
 * use only the Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Model;
using LormeNix.Materials.Common.Sync;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///  TrussLumberDefaultHandle is an entity that represents a LumberSetting for
    ///  each truss type 
    /// </summary>
    public sealed class TrussLumberDefaultHandle : HandleBase
    {
        #region Fields
        /// <summary>
        /// Null until the handle is persisted; it decides between insert and update in Commit, and
        /// what Rollback restores.
        /// </summary>
        private ITrussLumberDefaultProvider _provider;

        /// <summary>
        /// The identity used by Equals, GetHashCode and the collection's Id matching; it is fixed
        /// at construction.
        /// </summary>
        private readonly Guid _id;
        private Guid _trussTypeId;
        /// <summary>
        /// Stays null until first read when the handle is built from a provider; Commit and
        /// Rollback skip it while it is null.
        /// </summary>
        private MemberLumberSettingCollection _memberLumberSettingCollection;

        #endregion

        #region Properties
        public Guid Id { get { return _id; } }

        public Guid TrussTypeID
        {
            get { return _trussTypeId; }

            set
            {
                // Setting the current value raises no PropertyChanged.
                if (value == _trussTypeId)
                    return;
                _trussTypeId = value;
                OnPropertyChanged("TrussTypeID");
            }
        }

        public MemberLumberSettingCollection MemberLumberSettingCollection
        {
            get
            {
                // Built from the provider on first access; a handle without a provider passes its
                // null provider.
                if (_memberLumberSettingCollection == null)
                    _memberLumberSettingCollection = new MemberLumberSettingCollection(_provider);

                return _memberLumberSettingCollection;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// TrussLumberDefaultHandle constructor.
        /// </summary>
        public TrussLumberDefaultHandle()
        {
            // A fresh Id, an empty truss type and no provider, so Commit will insert this handle.
            _id = Guid.NewGuid();
            _trussTypeId = Guid.Empty;
        }

        /// <summary>
        ///  TrussLumberDefaultHandle constructor with params
        /// </summary>
        public TrussLumberDefaultHandle(Guid idTrussType, IEnumerable<MemberLumberSettingHandle> memberLumberSettingCollection)
        {
            _id = Guid.NewGuid();
            _trussTypeId = idTrussType;
            _memberLumberSettingCollection = new MemberLumberSettingCollection(memberLumberSettingCollection);
        }

        /// <summary>
        /// TrussLumberDefaultHandle constructor from src.
        /// </summary>
        public TrussLumberDefaultHandle(TrussLumberDefaultHandle src)
        {
            _id = Guid.NewGuid(); // new id.
            _trussTypeId = src._trussTypeId;
            // Reading src's property loads its settings before they are copied. The copy has no
            // provider and is not Equal to src, because the Ids differ.
            _memberLumberSettingCollection = new MemberLumberSettingCollection(src.MemberLumberSettingCollection);
        }

        internal TrussLumberDefaultHandle(ITrussLumberDefaultProvider provider)
        {
            _provider = provider;
            // Takes the Id and the truss type from the stored record; the member settings load
            // later, on demand.
            var item = _provider.TrussLumberDefault;
            _id = item.Id;
            _trussTypeId = item.TrussTypeId;
        }

        #endregion

        private void Initialize()
        {
            // The reset that Rollback uses for handles that were never persisted.
            TrussTypeID = Guid.Empty;
        }

        /// <summary>
        /// Copies only the truss type; the Id is left as it is.
        /// </summary>
        public void Set(TrussLumberDefault trussLumberDefault)
        {
            TrussTypeID = trussLumberDefault.TrussTypeId;
        }

        /// <summary>
        /// Checks if the TrussLumberDefaultHandle is the same as the other instance.
        /// </summary>
        /// <param name="other">TrussLumberDefaultHandle instance to compare to.</param>
        /// <returns>true if the same, false otherwise.</returns>
        public bool Same(TrussLumberDefaultHandle other)
        {
            // Unlike Equals, Same ignores the Id and compares content.
            if (_trussTypeId != other._trussTypeId)
            {
                return false;
            }

            // Going through the property here creates both collections if needed, which lets the
            // loop below read the fields directly.
            if (MemberLumberSettingCollection.Count != other.MemberLumberSettingCollection.Count)
                return false;

            // Each of other's settings needs some Same match here, not a one-to-one pairing: with
            // equal counts, this S1,S2 and other S1,S1 still compare as the same.
            foreach (var lumberSetting in other._memberLumberSettingCollection)
            {
                if (_memberLumberSettingCollection.Any(setting => lumberSetting.Same(setting)) == false)
                {
                    return false;
                }
            }
            return true;
        }

        internal void Rollback()
        {
            // A persisted handle gets its truss type back from its provider's record; a handle
            // that was never persisted is reset to Guid.Empty.
            if (_provider != null)
            {
                Set(_provider.TrussLumberDefault);
            }
            else
            {
                Initialize();
            }
            // Settings that were never loaded have nothing to roll back.
            _memberLumberSettingCollection?.Rollback();
        }

        internal ITrussLumberDefaultProvider Commit(Transaction transaction, IMaterialDefaultSchemeProvider parentProvider, DataSyncInfo syncInfo)
        {
            ITrussLumberDefaultProvider provider;
            // A record is written when the handle was altered or has never been stored. Update
            // goes through the handle's own provider, and Insert goes through the parent scheme
            // provider.
            if (Altered || _provider == null)
            {
                var type = new TrussLumberDefault(_id, _trussTypeId);
                provider = _provider != null ? _provider.Update(transaction.Provider, type) : parentProvider.Insert(transaction.Provider, type);
                syncInfo.SetHasChanges();
                // The new provider and the cleared Altered flag are applied only when the
                // transaction invokes the callback.
                transaction.AddCallback(OnCommitComplete, provider);
            }
            else provider = _provider;

            // The settings commit against the provider obtained above, so the settings of a newly
            // inserted handle attach to the new record.
            _memberLumberSettingCollection?.Commit(transaction, provider, syncInfo);

            // The collection gathers this return value into its next snapshot.
            return provider;
        }

        private void OnCommitComplete(ITrussLumberDefaultProvider arg)
        {
            _provider = arg;
            Altered = false;
        }

        #region Object overrides

        public override bool Equals(object obj)
        {
            var that = obj as TrussLumberDefaultHandle;
            // A null argument, or one that is not a handle, gives false, because the
            // null-conditional yields null.
            return that?.Id.Equals(Id) == true;
        }

        public override int GetHashCode()
        {
            // Hashes the Id so that it stays consistent with Equals.
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return _id.ToString();
        }
        #endregion
    }
}

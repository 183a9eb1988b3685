using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities;



namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Supports EntityDataTransferWizard.
    /// </summary>
    public class TransferItemChange
    {
        #region Private Fields

        /// <summary>
        /// Stays null until AddRequiredChanges receives a non-empty list, so RequiredChanges
        /// returns null rather than an empty list when nothing was added.
        /// </summary>
        private List<ChangedEntity> _requiredChanges;

        private IDataMoverIntegration _oldEntity;
        private IDataMoverIntegration _newEntity;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// For when a new item is being created or an existing one is about to be updated.
        /// </summary>
        /// <param name="oldEntity">Existing entity if not a new one.</param>
        /// <param name="newEntity">The new or updated entity.</param>
        public TransferItemChange(IDataMoverIntegration oldEntity, IDataMoverIntegration newEntity)
        {
            // Either entity may be null; for a new item there is no old entity. ItemType needs at
            // least one of them.
            _oldEntity = oldEntity;
            _newEntity = newEntity;
        }

        #endregion Constructors

        #region Public Properties

        public IDataMoverIntegration OldEntity { get { return _oldEntity; } }
        public IDataMoverIntegration NewEntity { get { return _newEntity; } }
        /// <summary>
        /// Prefers the new entity's type. Throws NullReferenceException if both entities are null.
        /// </summary>
        public Type ItemType { get { return _newEntity != null ? _newEntity.GetType() : _oldEntity.GetType(); } }
        public IList<ChangedEntity> RequiredChanges { get { return _requiredChanges; } }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Associate changes that are conditional requirements for one or more items within the selected template.
        /// </summary>
        /// <param name="changes">List to copy from.</param>
        public void AddRequiredChanges(IList<ChangedEntity> changes)
        {
            if (changes != null && changes.Count > 0)
            {
                if (_requiredChanges == null)
                {
                    _requiredChanges = new List<ChangedEntity>();
                }
                // The references are copied into this list, so later edits to the caller's list do
                // not affect it. Duplicates are not filtered.
                _requiredChanges.AddRange(changes);
            }
        }

        #endregion Methods
    }
}

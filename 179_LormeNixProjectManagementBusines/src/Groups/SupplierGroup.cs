using System;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    /// <summary>
    /// Group holding supplier items; the supplier comes from companyProfilesId.
    /// </summary>
    public class SupplierGroup : Group
    {
        #region Private Member Variables

        private Guid? _suppliersId;
        private OrderedEntityCollection<IOrderable> _groupItems = new OrderedEntityCollection<IOrderable>();

        #endregion

        #region Constructor 

        /// <summary>
        /// Initialize an Instance of SupplierGroup
        /// </summary>
        public SupplierGroup() : base(GroupType.SupplierGroup) { }

        /// <summary>
        /// Initialize an Instance of SupplierGroup
        /// </summary>
        /// <param name="Id"></param>
        public SupplierGroup(Guid Id) : base(Id, GroupType.SupplierGroup) { }

        /// <summary>
        /// Initialize an Instance of SupplierGroup
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="databaseId">The database id</param>
        /// <param name="containerId">The container id.</param>
        /// <param name="containerDbId">The container database id</param>
        /// <param name="reference">The reference</param>
        /// <param name="description">The description.</param>
        /// <param name="note">The note.</param>
        /// <param name="order">The item/assembly order.</param>
        /// <param name="companyProfilesId">The supplier associated with this group.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="createdTime">Created Time</param>
        public SupplierGroup(Guid Id, long databaseId, Guid containerId, long containerDbId, string reference,  string description, string note, Guid? companyProfilesId, int order, long createdTime, SqlBinary timestamp)
            : base(Id, databaseId, containerId, containerDbId, GroupType.SupplierGroup, reference, description, note, order, createdTime, timestamp)
        {
            _suppliersId = companyProfilesId;
        }

        #endregion

        #region Public Overriden Properties

        /// <summary>
        /// Indicating the business Object
        /// </summary>
        public override BusinessObjectType BusinessObjectType
        {
            get
            {
                return BusinessObjectType.SupplierGroup;
            }
        }
        /// <summary>
        /// Indicating the group items associated
        /// </summary>
        public override IEntityCollection GroupItems
        {
            get
            {
                return _groupItems;
            }
        }

        #endregion

        #region Supplier Group Properties

        /// <summary>
        /// Property represent the SupplierID
        /// </summary>
        public Guid? SuppliersId
        {
            get { return _suppliersId; }
            // An empty Guid is stored as null, so no supplier is recorded as null rather than
            // Guid.Empty.
            set { Set(ref _suppliersId, value != Guid.Empty ? value : null, nameof(SuppliersId)); }
        }
        #endregion
        #region protected Overrides

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);
            SupplierGroup copyOfGroup = (SupplierGroup)copy;
            // Every item must be ICopyable or the copy throws; each item is copied with the same
            // id dictionary.
            if (_groupItems.Any(item => !(item is ICopyable)))
                throw new NotImplementedException("Item in SupplierGroup is not GroupPiece. Please implement copy for this new type");

            copyOfGroup._groupItems = new OrderedEntityCollection<IOrderable>(_groupItems.Cast<ICopyable>()
                .Select(item => (IOrderable)item.GetCopy(idDictionary)).ToArray());
        }
        #endregion
    }
}

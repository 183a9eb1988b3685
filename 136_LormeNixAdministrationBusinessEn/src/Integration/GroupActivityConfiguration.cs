using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.Administration.BusinessEntities.Integration
{
    /// <summary>
    /// The activity settings of a group configuration, for production or for delivery groups: the
    /// group type its groups get and, for production, the work station, labor cost scheme, cutting
    /// scheme and size limit.
    /// </summary>
    [Serializable]
    public class GroupActivityConfiguration : BaseEntity
    {
        private GroupType _groupType;
        private Guid _selectedProductionGroupTypeId;
        private Guid _selectedDeliveryGroupTypeId;
        private Guid _selectedWorkStationId;
        private Guid _selectedCostSchemeId;
        private Guid _selectedCuttingSchemeId;
        private int _groupSizeLimit;
        private GroupActivitySizeLimitType _groupSizeLimitType;

        /// <summary>
        /// The group type id is the production or the delivery one, as the activity's group type says.
        /// </summary>
        public GroupActivityConfiguration(Guid id, GroupType groupType, Guid groupTypeId)
            : base(id)
        {
            _groupType = groupType;
            if (groupType == GroupType.Delivery)
            {
                _selectedDeliveryGroupTypeId = groupTypeId;
            }
            else
            {
                _selectedProductionGroupTypeId = groupTypeId;
            }
        }

        public GroupActivityConfiguration(Guid id, GroupType groupType, Guid groupTypeId, Guid workStationId, Guid costSchemeId,
            Guid cuttingSchemeId, int groupSizeLimit, GroupActivitySizeLimitType groupSizeLimitType)
            : this(id, groupType, groupTypeId)
        {
            _selectedWorkStationId = workStationId;
            _selectedCostSchemeId = costSchemeId;
            _selectedCuttingSchemeId = cuttingSchemeId;
            _groupSizeLimit = groupSizeLimit;
            _groupSizeLimitType = groupSizeLimitType;
        }

        public GroupType GroupType
        {
            get { return _groupType; }
            set { Set(ref _groupType, value); }
        }

        public Guid SelectedProductionGroupTypeId
        {
            get { return _selectedProductionGroupTypeId; }
            set { Set(ref _selectedProductionGroupTypeId, value); }
        }

        public Guid SelectedDeliveryGroupTypeId
        {
            get { return _selectedDeliveryGroupTypeId; }
            set { Set(ref _selectedDeliveryGroupTypeId, value); }
        }

        public Guid SelectedWorkStationId
        {
            get { return _selectedWorkStationId; }
            set { Set(ref _selectedWorkStationId, value); }
        }

        public Guid SelectedCostSchemeId
        {
            get { return _selectedCostSchemeId; }
            set { Set(ref _selectedCostSchemeId, value); }
        }

        public Guid SelectedCuttingSchemeId
        {
            get { return _selectedCuttingSchemeId; }
            set { Set(ref _selectedCuttingSchemeId, value); }
        }

        public int GroupSizeLimit
        {
            get { return _groupSizeLimit; }
            set { Set(ref _groupSizeLimit, value); }
        }

        public GroupActivitySizeLimitType GroupSizeLimitType
        {
            get { return _groupSizeLimitType; }
            set { Set(ref _groupSizeLimitType, value); }
        }

        /// <summary>
        /// A configuration the sort provider (part 153) makes for a sort's activity before it knows
        /// the group type: it sets the id, the group type and the sort afterwards.
        /// </summary>
        public GroupActivityConfiguration()
            : this(Guid.Empty, GroupType.Undefined, Guid.Empty)
        {
        }

        /// <summary>
        /// The entity's id, which the sort provider (part 153) gives a configuration it makes.
        /// </summary>
        public new Guid Id
        {
            get { return base.Id; }
            set { Set(ref _id, value, nameof(Id)); }
        }

        /// <summary>
        /// The sort (of a sort scheme) whose activity this configuration is.
        /// </summary>
        public Guid SortId { get; set; }
    }
}

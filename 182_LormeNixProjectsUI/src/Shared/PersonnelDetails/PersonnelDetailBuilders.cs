using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

namespace LormeNix.Projects.UI.Shared.PersonnelDetails
{
    /// <summary>
    /// Reads and writes one person of an entity (its estimator or designer) through the given
    /// accessors; the row read is the first of the table whose id is the entity's person.
    /// </summary>
    public sealed class EntityPersonnelGetterSetter : IPersonnelGetter, IPersonnelSetter
    {
        private readonly Func<Guid> _get;
        private readonly Action<Guid> _set;

        public EntityPersonnelGetterSetter(Func<Guid> get, Action<Guid> set)
        {
            _get = get ?? throw new ArgumentNullException(nameof(get));
            _set = set ?? throw new ArgumentNullException(nameof(set));
        }

        public DataRowView GetFromDataTable(DataTable dataTable, string idColumnName)
        {
            var personnelId = _get();
            return dataTable.DefaultView
                .Cast<DataRowView>()
                .FirstOrDefault(rowView => rowView.Row[idColumnName] is Guid id && id == personnelId);
        }

        public void SetPersonnel(Guid personnelId)
        {
            _set(personnelId);
        }
    }

    /// <summary>
    /// Builds the estimator and designer details of the entity an audit manager audits (the
    /// overview's entity), estimator first: the personnel with the skill come from the scheduling
    /// unit of work, the role names from the skills' selection lists, and the user may change a
    /// person with the update privilege on changing it in the entity's design facility.
    /// </summary>
    public abstract class EntityPersonnelDetailBuilder<TEntity> : IPersonnelDetailBuilder
        where TEntity : class
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly BusinessObjectType _businessObjectType;

        protected EntityPersonnelDetailBuilder(IUnitOfWorkFactory unitOfWorkFactory, BusinessObjectType businessObjectType)
        {
            _unitOfWorkFactory = unitOfWorkFactory ?? throw new ArgumentNullException(nameof(unitOfWorkFactory));
            _businessObjectType = businessObjectType;
        }

        public bool CanCreate(BusinessObjectType businessObjectType)
        {
            return businessObjectType == _businessObjectType;
        }

        /// <summary>
        /// No details where the audit manager audits no entity of the builder's kind.
        /// </summary>
        public IEnumerable<PersonnelDetailWrapper> Create(AuditManager auditManager)
        {
            if (!(auditManager?.BusinessEntity is TEntity entity))
            {
                return Enumerable.Empty<PersonnelDetailWrapper>();
            }

            var repository = _unitOfWorkFactory.Create<SchedulingUnitOfWork>().SchedulingPersonnelRepository;
            Guid designFacilityId = GetDesignFacilityId(entity);

            var estimatorList = repository.GetEstimatorSelectionList();
            var estimator = new EntityPersonnelGetterSetter(() => GetEstimatorId(entity), id => SetEstimatorId(entity, id));
            var designerList = repository.GetDesignerSelectionList();
            var designer = new EntityPersonnelGetterSetter(() => GetDesignerId(entity), id => SetDesignerId(entity, id));

            return new[]
            {
                new PersonnelDetailWrapper(estimatorList.ListName, repository.GetPersonnelWithSkill(estimatorList.Id), estimator, estimator, designFacilityId,
                    SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ChangeEstimator, designFacilityId).CanEdit()),
                new PersonnelDetailWrapper(designerList.ListName, repository.GetPersonnelWithSkill(designerList.Id), designer, designer, designFacilityId,
                    SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ChangeDesigner, designFacilityId).CanEdit()),
            };
        }

        protected abstract Guid GetDesignFacilityId(TEntity entity);

        protected abstract Guid GetEstimatorId(TEntity entity);

        protected abstract void SetEstimatorId(TEntity entity, Guid personnelId);

        protected abstract Guid GetDesignerId(TEntity entity);

        protected abstract void SetDesignerId(TEntity entity, Guid personnelId);
    }

    /// <summary>
    /// The estimator and designer of an order transaction: those its structures share (none where
    /// they differ); a person chosen is given to every structure of the order.
    /// </summary>
    public class OTPersonnelDetailBuilder : EntityPersonnelDetailBuilder<OrderTransaction>
    {
        public OTPersonnelDetailBuilder(IUnitOfWorkFactory unitOfWorkFactory)
            : base(unitOfWorkFactory, BusinessObjectType.OrderTransaction)
        {
        }

        protected override Guid GetDesignFacilityId(OrderTransaction entity) => entity.DesignFacilityId;

        protected override Guid GetEstimatorId(OrderTransaction entity) => entity.EstimatorId;

        protected override void SetEstimatorId(OrderTransaction entity, Guid personnelId)
        {
            foreach (var structure in entity.Structures)
            {
                structure.EstimatorId = personnelId;
            }
        }

        protected override Guid GetDesignerId(OrderTransaction entity) => entity.DesignerId;

        protected override void SetDesignerId(OrderTransaction entity, Guid personnelId)
        {
            foreach (var structure in entity.Structures)
            {
                structure.DesignerId = personnelId;
            }
        }
    }

    /// <summary>
    /// The estimator and designer of a structure.
    /// </summary>
    public class StructurePersonnelDetailBuilder : EntityPersonnelDetailBuilder<Structure>
    {
        public StructurePersonnelDetailBuilder(IUnitOfWorkFactory unitOfWorkFactory)
            : base(unitOfWorkFactory, BusinessObjectType.Structure)
        {
        }

        protected override Guid GetDesignFacilityId(Structure entity) => entity.DesignFacilityId;

        protected override Guid GetEstimatorId(Structure entity) => entity.EstimatorId;

        protected override void SetEstimatorId(Structure entity, Guid personnelId) => entity.EstimatorId = personnelId;

        protected override Guid GetDesignerId(Structure entity) => entity.DesignerId;

        protected override void SetDesignerId(Structure entity, Guid personnelId) => entity.DesignerId = personnelId;
    }
}

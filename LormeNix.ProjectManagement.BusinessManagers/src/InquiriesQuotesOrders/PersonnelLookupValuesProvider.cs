using System;
using System.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling;
using Unity;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The personnel an order transaction's or a structure's estimator and designer may be: those
    /// with the estimator or the designer skill, as the personnel details pick them, as a table
    /// with Id and Value columns. Null for the other properties.
    /// </summary>
    public class PersonnelLookupValuesProvider : IEditableBusinessPropertyLookupValuesProvider, IBusinessPropertyLookupValuesProvider
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        /// <summary>
        /// The projects shell's gadget configurator resolves this provider before the shell's
        /// configurator registers IUnitOfWorkFactory, so the units of work come from the container
        /// itself, as the registered UnitOfWorkFactory makes them.
        /// </summary>
        public PersonnelLookupValuesProvider(IUnityContainer container)
        {
            _unitOfWorkFactory = new UnitOfWorkFactory(container ?? throw new ArgumentNullException(nameof(container)));
        }

        public object GetLookupValues(BusinessPropertyMetadata property)
        {
            if (property == null)
            {
                return null;
            }

            bool isEstimator = property.Id == Metadata.StructureBusinessPropertyEstimator || property.Id == Metadata.OrderTransactionBusinessPropertyOTEstimator;
            bool isDesigner = property.Id == Metadata.StructureBusinessPropertyDesigner || property.Id == Metadata.OrderTransactionBusinessPropertyOTDesigner;
            if (!isEstimator && !isDesigner)
            {
                return null;
            }

            var unitOfWork = _unitOfWorkFactory.Create<SchedulingUnitOfWork>();
            var repository = unitOfWork.SchedulingPersonnelRepository;
            var selectionList = isEstimator ? repository.GetEstimatorSelectionList() : repository.GetDesignerSelectionList();
            var personnel = repository.GetPersonnelWithSkill(selectionList.Id);

            // The skill's personnel procedure names its columns PersonnelId and PersonnelName (as
            // the scheduling screens read them); the lookup gives them as Id and Value.
            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Value", typeof(string));
            foreach (DataRow row in personnel.Rows)
            {
                table.Rows.Add((Guid)row["PersonnelId"], row["PersonnelName"] as string);
            }

            return table;
        }
    }
}

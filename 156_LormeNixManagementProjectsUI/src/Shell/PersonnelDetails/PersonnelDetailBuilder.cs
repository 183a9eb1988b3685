/*
 * Base for builders that turn a business object into personnel detail wrappers. Subclasses declare
 * which business object type they handle and build the wrappers. The helpers here load either the
 * estimator or the designer selection list together with the table of personnel holding that
 * list's skill.
 */
using System.Collections.Generic;
using System.Data;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Projects.UI.Shared.PersonnelDetails;

namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
    public abstract class PersonnelDetailBuilder : IPersonnelDetailBuilder
    {
        #region Public Methods
        public abstract bool CanCreate(BusinessObjectType businessObjectType);
        public abstract IEnumerable<PersonnelDetailWrapper> Create(SimplePersonnelInput input);
        #endregion Public Methods

        protected (ApplicationSelectionListModel selectionListModel, DataTable dataTable) GetEstimatorValues(SchedulingUnitOfWork unitOfWork)
        {
            var selectionListModel = unitOfWork.SchedulingPersonnelRepository.GetEstimatorSelectionList();
            // The personnel table is keyed by the selection list's Id, so the list must be fetched
            // first; the designer helper follows the same order.
            var dataTable = unitOfWork.SchedulingPersonnelRepository.GetPersonnelWithSkill(selectionListModel.Id);
            return (selectionListModel, dataTable);
        }

        protected (ApplicationSelectionListModel selectionListModel, DataTable dataTable) GetDesignerValues(SchedulingUnitOfWork unitOfWork)
        {
            var selectionListModel = unitOfWork.SchedulingPersonnelRepository.GetDesignerSelectionList();
            var dataTable = unitOfWork.SchedulingPersonnelRepository.GetPersonnelWithSkill(selectionListModel.Id);
            return (selectionListModel, dataTable);
        }
    }
}

/*
 * Connects one structure's estimator to a personnel picker. The getter finds the table row whose
 * id matches the model's estimator id, and the setter writes the chosen id back onto that same
 * model. The audit manager is held alongside the model.
 */
using System.Data;
using System.Linq;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Projects.UI.Shared.PersonnelDetails;

namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
    public class StructureEstimatorGetterSetter : IPersonnelGetter, IPersonnelSetter
    {
        #region Fields

        private readonly AuditManager _auditManager;
        private readonly StructurePersonnelModel _structurePersonnelModel;

        #endregion Fields

        #region Constructor(s)

        public StructureEstimatorGetterSetter(StructurePersonnelModel structurePersonnelModel, AuditManager auditManager)
        {
            _structurePersonnelModel = structurePersonnelModel;
            _auditManager = auditManager;
        }

        #endregion Constructor(s)

        #region IPersonnelGetter Members

        public DataRowView GetFromDataTable(DataTable dataTable, string idColumnName)
        {
            // Returns null when no row carries the estimator id, and a DBNull id cell throws when
            // it is read as Guid.
            return dataTable.DefaultView
                .Cast<DataRowView>()
                .FirstOrDefault(rowView => rowView.Row.Field<System.Guid>(idColumnName) == _structurePersonnelModel.EstimatorId);
        }


        #endregion IPersonnelGetter Members

        #region IPersonnelSetter Members

        /// <summary>
        /// Makes the given personnel the structure's estimator; the change is audited with the structure's other
        /// changes when it is saved.
        /// </summary>
        public void SetPersonnel(System.Guid personnelId)
        {
            // The model is changed in place; saving is left to whoever owns the model.
            _structurePersonnelModel.EstimatorId = personnelId;
        }

        #endregion IPersonnelSetter Members
    }
}

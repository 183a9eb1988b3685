/*
 * Reads and writes one estimator across a set of structure personnel models at once. The getter
 * finds the data table row for the models' shared estimator. The setter writes the chosen id onto
 * every model, so afterwards all the models agree.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Projects.UI.Shared.PersonnelDetails;

namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
    public class OTEstimatorGetterSetter : IPersonnelGetter, IPersonnelSetter
    {
        #region Fields
        private readonly IEnumerable<StructurePersonnelModel> _structurePersonnelModels;
        #endregion Fields

        #region Constructor(s)
        public OTEstimatorGetterSetter(IEnumerable<StructurePersonnelModel> structurePersonnelModels)
        {
            _structurePersonnelModels = structurePersonnelModels;
        }

        #endregion Constructor(s)


        #region IPersonnelGetter Members
        public DataRowView GetFromDataTable(DataTable dataTable, string idColumnName)
        {
            var estimatorToSearchFor = Guid.Empty;
          
            DataRowView estimatorView = null;

            // With no models there is nothing to match, and null is returned.
            if (!_structurePersonnelModels.Any()) return estimatorView;

            // True when the models hold more than one distinct estimator id; for example, ids A,
            // A, B form two groups.
            var allAreSame = _structurePersonnelModels.GroupBy(s => s.EstimatorId).Count() > 1;

            // With mixed estimators the key becomes Guid.Empty, so only a row whose id is
            // Guid.Empty can match; with a single estimator the key is that estimator's id.
            estimatorToSearchFor = allAreSame
                ? Guid.Empty 
                : _structurePersonnelModels.First().EstimatorId;

            // Returns null when no row matches, and a DBNull id cell throws when it is read as
            // Guid.
            estimatorView = dataTable.DefaultView
                .Cast<DataRowView>()
                .FirstOrDefault(rowView => rowView.Row.Field<Guid>(idColumnName) == estimatorToSearchFor);

            return estimatorView;
        }
        #endregion IPersonnelGetter Members


        #region IPersonnelSetter Members
        public void SetPersonnel(Guid personnelId)
        {
            // Changes the models in place; nothing here saves them.
            foreach (var structurePersonnelModel in _structurePersonnelModels)
            {
                structurePersonnelModel.EstimatorId = personnelId;
            }
        }
        #endregion IPersonnelSetter Members
    }
}

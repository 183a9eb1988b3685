/*
 * Supplies the data for a project overview grid. ReloadService loads, on a worker thread, the
 * project of the selected order transaction and the structure tracking-point configurations, then
 * raises ServiceReloaded. After that a caller asks for columns built from the configurations, then
 * for rows built from those columns over the structures of each non-history order transaction.
 * Each row dictionary holds its structure under the StructureModel key. GetSelectedRow uses that
 * entry to find the row of the current navigation node, and ChangeSelectedEntity uses it to
 * navigate to a chosen row. Both getters throw until a reload has filled their state.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectOverview;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using LormeNix.Management.Projects.UI.Shell.Navigation;

namespace LormeNix.Management.Projects.UI.Services
{
    public class ProjectOverviewService : BaseProjectService, IProjectOverviewService
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly INavigationSelectionService _selectionService;
        private readonly IProjectOverviewColumnBuilder _columnBuilder;
        private readonly IProjectOverviewRowBuilder _rowBuilder;
        /// <summary>
        /// Set only by ReloadService, and only when an order transaction is selected; null until
        /// then.
        /// </summary>
        private ProjectModel _project;
        private IEnumerable<ConfigureTrackingPointModel> _trackingPointConfigurations;

        public ProjectOverviewService(ISaveAndLoadService saveAndLoadService, IUnitOfWorkFactory unitOfWorkFactory, INavigationSelectionService selectionService, IProjectOverviewColumnBuilder columnBuilder, IProjectOverviewRowBuilder rowBuilder) : base(saveAndLoadService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _selectionService = selectionService;
            _columnBuilder = columnBuilder;
            _rowBuilder = rowBuilder;
        }

        public event EventHandler ServiceReloaded;

        public IEnumerable<ProjectOverviewGridColumn> GetGridColumns()
        {
            // The columns depend on the loaded configurations, so calling this before a successful
            // reload throws.
            if (_trackingPointConfigurations == null)
            {
                throw new InvalidOperationException(nameof(_trackingPointConfigurations));
            }

            return _columnBuilder.CreateColumns(_trackingPointConfigurations);
        }

        public IEnumerable<ExpandoObject> GetGridRows(IEnumerable<ProjectOverviewGridColumn> columns)
        {
            if (_project == null)
            {
                throw new InvalidOperationException(nameof(_project));
            }

            if (columns == null)
            {
                throw new ArgumentNullException(nameof(columns));
            }

            List<ExpandoObject> rows = new();
            // History transactions are skipped. The rows of the remaining transactions are
            // appended in transaction order.
            foreach (OrderTransactionModel orderTransaction in _project.OrderTransactions.Where(x => !x.IsHistory))
            {
                rows.AddRange(_rowBuilder.CreateRows(columns, orderTransaction.Structures));
            }

            return rows;
        }

        public IDictionary<string, object> GetSelectedRow(IEnumerable<IDictionary<string, object>> rows)
        {
            if (rows == null)
            {
                throw new ArgumentNullException(nameof(rows));
            }

            IDictionary<string, object> selectedRow = null;
            // A linear scan where the first match wins. Rows without a StructureModel entry, or
            // whose entry is another type, are skipped. Null is returned when no row matches the
            // selected node's Id.
            foreach (IDictionary<string, object> row in rows)
            {
                if (!row.TryGetValue(nameof(StructureModel), out object structureObject))
                {
                    continue;
                }

                if (structureObject is not StructureModel structure)
                {
                    continue;
                }

                if (structure.Id != _selectionService.SelectedNavigationNode.Id)
                {
                    continue;
                }

                selectedRow = row;
                break;
            }

            return selectedRow;
        }

        public void ChangeSelectedEntity(IDictionary<string, object> selectedRow)
        {
            if (selectedRow == null)
            {
                throw new ArgumentNullException(nameof(selectedRow));
            }

            // A row without a usable StructureModel entry is ignored silently, while a null row
            // throws.
            if (selectedRow.TryGetValue(nameof(StructureModel), out object structureObject))
            {
                if (structureObject is StructureModel structure)
                {
                    _selectionService.NavigateToNodeByIdAndType(structure.DatabaseId, structure.BusinessObjectType);
                }
            }
        }

        protected override async Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? type)
        {
            // The unit of work is disposed only after the awaited Task.Run completes, so the
            // repository calls inside it finish first.
            using (ProjectOverviewUnitOfWork unitOfWork = _unitOfWorkFactory.Create<ProjectOverviewUnitOfWork>())
            {
                // With no order transaction selected, nothing is loaded, the previous project and
                // configurations remain, and ServiceReloaded is not raised.
                if (_selectionService.SelectedOrderTransaction != null)
                {
                    await Task.Run(() =>
                    {
                        _project = unitOfWork.Repository.GetProjectByDatabaseId(_selectionService.SelectedOrderTransaction.ParentDbId);
                        _trackingPointConfigurations = unitOfWork.Repository.GetStructureTrackingPointConfigurations();
                    });

                    RaiseServiceReloadedEvent();
                }
            }
        }

        protected virtual void RaiseServiceReloadedEvent()
        {
            ServiceReloaded?.Invoke(this, EventArgs.Empty);
        }
    }
}

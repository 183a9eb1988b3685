using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.ManagementHandlers;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    /// <summary>
    /// The facility's work stations, each shown with its facility link. While the tab is shown,
    /// production is asked for its assembly stations (part 150's work station endpoint); a station it
    /// names is an assembly station.
    /// </summary>
    public class WorkStationsViewModel : EmptyViewModel
    {
        private readonly Facility _facility;
        private readonly IProductionIntegrationService _productionIntegrationService;
        private readonly WorkStationEndpoint _endpoint;
        private readonly ObservableCollection<DisplayWorkStation> _displayWorkStations = new ObservableCollection<DisplayWorkStation>();
        private DisplayWorkStation _selectedDisplayWorkStation;
        private bool _hasChanges;

        public WorkStationsViewModel(IAdminController controller, IProductionIntegrationService productionIntegrationService, IWorkStationManagerBC workStationManagerBC)
        {
            _facility = controller.CurrentOrganization as Facility;
            _productionIntegrationService = productionIntegrationService;
            _endpoint = new WorkStationEndpoint(new NetFrameworkIntegrationJsonSerializer(), HandleAssemblyStationsImport);
            foreach (FacilityWorkStation facilityWorkStation in _facility.FacilityWorkStations)
            {
                _displayWorkStations.Add(new DisplayWorkStation(facilityWorkStation, workStationManagerBC.Get(facilityWorkStation.WorkStationID)));
            }
            _selectedDisplayWorkStation = _displayWorkStations.FirstOrDefault();
        }

        public ObservableCollection<DisplayWorkStation> DisplayWorkStations
        {
            get { return _displayWorkStations; }
        }

        public DisplayWorkStation SelectedDisplayWorkStation
        {
            get { return _selectedDisplayWorkStation; }
            set { SetObject(ref _selectedDisplayWorkStation, value, "SelectedDisplayWorkStation"); }
        }

        public bool HasChanges
        {
            get { return _hasChanges; }
            set { Set(ref _hasChanges, value, "HasChanges"); }
        }

        /// <summary>
        /// Starts the endpoint (licence and configuration permitting) and asks production for the
        /// facility's assembly stations.
        /// </summary>
        public async void StartEndPoint()
        {
            await _productionIntegrationService.SendAssemblyStationsRequest(_facility.Id, _endpoint);
        }

        public async void CleanUp()
        {
            if (_endpoint.IsRunning)
            {
                await _endpoint.StopAsync();
            }
        }

        /// <summary>
        /// The facility's work stations named among production's assembly stations (ignoring case)
        /// become assembly stations, the others not; a change is flagged.
        /// </summary>
        private Task HandleAssemblyStationsImport(AssemblyStationsImport import)
        {
            var names = (import.AssemblyStations ?? Enumerable.Empty<AssemblyStation>())
                .Select(station => (station.Name ?? string.Empty).Trim()).ToList();
            foreach (DisplayWorkStation display in _displayWorkStations)
            {
                bool isAssembly = names.Any(name => name.Equals((display.WorkStation.Name ?? string.Empty).Trim(), StringComparison.InvariantCultureIgnoreCase));
                if (display.WorkStation.IsAssembly != isAssembly)
                {
                    display.WorkStation.IsAssembly = isAssembly;
                    HasChanges = true;
                }
            }
            return Task.CompletedTask;
        }
    }
}

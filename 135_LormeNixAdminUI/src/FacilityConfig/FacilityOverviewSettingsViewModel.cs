using System;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.ManagementHandlers;

namespace LormeNix.Admin.UI.FacilityConfig
{
    /// <summary>
    /// The facility overview's settings: the current facility, whose cutting schemes production is asked
    /// for while the tab is shown (part 150's cutting scheme endpoint, as part 182's group overview
    /// starts its endpoint).
    /// </summary>
    public class FacilityOverviewSettingsViewModel : EmptyViewModel
    {
        private readonly Facility _facility;
        private readonly IProductionIntegrationService _productionIntegrationService;
        private readonly CuttingSchemeEndpoint _endpoint;

        public FacilityOverviewSettingsViewModel(IAdminController controller, IProductionIntegrationService productionIntegrationService)
        {
            _facility = controller.CurrentOrganization as Facility;
            _productionIntegrationService = productionIntegrationService;
            _endpoint = new CuttingSchemeEndpoint(new NetFrameworkIntegrationJsonSerializer(), HandleCuttingSchemesImport);
        }

        public Facility Facility
        {
            get { return _facility; }
        }

        /// <summary>
        /// Starts the endpoint (licence and configuration permitting) and asks production for the
        /// facility's cutting schemes.
        /// </summary>
        public async void StartEndPoint()
        {
            await _productionIntegrationService.SendCuttingSchemeRequest(_facility.Id, _endpoint);
        }

        public async void StopEndPoint()
        {
            if (_endpoint.IsRunning)
            {
                await _endpoint.StopAsync();
            }
        }

        /// <summary>
        /// Each scheme production names that the facility does not list yet (by file name, as the
        /// uniqueness rule compares them) is added to it, active.
        /// </summary>
        private Task HandleCuttingSchemesImport(CuttingSchemesImport import)
        {
            var facilityManager = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();
            foreach (var scheme in import.CuttingSchemes ?? Enumerable.Empty<IntegrationMessaging.Messages.CuttingScheme>())
            {
                string name = (scheme.Name ?? string.Empty).Trim();
                if (name.Length > 0 && !_facility.CuttingSchemes.Any(f => f.FileName != null && f.FileName.Trim().Equals(name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    facilityManager.AddChild(_facility, new Administration.BusinessEntities.BusinessOrganizationConfiguration.CuttingScheme { FileName = name, IsActive = true, FacilitiesId = _facility.Id });
                }
            }
            return Task.CompletedTask;
        }
    }
}

/*
 * Copies an existing facility into a new one under a business the user picks, with the source
 * facility's business selected by default. OK runs only when the base Validate returns no errors.
 * It compares the configuration blocks resolved for the source facility and for the chosen
 * business, then creates and names the new facility, copies the source into it, inserts it through
 * CommonService and finally copies the remaining properties. The two block comparisons are passed
 * on to the copy steps, and the last copy step is called only after the insert.
 */
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.Services;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.UI.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Admin.UI.Dialogs
{
    public class CopyFacilityViewModel : ValidatableViewModel
    {
        private readonly IFacilityManagerBC _facilityMBC;
        private readonly IConfigurationBlockManagerBC _configurationBlockMBC;
        private readonly FacilityCreationService _facilityCreationService;
        private readonly CommonService _commonService;
        private readonly Facility _sourceFacility;

        public CopyFacilityViewModel(
            IFacilityManagerBC fmbc,
            IConfigurationBlockManagerBC cbmbc,
            FacilityCreationService facilityCreationService,
            CommonService commonService,
            IList<Business> businesses,
            Facility sourceFacility)
        {
            this._facilityMBC = fmbc;
            this._configurationBlockMBC = cbmbc;
            this._facilityCreationService = facilityCreationService;
            this._commonService = commonService;
            this._sourceFacility = sourceFacility;

            this.Businesses = businesses;
            this.OKCommand = new DelegateCommand(() => OnOK());
            this.CancelCommand = new DelegateCommand(() => OnRequestClose(false));

            // Once the businesses have been established, set the selected business to the business of the source facility.
            this.SelectedBusiness = Businesses.First(b => b.Id == _sourceFacility.Business.Id);
        }

        public IList<Business> Businesses { get; }

        public Business SelectedBusiness { get; set; }

        public string FacilityName { get; set; }

        /// <summary>
        /// new hides the base class's command properties, so code typed as ValidatableViewModel
        /// still reaches the base members rather than these.
        /// </summary>
        public new ICommand OKCommand { get; }

        public new ICommand CancelCommand { get; }

        private void OnOK()
        {
            // If validation reports any error, nothing is created and the dialog stays open.
            if (Validate().Count == 0)
            {
                // Each block type is looked up twice, once keyed by the source facility's id and
                // once by the selected business's id. Matching block ids mean both resolve to the
                // same block.
                LormeNix.Common.IConfigurationBlock currentBusinessBlockElement =
                    this._configurationBlockMBC
                        .GetBlock<CompanyConfigurationBlockElement>(this._sourceFacility.Id);
                LormeNix.Common.IConfigurationBlock selectedBusinessBlockElement =
                    this._configurationBlockMBC
                        .GetBlock<CompanyConfigurationBlockElement>(this.SelectedBusiness.Id);

                LormeNix.Common.IConfigurationBlock currentBusinessLaborCostSchemeBlockElement =
                    this._configurationBlockMBC
                        .GetBlock<LaborCostSchemeConfigurationBlockElement>(this._sourceFacility.Id);
                LormeNix.Common.IConfigurationBlock selectedBusinessLaborCostSchemeBlockElement =
                    this._configurationBlockMBC
                        .GetBlock<LaborCostSchemeConfigurationBlockElement>(this.SelectedBusiness.Id);

                // These two flags are the only result of the four lookups; they are passed to the
                // copy steps and not acted on here.
                bool companyBlockIDsMatch = currentBusinessBlockElement.Id == selectedBusinessBlockElement.Id;
                bool laborCostSchemeBlockIDsMatch = currentBusinessLaborCostSchemeBlockElement.Id == selectedBusinessLaborCostSchemeBlockElement.Id;

                // The facility is created for the selected business and named from the entered
                // text before copying, so CopyFacility receives it already named.
                Facility newFacility = this._facilityCreationService.CreateFacility(this.SelectedBusiness);
                newFacility.Name = FacilityName;

                this._facilityCreationService.CopyFacility(newFacility, _sourceFacility, companyBlockIDsMatch, laborCostSchemeBlockIDsMatch);

                // Insert comes before the post-save copy, so CopyPostSaveFacilityProperties gets a
                // facility that is already inserted, and only the labor-cost flag is passed to it.
                this._commonService.Insert(newFacility);

                this._facilityCreationService.CopyPostSaveFacilityProperties(newFacility, _sourceFacility, laborCostSchemeBlockIDsMatch);
                this.OnRequestClose(true);
            }
        }
    }
}

/*
 * Wraps a FacilityService together with its Service for data binding, and keeps the facility
 * service's unit cost and unit price formulas in step with Formula objects. The constructor loads
 * both formulas from the ids stored on the facility service through ResetFormulas. After that,
 * assigning a formula writes its Id back to the facility service and zeroes the matching fixed
 * amount, so choosing a formula leaves no fixed value behind.
 */
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.ManagerBC;
using System;

namespace LormeNix.Admin.UI.FacilityConfig.Products
{
    public class DisplayService : ObservableObject
    {
        private Service _service;
        private FacilityService _facilityService;
        private Formula _unitCostFormula;
        private Formula _unitPriceFormula;

        /// <summary>
        /// ResetFormulas reads _facilityService, so the field must be assigned before that call; a
        /// null facilityService makes the constructor throw when the formula ids are read.
        /// </summary>
        public DisplayService(FacilityService facilityService, Service service)
        {
            _facilityService = facilityService;
            _service = service;

            ResetFormulas();
        }

        public Service Service
        {
            get
            {
                return _service;
            }
            set
            {
                Set(ref _service, value, "Service");
            }
        }

        public FacilityService FacilityService
        {
            get
            {
                return _facilityService;
            }
            set
            {
                Set(ref _facilityService, value, "FacilityService");
            }
        }

        public Formula UnitCostFormula
        {
            get
            {
                return _unitCostFormula;
            }
            set
            {
                // The body runs only when Set reports a change. A non-null formula zeroes
                // UnitCost. A null formula leaves UnitCost as it is and only clears
                // UnitCostFormulaId.
                if (Set(ref _unitCostFormula, value, "UnitCostFormula"))
                {
                    if (value != null)
                    {
                        if (_facilityService.UnitCost != 0)
                        {
                            _facilityService.UnitCost = 0;
                        }
                    }
                    _facilityService.UnitCostFormulaId = _unitCostFormula != null ? _unitCostFormula.Id : (Guid?)null;
                }
            }
        }

        public Formula UnitPriceFormula
        {
            get
            {
                return _unitPriceFormula;
            }
            set
            {
                // Follows the same rule as UnitCostFormula, applied to UnitPrice and
                // UnitPriceFormulaId.
                if (Set(ref _unitPriceFormula, value, "UnitPriceFormula"))
                {
                    if (value != null)
                    {
                        if (_facilityService.UnitPrice != 0)
                        {
                            _facilityService.UnitPrice = 0;
                        }
                    }
                    _facilityService.UnitPriceFormulaId = _unitPriceFormula != null ? _unitPriceFormula.Id : (Guid?)null;
                }
            }
        }

        /// <summary>
        /// Assigns the backing fields directly, so neither property setter runs. No change
        /// notification is raised, and the facility service's amounts and ids are left untouched.
        /// </summary>
        public void ResetFormulas()
        {
            FormulaManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>();

            if (_facilityService.UnitCostFormulaId != null)
            {
                _unitCostFormula = manager.Get((Guid)_facilityService.UnitCostFormulaId);
            }
            else
            {
                _unitCostFormula = null;
            }

            if (_facilityService.UnitPriceFormulaId != null)
            {
                _unitPriceFormula = manager.Get((Guid)_facilityService.UnitPriceFormulaId);
            }
            else
            {
                _unitPriceFormula = null;
            }
        }
    }
}

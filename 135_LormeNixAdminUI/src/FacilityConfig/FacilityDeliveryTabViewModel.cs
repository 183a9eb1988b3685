/*
 * Backs a facility's delivery settings tab by editing a clone of the controller's current
 * organization, so that the original stays unchanged until save. The constructor builds the clone,
 * loads the selection lists and builds one cost row per non-sales delivery area. The bound
 * commands write straight into the clone. DoSave sends each area row to the organization
 * configuration service before the base save runs. DiscardChanges copies the original back over
 * the clone and rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Common.UI.ViewModel;
namespace LormeNix.Admin.UI.FacilityConfig
{
public class FacilityDeliveryTabViewModel : SavableBaseViewModel, ISyncOnDemand, IAdminLockable
{
   private readonly IAdminController _controller;
   private readonly AdminLockingInfo _lockingInfo;
   private readonly Facility _originalFacility;
   private readonly Facility _facility;
   private readonly ObservableCollection<DeliveryCostToArea> _deliveryCostToAreas =
   new ObservableCollection<DeliveryCostToArea>();
   private readonly IReadOnlyList<ApplicationSelectionListItem> _deliverySetLoadings;
   private readonly List<DistributionLevel> _distributionLevels;
   private readonly IReadOnlyList<ApplicationSelectionListItem> _facilityDeliveryQuantities;
   private readonly DelegateCommand<DeliveryCostMethod?> _checkBoxCommand;
   private readonly DelegateCommand<DeliveryCostMethod?> _radioSelectedCommand;
   private readonly DelegateCommand<DeliveryCostToArea> _deliveryCostToAreaIsDefaultChangedCommand;
   private readonly DelegateCommand<bool?> _calculateVolumePerItemChangedCommand;
   private readonly DelegateCommand<bool?> _applyDeliveryMarkupCommand;
   private readonly FormulaLookUpViewModel _deliveryCostFormulaLookUpViewModel;
   public FacilityDeliveryTabViewModel(IAdminController controller,
   SavableViewModelDependencies dependencies, FormulaLookUpViewModel deliveryCostFormulaLookUpViewModel) : base(dependencies)
   {
      _controller = controller;
      _checkBoxCommand = new DelegateCommand<DeliveryCostMethod?>(CheckBoxChecked);
      _radioSelectedCommand = new DelegateCommand<DeliveryCostMethod?>(RadioButtonSelected);
      _deliveryCostToAreaIsDefaultChangedCommand = new DelegateCommand<DeliveryCostToArea>(DeliveryCostToAreaIsDefaultChanged);
      _calculateVolumePerItemChangedCommand = new DelegateCommand<bool?>(CalculateVolumePerItemChanged);
      _applyDeliveryMarkupCommand = new DelegateCommand<bool?>(SetDeliveryMarkup);
      // The current organization must be a Facility, because the cast result is dereferenced on
      // the next line.
      _originalFacility = _controller.CurrentOrganization as Facility;
      _facility = _originalFacility.Clone() as Facility;
      _deliveryCostFormulaLookUpViewModel = deliveryCostFormulaLookUpViewModel;
      _deliveryCostFormulaLookUpViewModel.Initialize();
      // This runs after both facility fields are set, because the row lookup reads the original's
      // areas and the clone's existing rows.
      GetDeliveryCostToAreas();
      _deliverySetLoadings = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.FacilityDeliverySetLoading, false);
      // Holds every DistributionLevel value in declaration order.
      _distributionLevels = new List<DistributionLevel>(Enum.GetValues(typeof(DistributionLevel)) as IEnumerable<DistributionLevel>);
      _facilityDeliveryQuantities = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(
      ApplicationSelectionListCategoryType.FacilityDeliveryQuantity, false);
      // The lock is tied to the clone, not to the original.
      _lockingInfo = new AdminLockingInfo(AdminLockingInfo.FacilityEditLockingId, _facility);
   }
   /// <summary>
   /// A new array is built on every read.
   /// </summary>
   public Type[] EntityTypes
   {
      get
      {
         var entityTypes = new List<Type>();
         entityTypes.Add(typeof(IConfigurationBlock));
         entityTypes.Add(typeof(IOrganization));
         entityTypes.Add(typeof(WorkStation));
         entityTypes.Add(typeof(WorkStationCapacity));
         entityTypes.Add(typeof(LaborCostSchemeFacility));
         entityTypes.Add(typeof(MaterialCostCategoryFacility));
         entityTypes.Add(typeof(FacilityProduct));
         entityTypes.Add(typeof(FacilityService));
         entityTypes.Add(typeof(PricingSetting));
         entityTypes.Add(typeof(TrackingPointFacility));
         entityTypes.Add(typeof(LormeNix.Common.BusinessEntities.ContactInformation.EmailAddress));
         entityTypes.Add(typeof(LormeNix.Common.BusinessEntities.ContactInformation.PostalAddress));
         entityTypes.Add(typeof(LormeNix.Common.BusinessEntities.ContactInformation.PhoneNumber));
         entityTypes.Add(typeof(LormeNix.Common.BusinessEntities.Formulas.Formula));
         return entityTypes.ToArray();
      }
   }
   public bool InclusiveIndication
   {
      get { return false; }
   }
   public AdminLockingInfo LockingInfo
   {
      get { return _lockingInfo; }
   }
   public ObservableCollection<DeliveryCostToArea> DeliveryCostToAreas
   {
      get { return _deliveryCostToAreas; }
   }
   public ICommand DeliveryCostToAreaIsDefaultChangedCommand
   {
      get { return _deliveryCostToAreaIsDefaultChangedCommand; }
   }
   public ICommand CalculateVolumePerItemChangedCommand
   {
      get { return _calculateVolumePerItemChangedCommand; }
   }
   public ICommand RadioSelectedCommand
   {
      get { return _radioSelectedCommand; }
   }
   public ICommand CheckBoxCommand
   {
      get { return _checkBoxCommand; }
   }
   public ICommand ApplyDeliveryMarkupCommand
   {
      get { return _applyDeliveryMarkupCommand; }
   }
   public IReadOnlyList<ApplicationSelectionListItem> FacilityDeliveryQuantities
   {
      get { return _facilityDeliveryQuantities; }
   }
   public IEnumerable<DistributionLevel> DistributionLevels
   {
      get { return _distributionLevels; }
   }
   public IReadOnlyList<ApplicationSelectionListItem> DeliverySetLoadings
   {
      get { return _deliverySetLoadings; }
   }
   public Facility Facility
   {
      get { return _facility; }
   }
   public FormulaLookUpViewModel DeliveryCostFormulaLookUpViewModel
   {
      get { return _deliveryCostFormulaLookUpViewModel; }
   }
   public Formula SelectedDeliveryCostCalculationFormula
   {
      get { return _facility.DeliveryCostCalculationFormula; }
      set
      {
         // Reassigning the same formula does not mark the tab as changed.
         if (_facility.DeliveryCostCalculationFormula != value)
         {
            _facility.DeliveryCostCalculationFormula = value;
            HasChanges = true;
         }
      }
   }
   /// <summary>
   /// Only the cloned facility is handed to the controller for refresh.
   /// </summary>
   public void Refresh()
   {
      var models = new List<BaseEntity> { Facility };
      _controller.RefreshModels(models, this);
   }
   public override void DiscardChanges()
   {
      // The original is copied into the existing clone rather than replacing it, so anything bound
      // to Facility keeps the same instance.
      ManagerBCHelper.DeepCopy(_originalFacility, Facility,
      EntityCacheFactory.Instance.GetCache<Facility>());
      // The deep copy bypasses the setter, so the formula change has to be announced explicitly.
      OnPropertyChanged("SelectedDeliveryCostCalculationFormula");
      // The rows must be cleared first, because GetDeliveryCostToAreas only appends.
      DeliveryCostToAreas.Clear();
      GetDeliveryCostToAreas();
   }
   /// <summary>
   /// Matches each delivery area of the original facility to the clone's row by area id, and skips
   /// sales areas. For example, if the clone holds rows for areas A and B and the organization has
   /// delivery areas A and C, the collection gets the clone's A row plus a new C row with cost 0
   /// and not default.
   /// </summary>
   private void GetDeliveryCostToAreas()
   {
      var area = ManagerBCMapper.Instance.GetManagerBC<SalesDeliveryAreaManagerBC,
         SalesDeliveryArea>();
      foreach (var sda in area.GetSalesDeliveryAreasByOrganization(_originalFacility))
      {
         if (!sda.IsSalesArea)
         {
            //find matching delivery area
            var cta = _facility.DeliveryCostToAreas.FirstOrDefault(
               item => item.SalesDeliveryAreaId.Equals(sda.Id));
            // A new row goes only into the bound collection and is not added to the clone's own
            // DeliveryCostToAreas.
            _deliveryCostToAreas.Add(cta ??
               new DeliveryCostToArea(sda, 0, false));
         }
      }
   }
   protected override ResultInfo DoSave()
   {
      // Every shown row, including ones never edited, is passed on with its cost converted to a
      // string, before the base save persists the model.
      foreach (var deliveryCostToArea in DeliveryCostToAreas)
      {
         BusinessOrganizationConfigurationService.ProceedCostToAreaValueChanged(
         _facility, deliveryCostToArea.SalesDeliveryArea,
         deliveryCostToArea.CostToArea.ToString(), deliveryCostToArea.IsDefault);
      }
      return base.DoSave();
   }
   protected override object GetModel()
   {
      return Facility;
   }
   /// <summary>
   /// Makes the selected row the default by clearing the first row currently marked default and
   /// then marking the selected one. A null row, or one that is already default, is left alone.
   /// </summary>
   private void DeliveryCostToAreaIsDefaultChanged(DeliveryCostToArea selected)
   {
      if (selected != null && !selected.IsDefault)
      {
         //find first isDefault and change to false
         var cta = _deliveryCostToAreas.FirstOrDefault(d => d.IsDefault);
         if (cta != null)
         {
            cta.IsDefault = false;
         }

         selected.IsDefault = true;
      }
   }
   private void CalculateVolumePerItemChanged(bool? isChecked)
   {
      // Only an explicit uncheck resets PlateThickness to 0. Checking it, or a null value, leaves
      // the thickness as it is.
      if (isChecked.HasValue && !isChecked.Value)
      {
         _facility.PlateThickness = 0;
      }
   }
   private void RadioButtonSelected(DeliveryCostMethod? item)
   {
      // The command parameter must not be null, because .Value throws on null.
      _facility.DeliveryCostMethod = item.Value;
   }
   /// <summary>
   /// Toggles one method flag in the DeliveryCostCalculationMethods bitmask. If the removed flag
   /// was the active DeliveryCostMethod, the first remaining flag in enum declaration order becomes
   /// active. For example, with A|B enabled and A active, unchecking A leaves B enabled and active.
   /// </summary>
   private void CheckBoxChecked(DeliveryCostMethod? item)
   {
      if ((_facility.DeliveryCostCalculationMethods & item) > 0)
      {
         _facility.DeliveryCostCalculationMethods &= ~item.Value;
         if (_facility.DeliveryCostMethod == item)
         {
            // The scan follows enum declaration order, so the earliest declared remaining flag
            // wins.
            foreach (DeliveryCostMethod calculationMethod in Enum.GetValues(typeof(DeliveryCostMethod)))
            {
               if ((_facility.DeliveryCostCalculationMethods & calculationMethod) > 0)
               {
                  _facility.DeliveryCostMethod = calculationMethod;
                  break;
               }
            }
            // The method still equals the removed flag only when no flag remains, so 0 marks that
            // no method is selected.
            if (_facility.DeliveryCostMethod == item)
            {
               _facility.DeliveryCostMethod = 0;
            }
         }
      }
      else
      {
         _facility.DeliveryCostCalculationMethods |= item.Value;
      }
   }
   private void SetDeliveryMarkup(bool? b)
   {
      // A null checkbox state leaves ApplyDeliveryMarkup unchanged.
      if (b.HasValue)
      {
         _facility.ApplyDeliveryMarkup = b.Value;
      }
   }
}
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.Validation;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.OperationsCostsManagement;
using LormeNix.Common.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.ConfigurationBlocks.Elements;
using LormeNix.Common.UI.Dialogs;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using Unity;
using Unity.Resolution;


namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    /// Provides the dialogs and operations used to manage operations costs.
    /// </summary>
    public sealed class OperationsCostsManagementService : DialogService
    {
        private  readonly IUnityContainer _container;
        private readonly ITaxRatePercentCalculator _taxRatePercentCalculator;
        private readonly TaxRateGroupManagerBC _taxRateGroupManagerBC;
        private readonly TaxRateGroupAssignmentManagerBC _taxRateGroupAssignmentManagerBC;
        /// <summary>
        /// Initializes a new instance of the <see cref="OperationsCostsManagementService" /> class.
        /// </summary>
        /// <param name="container">An instance of the container interface.</param>
        /// <param name="taxRatePercentCalculator">The tax rate percent calculator.</param>
        public OperationsCostsManagementService(IUnityContainer container, ITaxRatePercentCalculator taxRatePercentCalculator)
        {
            _container = container;
            _taxRatePercentCalculator = taxRatePercentCalculator;
            // Both manager BCs are resolved once here and reused by every tax rate group call on
            // this service.
            _taxRateGroupManagerBC =
                    ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>();
            _taxRateGroupAssignmentManagerBC =
                   ManagerBCMapper.Instance
                       .GetManagerBC<TaxRateGroupAssignmentManagerBC, TaxRateGroupAssignment>();

        }



        /// <summary>
        /// Show the assign effective tax rate type to the Tax Rate Group dialog.
        /// </summary>
        /// <param name="taxRateGroup">The selected tax rate group.</param>
        /// <param name="shellId">The shell's id associated to the dialog.</param>
        /// <returns>The collection of assign effective tax rate type to the Tax Rate Group</returns>
        public EntityCollection<TaxRateGroupType> ShowAssignTaxRateTypeToTaxRateGroupDialog(TaxRateGroup taxRateGroup, Guid shellId)
        {
            // The shellId override is passed by parameter name, so it must match the window
            // constructor's parameter name.
            var dialog = _container.Resolve<AssignTaxRateTypeToTaxRateGroupWindow>(new ParameterOverride("shellId", shellId));
            dialog.ViewModel.Initialize(taxRateGroup);
            // FindActiveWindow sets the owner so the modal dialog stays in front of the active
            // window.
            dialog.Owner = FindActiveWindow();
            dialog.ShowDialog();
            // The selection is returned whether the dialog was accepted or cancelled; the dialog
            // result is not checked.
            return dialog.ViewModel.SelectedTaxRateTypes;
        }

        /// <summary>
        /// Show the constant usage dialog.
        /// </summary>
        /// <param name="constant">The consatnt entity.</param>
        public void ShowConstantUsageDialog(Constant constant)
        {
            // With a null constant nothing is shown and no usage lookup is made.
            if (constant != null)
            {
                // Usage is loaded before the dialog is resolved so the dialog opens already
                // filled.
                IEnumerable<CalculationUsageInformation> usageInformation =
                    ManagerBCMapper.Instance.GetManagerBC<ConstantManagerBC, Constant>().GetConstantUsageInformation(constant);

                CalculationUsageDialog dialog = _container.Resolve<CalculationUsageDialog>();

                string objectType = string.Empty;

                switch (constant.ObjectType)
                {
                    case ObjectType.Constant:
                        objectType = Resource.ObjectType_Constant;
                        break;
                    case ObjectType.Variable:
                        objectType = Resource.ObjectType_Variable;
                        break;
                    default:
                        // Only Constant and Variable have display names; any other ObjectType
                        // stops here before the dialog opens.
                        throw new Exception(string.Format("Unhandled case: {0}.", constant.ObjectType));
                }

                dialog.ViewModel.Initialize(objectType, constant.Name, usageInformation);
                dialog.Owner = FindActiveWindow();

                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Show the available rate types dialog.
        /// </summary>
        /// <param name="rateGroupEffectiveDate">The selected rate group effective date.</param>
        /// <param name="rateGroup">The rate group entity.</param>
        /// <param name="shellId">The shell id associated to the dialog.</param>
        /// <returns>The collection of assigned rate group effective date types.</returns>
        public EntityCollection<RateGroupEffectiveDateTypes> ShowAvailableRateTypesDialog(RateGroupEffectiveDate rateGroupEffectiveDate, RateGroup rateGroup, Guid shellId)
        {
            if (rateGroupEffectiveDate != null)
            {
                // The types already on this effective date are excluded so the dialog offers only
                // rate types not yet assigned.
                IEnumerable<RateGroupEffectiveDateTypes> excludedRateTypes = rateGroupEffectiveDate.RateGroupEffectiveDateTypes;
                // rateGroup is dereferenced here without a null check; only rateGroupEffectiveDate
                // is checked above.
                EntityCollection<RateGroupEffectiveDateTypes> rateTypes =
                    GetAvailableRateGroupEffectiveDateTypes(rateGroup.ConfigurationBlock,
                                                            excludedRateTypes,
                                                            rateGroupEffectiveDate, rateGroup.TypeId);

                AvailableRateTypesWindow dialog = _container.Resolve<AvailableRateTypesWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.AddNew;
                dialog.ViewModel.RateGroup = rateGroup;
                dialog.ViewModel.SelectedRateGroupEffectiveDate = rateGroupEffectiveDate;
                dialog.ViewModel.Initialize(rateTypes);
                dialog.Owner = FindActiveWindow();
                dialog.ShowDialog();
                // The selection is returned regardless of how the dialog closed; null is returned
                // only when no effective date is given.
                return dialog.ViewModel.SelectedRateGroupEffectiveDateTypes;
            }
            return null;
        }

        /// <summary>
        /// Show the New Tax Rate Type Dialog.
        /// </summary>
        /// <param name="organization">The organization.</param>
        /// <param name="isDiscountView">The is discount view parameter</param>
        /// <param name="shellId">The shellId.</param>
        /// <returns>The new <see cref="IRateType"/>.</returns>
        public RateType ShowNewRateTypeDialog(IOrganization organization, bool isDiscountView, Guid shellId)
        {
            RateType rateType = null;
            if (organization != null)
            {
                RateTypeWindow dialog = _container.Resolve<RateTypeWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.AddNew;
                dialog.ViewModel.IsDiscountView = isDiscountView;
                // CreateRateType can return null when the organization has no rate type
                // configuration block, and that null is passed on to Initialize.
                dialog.ViewModel.Initialize(CreateRateType(organization, isDiscountView));
                dialog.Owner = FindActiveWindow();
                // Only an accepted dialog returns the rate type; a cancel or close leaves null,
                // the same as a null organization or a missing configuration block.
                if (dialog.ShowDialog() == true)
                {
                    rateType = dialog.ViewModel.RateType;
                }
            }

            return rateType;
        }

        /// <summary>
        /// Show the edit rate type dialog.
        /// </summary>
        /// <param name="rateType">The <see cref="IRateType"/>.</param>
        /// <param name="isDiscountView">The is discount view parameter</param>
        /// <param name="shellId">The shellId.</param>
        public void ShowEditRateTypeDialog(RateType rateType, bool isDiscountView, Guid shellId)
        {
            if (rateType != null)
            {
                RateTypeWindow dialog = _container.Resolve<RateTypeWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.Edit;
                dialog.ViewModel.IsDiscountView = isDiscountView;
                // The dialog edits a clone, so cancelling leaves the caller's rate type untouched;
                // any saved changes must be applied by the view model, not through this reference.
                dialog.ViewModel.Initialize(rateType.Clone() as RateType);
                dialog.Owner = FindActiveWindow();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Removes the <paramref name="rateType"/> from the <paramref name="rateGroup"/>.
        /// </summary>
        /// <param name="rateType">The rate type that will be removed.</param>
        /// <param name="rateGroup">The rate group.</param>
        public void RemoveRateTypeFromRateGroup(RateType rateType,RateGroup rateGroup)
        {
            // Matches are collected first and removed in a second pass, because removing from
            // RateGroupEffectiveDateTypes while it is being enumerated would invalidate the inner
            // foreach.
            var removableItems = new Dictionary<RateGroupEffectiveDate, EntityCollection<RateGroupEffectiveDateTypes>>();
            foreach (RateGroupEffectiveDate rateGroupEffectiveDate in rateGroup.EffectiveDates)
            {
                foreach (RateGroupEffectiveDateTypes item in rateGroupEffectiveDate.RateGroupEffectiveDateTypes)
                {
                    // Matching is by entity identity through ManagerBCHelper.HasSameIdentity, not
                    // by reference, so a cloned or reloaded RateType still matches the one held by
                    // the effective date.
                    if (ManagerBCHelper.HasSameIdentity(item.RateType, rateType))
                    {
                        // One collection per effective date; a rate type assigned more than once
                        // to the same date adds every matching item to that date's entry.
                        if (removableItems.ContainsKey(rateGroupEffectiveDate))
                        {
                            removableItems[rateGroupEffectiveDate].Add(item);
                        }
                        else
                        {
                            removableItems.Add(rateGroupEffectiveDate, new EntityCollection<RateGroupEffectiveDateTypes> { item });
                        }
                    }
                }
            }
            // Each effective date gets a single RemoveRateTypes call with all its matches; an
            // effective date with no matches is never passed.
            foreach (var removableItem in removableItems)
            {
                RateGroupEffectiveDateBC.RemoveRateTypes(removableItem.Key, removableItem.Value);

            }
        }

        /// <summary>
        /// Creates a new <see cref="IRateType"/>.
        /// </summary>
        /// <param name="organization">The related organization.</param>
        /// <param name="isDiscount">Determines whether or not the created instance will be a discount.</param>
        /// <returns>the instance of the newly created <see cref="IRateType"/>.</returns>
        public RateType CreateRateType(IOrganization organization, bool isDiscount)
        {
            ApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
            // The selection list item picks the kind: DiscountRateType when isDiscount is true,
            // otherwise MarkupRateType.
            ApplicationSelectionListItem applicationSelectionListItem =
                isDiscount ?
                applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.Discount) :
                applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.Markup);
            ConfigurationBlock cfgBlock = ConfigurationBlockManagerBC.GetInOrganizationByType<RateTypeConfigurationBlockElement>(organization);

            // Without a rate type configuration block in the organization no entity is created and
            // null is returned.
            if (cfgBlock != null)
            {
                return RateTypeBC.CreateEntityByParent(cfgBlock, applicationSelectionListItem) as RateType;
            }

            return null;
        }

        /// <summary>
        /// Gets the rate type.
        /// </summary>
        /// <param name="rateTypeId">The rate type id.</param>
        /// <returns>The RateType with the given Id.</returns>
        public RateType GetRateType(Guid rateTypeId)
        {
            RateTypeManagerBC rateTypeManagerBC =
                 ManagerBCMapper.Instance.GetManagerBC<RateTypeManagerBC, RateType>();

            // Returns the rate type fully loaded, not just its list fields.
            return rateTypeManagerBC.GetFullyRealizedRateType(rateTypeId);
        }

        /// <summary>
        /// Gets the rate types by organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        /// <param name="isDiscount">The is discount flag.</param>
        /// <returns>A <see cref="ListCollectionView"/> containing the available rate types.</returns>
        public static ListCollectionView GetRateTypesByOrganization(IOrganization organization, bool isDiscount)
        {
            RateTypeManagerBC rateTypeManagerBC = ManagerBCMapper.Instance.GetManagerBC<RateTypeManagerBC, RateType>();

            if (!isDiscount)
            {
                return rateTypeManagerBC.GetMarkupRateTypesByOrganization(organization);
            }
            else
            {
                return rateTypeManagerBC.GetDiscountRateTypesByOrganization(organization);
            }
        }

        /// <summary>
        /// Gets the rate types with blank option by organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        /// <param name="isDiscount">The is discount flag.</param>
        /// <returns>A List of RateType.</returns>
        public static IList<RateType> GetRateTypesWithBlankOptionByOrganization(IOrganization organization, bool isDiscount)
        {
            var rateTypes = new ObservableCollection<RateType>();
            // Index 0 is a placeholder RateType with an empty Guid and empty name, so bound lists
            // show a blank choice before the real rate types; callers that look up by id must
            // expect Guid.Empty here.
            rateTypes.Add(new RateType(Guid.Empty, string.Empty, true, Guid.Empty, Guid.Empty, null));

            foreach (RateType rateType in GetRateTypesByOrganization(organization, isDiscount))
            {
                rateTypes.Add(rateType);
            }

            return rateTypes;
        }

        /// <summary>
        /// Determines if the rate rype is a discount or not.
        /// </summary>
        /// <param name="rateType">The <see cref="IRateType"/>.</param>
        /// <returns>A Boolean.</returns>
        public bool IsDiscount(RateType rateType)
        {
            if (rateType != null)
            {
                ApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
                ApplicationSelectionListItem applicationSelectionListItem = applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.Discount);
                // The rate type's Type is compared to the discount selection list item with ==,
                // while IsDiscount(RateGroup) compares ids; anything that is not the discount
                // item, including markup, gives false.
                return (rateType.Type == applicationSelectionListItem);
            }

            return false;
        }

        /// <summary>
        /// Shows the available rate groups dialog
        /// </summary>
        /// <param name="rateType">The <see cref="IRateType"/>.</param>
        /// <param name="shellId">The shell id.</param>
        public void ShowAvailableRateGroupsDialog(RateType rateType, Guid shellId)
        {
            if (rateType != null)
            {
                AvailableRateGroupsWindow dialog = _container.Resolve<AvailableRateGroupsWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.Edit;
                dialog.ViewModel.Initialize(rateType);
                dialog.Owner = FindActiveWindow();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the New Rate Group dialog
        /// </summary>
        /// <param name="organization">The organization</param>
        /// <param name="isDiscountView">The is discount view parameter</param>
        /// <param name="shellId">The shell id.</param>
        /// <param name="rateGroups">The rate groups.</param>
        public void ShowNewRateGroupDialog(Organization organization, bool isDiscountView, Guid shellId, IList<RateGroup> rateGroups)
        {
            if (organization != null)
            {
                RateGroup rateGroup = CreateRateGroup(organization, isDiscountView);
                RateGroupWindow dialog = _container.Resolve<RateGroupWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.AddNew;
                dialog.ViewModel.IsDiscountView = isDiscountView;            
                dialog.ViewModel.Initialize(rateGroup, rateGroups, organization);
                dialog.Owner = FindActiveWindow();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the Edit Rate Group dialog
        /// </summary>
        /// <param name="rateGroup">The <see cref="IRateGroup"/>.</param>
        /// <param name="isDiscountView">The is discount view parameter</param>
        /// <param name="shellId">The shell id.</param>
        /// <param name="rateGroups">The rate groups.</param>
        /// <param name="organization">The organization</param>
        public void ShowEditRateGroupDialog(RateGroup rateGroup, bool isDiscountView, Guid shellId, IList<RateGroup> rateGroups, Organization organization)
        {
            if (rateGroup != null)
            {
                RateGroupWindow dialog = _container.Resolve<RateGroupWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.Edit;
                dialog.ViewModel.IsDiscountView = isDiscountView;
                // The dialog is given a clone of the group, so a cancelled edit does not change
                // the group held in rateGroups.
                dialog.ViewModel.Initialize(rateGroup.Clone() as RateGroup, rateGroups, organization);
                dialog.Owner = FindActiveWindow();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Determines whether or not the effective date is valid.
        /// </summary>
        /// <param name="rateGroup">The <see cref="IRateGroup"/>.</param>
        /// <param name="effectiveDate">The <see cref="IRateGroupEffectiveDate"/>.</param>
        /// <returns>True if the effective date is valid; otherwise false.</returns>
        public BrokenRule IsEffectiveDateValid(RateGroup rateGroup, RateGroupEffectiveDate effectiveDate)
        {
            return RateGroupBC.IsEffectiveDateValid(rateGroup, effectiveDate);
        }

        /// <summary>
        /// Creates an instance of an <see cref="IRateGroupEffectiveDateTypes"/>.
        /// </summary>
        /// <param name="rateType">The <see cref="IRateType"/>.</param>
        /// <param name="rateGroupEffectiveDate">The <see cref="IRateGroupEffectiveDate"/>.</param>
        /// <returns>The newly created instance of an <see cref="IRateGroupEffectiveDateTypes"/>.</returns>
        public RateGroupEffectiveDateTypes CreateRateGroupEffectiveDateTypes(RateType rateType, RateGroupEffectiveDate rateGroupEffectiveDate)
        {
            return RateGroupEffectiveDateTypesManagerBC.CreateRateGroupEffectiveDateTypes(rateType, rateGroupEffectiveDate);
        }

        /// <summary>
        /// Removes the selected <see cref="IRateGroupEffectiveDateTypes"/> from the <paramref name="rateGroupEffectiveDate"/>.
        /// </summary>
        /// <param name="rateGroupEffectiveDate">The selected <see cref="IRateGroupEffectiveDate"/>.</param>
        /// <param name="assignedRateGroupEffectiveDateTypes">The <see cref="IRateGroupEffectiveDateTypes"/> entities.</param>
        public void RemoveRateTypes(RateGroupEffectiveDate rateGroupEffectiveDate, IEnumerable<RateGroupEffectiveDateTypes> assignedRateGroupEffectiveDateTypes)
        {
            RateGroupEffectiveDateBC.RemoveRateTypes(rateGroupEffectiveDate, assignedRateGroupEffectiveDateTypes);
        }

        /// <summary>
        /// Adds all the <paramref name="assignedRateGroupEffectiveDateTypes"/> in <paramref name="futureEffectiveDate"/> IRateGroupEffectiveDate.
        /// </summary>
        /// <param name="futureEffectiveDate">The selected <see cref="IRateGroupEffectiveDate"/>.</param>
        /// <param name="assignedRateGroupEffectiveDateTypes">The <see cref="IRateGroupEffectiveDateTypes"/> entities.</param>
        public void AddRateTypesToFutureEffectiveDate(RateGroupEffectiveDate futureEffectiveDate, RateGroupEffectiveDateTypes[] assignedRateGroupEffectiveDateTypes)
        {
            RateGroupEffectiveDateBC.AddRateTypesToFutureEffectiveDate(futureEffectiveDate, assignedRateGroupEffectiveDateTypes);
        }

        /// <summary>
        /// Adds the <paramref name="assignedRateGroupEffectiveDateTypes"/> to the effective date.
        /// </summary>
        /// <param name="entity">The effective date.</param>
        /// <param name="assignedRateGroupEffectiveDateTypes">The assigned <see cref="IRateGroupEffectiveDateTypes"/>Types.</param>
        public void AddRateTypes(RateGroupEffectiveDate entity, RateGroupEffectiveDateTypes[] assignedRateGroupEffectiveDateTypes)
        {
            RateGroupEffectiveDateBC.AddRateTypes(entity, assignedRateGroupEffectiveDateTypes);
        }


        /// <summary>
        /// Gets the available <see cref="IRateGroupEffectiveDateTypes"/> entities for the specified configuration block.
        /// </summary>
        /// <param name="block">The configuration block.</param>
        /// <param name="excludedEntities">The excluded <see cref="IRateGroupEffectiveDateTypes"/> entities.</param>
        /// <param name="rateGroupEffectiveDate">The effective date.</param>
        /// <param name="typeId">The Type of the rate group.</param>
        /// <returns>The collection of available <see cref="IRateGroupEffectiveDateTypes"/> entities.</returns>
        public EntityCollection<RateGroupEffectiveDateTypes> GetAvailableRateGroupEffectiveDateTypes(IConfigurationBlock block, IEnumerable<RateGroupEffectiveDateTypes> excludedEntities,
            RateGroupEffectiveDate rateGroupEffectiveDate, Guid typeId)
        {
            return RateGroupEffectiveDateTypesManagerBC.GetAvailableRateGroupEffectiveDateTypes(block, excludedEntities, rateGroupEffectiveDate, typeId);
        }

        /// <summary>
        /// Removes the rate group effective date.
        /// </summary>
        /// <param name="rateGroup">The rate group.</param>
        /// <param name="effectiveData">The effective data.</param>
        public void RemoveRateGroupEffectiveDate(RateGroup rateGroup, BaseEntity effectiveData)
        {
            RateGroupBC.RemoveRateGroupEffectiveDate(rateGroup, effectiveData);
        }

        /// <summary>
        /// Checks if a rate group effective date can be removed.
        /// </summary>
        /// <param name="rateGroup">The rate group.</param>
        /// <param name="effectiveDate">The effective date.</param>
        /// <returns>A Broken rule describing why the rate group effective date cannot be removed, null if the rate group effective date can be removed.</returns>
        public BrokenRule CanRemoveRateGroupEffectiveDate(RateGroup rateGroup, BaseEntity effectiveDate)
        {
            return RateGroupBC.CanRemoveRateGroupEffectiveDate(rateGroup, effectiveDate);
        }

        /// <summary>
        /// Adds the rate group effective date.
        /// </summary>
        /// <param name="rateGroup">The rate group.</param>
        /// <param name="rateGroupEffectiveDate">The rate group effective date.</param>
        public void AddRateGroupEffectiveDate(RateGroup rateGroup, RateGroupEffectiveDate rateGroupEffectiveDate)
        {
            // Does nothing when either argument is null.
            if (rateGroup != null && rateGroupEffectiveDate != null)
            {
                RateGroupBC.AddRateGroupEffectiveDate(rateGroup, rateGroupEffectiveDate);
            }
        }

        /// <summary>
        /// Creates a new rate group.
        /// </summary>
        /// <param name="rateGroup">The <see cref="IRateGroup"/>.</param>
        /// <param name="effectiveDatesView">The effective dates view.</param>        
        /// <returns>A new <see cref="EntityCollection{IRateGroupEffectiveDate}"/>.</returns>
        public RateGroupEffectiveDate CreateRateGroupEffectiveDate(RateGroup rateGroup, ListCollectionView effectiveDatesView)
        {
            // The rate types already assigned in the shown effective dates are read from the view
            // and passed to the new effective date.
            List<RateGroupEffectiveDateTypes> assignedRateGroupEffectiveDateTypes =
                RateGroupEffectiveDateManagerBC.GetRateTypesAssignedToRateGroupEffectiveDate(effectiveDatesView);

            return RateGroupEffectiveDateBC.CreateEntityByParent(rateGroup, assignedRateGroupEffectiveDateTypes);
        }

        /// <summary>
        /// Create a new <see cref="IRateGroup"/> entity.
        /// </summary>
        /// <param name="organization">The organization</param>
        /// <param name="isDiscount">The is discount view parameter</param>
        /// <returns>A new <see cref="IRateGroup"/> entity.</returns>
        public RateGroup CreateRateGroup(Organization organization, bool isDiscount)
        {
            ApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
            ApplicationSelectionListItem applicationSelectionListItem =
                isDiscount ? applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.Discount)
                : applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.Markup);

            ConfigurationBlock cfgBlock = ConfigurationBlockManagerBC.GetInOrganizationByType<RateGroupConfigurationBlockElement>(organization);

            // Without a rate group configuration block in the organization, null is returned and
            // ShowNewRateGroupDialog passes that null to the dialog.
            if (cfgBlock != null)
            {
                return RateGroupBC.CreateEntityByParent(cfgBlock, applicationSelectionListItem) as RateGroup;
            }

            return null;
        }

        /// <summary>
        /// Gets the rate group.
        /// </summary>
        /// <param name="rateGroupId">The rate group id.</param>
        /// <returns>The RateGroup with the given id.</returns>
        public RateGroup GetRateGroup(Guid rateGroupId)
        {
            RateGroupManagerBC rateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, RateGroup>();
            return rateGroupManagerBC.Get(rateGroupId);
        }


        /// <summary>
        /// Gets the  produc/ markup groups for the specified facility plus blank option.
        /// </summary>
        /// <param name="facility">The facility.</param> 
        /// <returns>A collection view of IRateGroup entities.</returns>
        public ICollectionView GetMarkupGroups(Facility facility)
        {
            // Resolved by type name and cast directly, so a registration of another type under
            // this name throws InvalidCastException.
            RateGroupManagerBC manager = (RateGroupManagerBC)ManagerBCMapper.Instance.GetManagerBC(typeof(RateGroup).Name);
            return manager.GetActiveMarkupGroupsWithBlankItem(facility);
        }

        /// <summary>
        /// Gets the  discount groups for the specified facility plus blank option.
        /// </summary>
        /// <param name="facility">The facility.</param> 
        /// <returns>A collection view of IRateGroup entities.</returns>
        public ICollectionView GetDiscountGroups(Facility facility)
        {
            RateGroupManagerBC manager = (RateGroupManagerBC)ManagerBCMapper.Instance.GetManagerBC(typeof(RateGroup).Name);
            return manager.GetActiveDiscountGroupsWithBlankItem(facility);
        }

        /// <summary>
        /// Gets the  tax groups for the specified facility plus blank option.
        /// </summary>
        /// <param name="facility">The facility.</param> 
        /// <returns>A collection view of IRateGroup entities.</returns>
        public ICollectionView GetTaxGroups(Facility facility)
        {
            return _taxRateGroupManagerBC.GetActiveTaxRateGroupsWithBlankItem(facility);
        }

        /// <summary>
        /// Gets the markup groups by organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        /// <param name="isDiscount">Is it a discount</param>
        /// <returns>A <see cref="ListCollectionView"/> containing the available rate groups.</returns>
        public ListCollectionView GetRateGroupsByOrganization(Organization organization, bool isDiscount)
        {
            ApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
            ApplicationSelectionListItem applicationSelectionListItem =
                isDiscount ? applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.Discount)
                : applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.Markup);

            // The block is looked up by RateGroupConfigurationBlockElement, the same element
            // CreateRateGroup uses.
            ConfigurationBlock cfgBlock = ConfigurationBlockManagerBC.GetInOrganizationByType<RateGroupConfigurationBlockElement>(organization);
            if (cfgBlock != null)
            {
                RateGroupManagerBC rateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, RateGroup>();
                return rateGroupManagerBC.GetRateGroupsByBlockAndType(cfgBlock, applicationSelectionListItem);
            }

            return null;
        }

        /// <summary>
        /// Gets the rate groups by rate type.
        /// </summary>
        /// <param name="rateType">The rate type.</param>
        /// <returns>a <see cref="ListCollectionView"/> containing the available rate groups.</returns>
        public ListCollectionView GetRateGroupsByRateType(RateType rateType)
        {
            RateGroupManagerBC rateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, RateGroup>();
            return rateGroupManagerBC.GetRateGroupsByRateType(rateType);
        }

        /// <summary>
        /// Gets the rate groups by rate type.
        /// </summary>
        /// <param name="rateType">The rate type.</param>
        /// <returns>a <see cref="ListCollectionView"/> containing the available rate groups.</returns>
        public ListCollectionView GetCacheRateGroupsCollectionViewByRateType(RateType rateType)
        {
            var rateGroupManagerBC = ManagerBCMapper.Instance.GetManagerBC<RateGroupManagerBC, RateGroup>();
            return rateGroupManagerBC.GetCacheRateGroupsCollectionViewByRateType(rateType);
        }

        /// <summary>
        /// Determines if the rate group is a discount or not.
        /// </summary>
        /// <param name="rateGroup">The <see cref="IRateGroup"/>.</param>
        /// <returns>A Boolean.</returns>
        public bool IsDiscount(RateGroup rateGroup)
        {
            if (rateGroup != null)
            {
                ApplicationSelectionListItemManagerBC applicationSelectionListItemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();
                ApplicationSelectionListItem applicationSelectionListItem = applicationSelectionListItemManagerBC.GetApplicationSelectionListItem(ApplicationSelectionListItemType.Discount);
                // A rate group carries only TypeId, so it is compared with the discount item's Id;
                // a markup group or an unset TypeId gives false.
                return rateGroup.TypeId == applicationSelectionListItem.Id;
            }
            return false;
        }

        #region Tax Rate Type public methods

        /// <summary>
        /// Show the new tax rate type dialog. 
        /// </summary>
        /// <param name="organization">The selected organization.</param>
        /// <param name="shellId">The selected shell's id.</param>
        public void ShowNewTaxRateTypeDialog(IOrganization organization, Guid shellId)
        {
            // The dialog opens only when a new tax rate type could be created, that is when the
            // organization has the tax configuration block.
            var taxRateType = CreateNewTaxRateType(organization);
            if (taxRateType != null)
            {
                TaxRateTypeDetailsWindow dialog = _container.Resolve<TaxRateTypeDetailsWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.AddNew;
                dialog.ViewModel.Initialize(taxRateType);
                dialog.Owner = FindActiveWindow();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Show the edit tax rate type dialog.
        /// </summary>
        /// <param name="taxRateType">The selected Tax Rate Type.</param>
        /// <param name="shellId">The selected shell's id.</param>
        public void ShowEditTaxRateTypeDialog(TaxRateType taxRateType, Guid shellId)
        {
            if (taxRateType != null)
            {
                TaxRateTypeDetailsWindow dialog = _container.Resolve<TaxRateTypeDetailsWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.Edit;
                // Edits are made on a clone so a cancelled dialog leaves the listed tax rate type
                // unchanged.
                dialog.ViewModel.Initialize(taxRateType.Clone() as TaxRateType);
                dialog.Owner = FindActiveWindow();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Gets the tax rate types by an organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        /// <returns>The tax rate types collection view.</returns>
        public ICollectionView GetTaxRateTypesByOrganization(IOrganization organization)
        {
            ICollectionView taxRateTypes = null;
            ConfigurationBlock cfgBlock = ConfigurationBlockManagerBC.GetInOrganizationByType<RateTypeRateGroupTaxConfigurationBlockElement>(organization);
            if (cfgBlock != null)
            {
                // Resolved with as, so a missing or mismatched manager returns null instead of
                // throwing.
                var manager = ManagerBCMapper.Instance.GetManagerBC(typeof(TaxRateType).Name) as TaxRateTypeManagerBC;
                if (manager != null)
                {
                    // GetByParent fills the cached ApplicationModel.TaxRateTypes list for this
                    // block in place; the view below wraps that same shared list, so it must be
                    // loaded first or the view starts empty.
                    manager.GetByParent(cfgBlock, ApplicationModel.TaxRateTypes[cfgBlock]);
                    // The view is built over the shared cached collection, so edits made elsewhere
                    // to that collection show up here.
                    taxRateTypes = new ListCollectionView(ApplicationModel.TaxRateTypes[cfgBlock]);
                    // Sorted by Name; MoveCurrentToFirst makes the first name alphabetically the
                    // current item.
                    taxRateTypes.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                    taxRateTypes.MoveCurrentToFirst();
                }
            }
            return taxRateTypes;
        }

        /// <summary>
        /// Determines whether [is tax rate type in used] [the specified tax rate type].
        /// </summary>
        /// <param name="taxRateType">Type of the tax rate.</param>
        /// <returns>
        ///   <c>true</c> if [is tax rate type in used] [the specified tax rate type]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTaxRateTypeInUsed(BaseEntity taxRateType)
        {
            // Resolved by type name and cast directly, so a registration of another type under
            // this name throws instead of returning false.
            var manager = (TaxRateTypeManagerBC)ManagerBCMapper.Instance.GetManagerBC(typeof(TaxRateType).Name);
            return manager.IsTaxRateTypeInUsed(taxRateType);
        }

        /// <summary>
        /// Determines whether [can remove tax rate type effective date] [the specified tax rate type].
        /// </summary>
        /// <param name="taxRateType">Type of the tax rate.</param>
        /// <param name="effectiveDate">The effective date.</param>
        /// <returns>
        ///   <c>true</c> if [can remove tax rate type effective date] [the specified tax rate type]; otherwise, <c>false</c>.
        /// </returns>
        public BrokenRule CanRemoveTaxRateTypeEffectiveDate(TaxRateType taxRateType, BaseEntity effectiveDate)
        {
            return TaxRateTypeBC.CanRemoveTaxRateTypeEffectiveDate(taxRateType, effectiveDate);
        }

        /// <summary>
        /// Remove tax rate type effective date.
        /// </summary>
        /// <param name="taxRateType">Type of the tax rate.</param>
        /// <param name="effectiveData">The effective data.</param>
        public void RemoveTaxRateTypeEffectiveDate(TaxRateType taxRateType, BaseEntity effectiveData)
        {
            TaxRateTypeBC.RemoveTaxRateTypeEffectiveDate(taxRateType, effectiveData);
        }

        /// <summary>
        /// Adds the tax rate type effective date.
        /// </summary>
        /// <param name="taxRateType">Type of the tax rate.</param>
        /// <param name="effectiveData">The effective date.</param>
        public void AddTaxRateTypeEffectiveDate(TaxRateType taxRateType, TaxRateTypeEffectiveDate effectiveData)
        {
            TaxRateTypeBC.AddTaxRateTypeEffectiveDate(taxRateType, effectiveData);
        }

        /// <summary>
        /// Creates a new tax rate type effective date.
        /// </summary>
        /// <param name="taxRateType">The selected <see cref="TaxRateType"/>.</param>
        /// <returns>the instance of the newly created <see cref="TaxRateTypeEffectiveDate"/>.</returns>
        public TaxRateTypeEffectiveDate CreateNewTaxRateTypeEffectiveDate(TaxRateType taxRateType)
        {
            return TaxRateTypeEffectiveDateBC.CreateEntityByParent(taxRateType);
        }

        /// <summary>
        /// Creates the a new tax rate type.
        /// </summary>
        /// <param name="organization">The related organization.</param>
        /// <returns>the instance of the newly created <see cref="TaxRateType"/>.</returns>
        public TaxRateType CreateNewTaxRateType(IOrganization organization)
        {
            ConfigurationBlock cfgBlock = ConfigurationBlockManagerBC.GetInOrganizationByType<RateTypeRateGroupTaxConfigurationBlockElement>(organization);
            // The BC is resolved with a direct cast before the block check, so a wrong
            // registration throws even when the block is missing.
            var bc = (TaxRateTypeBC)BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(TaxRateType).Name);
            if (cfgBlock != null)
            {
                var taxRateType = bc.CreateEntityByParent(cfgBlock) as TaxRateType;
                return taxRateType;
            }

            return null;
        }

        #endregion Tax Rate Type public methods

        #region Tax Rate Group public methods

        /// <summary>
        /// Shows the new tax rate group dialog.
        /// </summary>
        /// <param name="organization">The organization.</param>
        /// <param name="shellId">The shell id.</param>
        /// <param name="taxRateGroups">The tax rate groups.</param>
        public void ShowNewTaxRateGroupDialog(IOrganization organization, Guid shellId, IList<TaxRateGroup> taxRateGroups)
        {
            TaxRateGroup taxRateGroup = CreateNewTaxRateGroup(organization);
            // No dialog opens when the organization lacks the tax configuration block or the BC
            // cannot be resolved.
            if (taxRateGroup != null)
            {
                TaxRateGroupDetailsWindow dialog = _container.Resolve<TaxRateGroupDetailsWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.AddNew;
                dialog.ViewModel.Initialize(taxRateGroup, taxRateGroups,organization);
                dialog.Owner = FindActiveWindow();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the edit tax rate group dialog.
        /// </summary>
        /// <param name="taxRateGroup">The tax rate group.</param>
        /// <param name="shellId">The shell id.</param>
        /// <param name="taxRateGroups">The tax rate groups.</param>
        /// <param name="organization">The organization</param>
        public void ShowEditTaxRateGroupDialog(TaxRateGroup taxRateGroup, Guid shellId, IList<TaxRateGroup> taxRateGroups, IOrganization organization)
        {
            if (taxRateGroup != null)
            {
                TaxRateGroupDetailsWindow dialog = _container.Resolve<TaxRateGroupDetailsWindow>(new ParameterOverride("shellId", shellId));
                dialog.ViewModel.Mode = Mode.Edit;
                // Edits are made on a clone so a cancelled dialog leaves the tax rate group in
                // taxRateGroups unchanged.
                dialog.ViewModel.Initialize(taxRateGroup.Clone() as TaxRateGroup, taxRateGroups, organization);
                dialog.Owner = FindActiveWindow();
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Add the tax rate types to the tax rate group.
        /// </summary>
        /// <param name="entity">The selected tax rate group.</param>
        /// <param name="assignedTaxRateTypes">The tax rate types to add.</param>
        /// <param name="list">The collection of tax rate types.</param>
        public void AddTaxRateTypes(TaxRateGroup entity, TaxRateGroupType[] assignedTaxRateTypes, EntityCollection<BaseEntity> list)
        {
            TaxRateGroupBC.AddTaxRateTypes(entity, assignedTaxRateTypes, list);
        }

        /// <summary>
        /// Add the tax rate group to a the tax rate group.
        /// </summary>
        /// <param name="entity">The selected tax rate group.</param>
        /// <param name="assignedTaxRateGroup">The tax rate group to add.</param>
        /// <param name="list">The collection of tax rate types.</param>
        public void AddTaxRateGroup(TaxRateGroup entity, TaxRateGroup assignedTaxRateGroup, EntityCollection<BaseEntity> list)
        {
            TaxRateGroupBC.AddTaxRateGroup(entity, assignedTaxRateGroup, list);
        }

        /// <summary>
        /// Removes the tax rate groups from a tax rate group.
        /// </summary>
        /// <param name="taxRateGroup">The selected tax rate group.</param>
        /// <param name="assignedTaxRateGroups">The <see cref="TaxRateGroup"/> to remove .</param>
        /// <param name="list">The collection of tax rate types.</param>
        public void RemoveTaxRateGroups(TaxRateGroup taxRateGroup, IEnumerable<TaxRateGroupAssignment> assignedTaxRateGroups, EntityCollection<BaseEntity> list)
        {
            TaxRateGroupBC.RemoveTaxRateGroups(taxRateGroup, assignedTaxRateGroups, list);
        }

        /// <summary>
        /// Removes the tax rate types from a tax rate group.
        /// </summary>
        /// <param name="taxRateGroup">The selected tax rate group.</param>
        /// <param name="assignedTaxRateTypes">The tax rate types to remove .</param>
        /// <param name="list">The collection of tax rate types.</param>
        public void RemoveTaxRateTypes(TaxRateGroup taxRateGroup, IEnumerable<TaxRateGroupType> assignedTaxRateTypes, EntityCollection<BaseEntity> list)
        {
            TaxRateGroupBC.RemoveTaxRateTypes(taxRateGroup, assignedTaxRateTypes, list);
        }

        /// <summary>
        /// Swaps the sequence order in tax rate group.
        /// </summary>
        /// <param name="firstObject">The first object.</param>
        /// <param name="secondObject">The second object.</param>
        public void SwapSequenceOrderInTaxRateGroup(object firstObject, object secondObject)
        {
            TaxRateGroupBC.Swap(firstObject, secondObject);
        }

        /// <summary>
        /// Calculation of the rate percent.
        /// </summary>
        /// <param name="taxRateGroup">The selected tax rate group.</param>
        /// <returns>The rate percent.</returns>
        public decimal? RatePercentCalculation(TaxRateGroup taxRateGroup)
        {
            // Returns null when the calculator gives no percent for the group.
            return _taxRatePercentCalculator.CalculateRatePercentForTaxRateGroup(taxRateGroup);
        }

        /// <summary>
        /// Checks for updates and adds new Tax Rate Types as needed.
        /// </summary>
        /// <param name="entities">The Tax Rate Types.</param>
        /// <returns>The collection of assigned tax rate types.</returns>
        public EntityCollection<TaxRateGroupType> UpdateAssignedTaxRateTypes(System.Collections.IList entities)
        {
            return TaxRateGroupBC.UpdateAssignedTaxRateTypes(entities);
        }

        /// <summary>
        /// Gets the company profiles by tax rate group.
        /// </summary>
        /// <param name="taxRateGroup">The tax rate group.</param>
        /// <returns>The collection of company profiles.</returns>
        public EntityCollection<CompanyProfile> GetCompanyProfilesByTaxRateGroup(TaxRateGroup taxRateGroup)
        {
            return ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>().
                GetCompanyProfilesByTaxRateGroup(taxRateGroup);
        }

        /// <summary>
        /// Gets all the available tax rate groups.
        /// </summary>
        /// <param name="block">The selected configuration block.</param>
        /// <param name="excludedEntities">The collection of excluded Tax Rate Groups.</param>
        /// <param name="excludedTaxRateGroup">The selected Tax Rate Group to be excluded from the list</param>
        /// <returns>The collection of available tax rate groups.</returns>
        public EntityCollection<TaxRateGroup> GetAvailableTaxRateGroups(IConfigurationBlock block, IEnumerable<TaxRateGroupAssignment> excludedEntities, BaseEntity excludedTaxRateGroup)
        {
            return _taxRateGroupAssignmentManagerBC.GetAvailableTaxRateGroups(block, excludedEntities, excludedTaxRateGroup);
        }

        /// <summary>
        /// Gets all the available tax rate types.
        /// </summary>
        /// <param name="block">The selected configuration block.</param>
        /// <param name="excludedEntities">The collection of excluded Tax Rate Types.</param>
        /// <param name="taxRateGroup">The selected Tax Rate Group.</param>
        /// <returns>The collection of available tax rate types.</returns>
        public EntityCollection<TaxRateGroupType> GetAvailableTaxRateTypes(IConfigurationBlock block, IEnumerable<TaxRateGroupType> excludedEntities, BaseEntity taxRateGroup)
        {
            return TaxRateGroupTypeManagerBC.GetAvailableTaxRateGroupTypes(block, excludedEntities, taxRateGroup);
        }

        /// <summary>
        /// Gets the tax rate group of an organization.
        /// </summary>
        /// <param name="organization">The organization.</param>
        /// <returns>The Tax Rate Groups by organization.</returns>
        public ICollectionView GetTaxRateGroupsByOrganization(IOrganization organization)
        {
            ICollectionView taxRateGroupType = null;
            ConfigurationBlock cfgBlock = ConfigurationBlockManagerBC.GetInOrganizationByType<RateTypeRateGroupTaxConfigurationBlockElement>(organization);
            if (cfgBlock != null)
            {
                // Unlike tax rate types, tax rate groups are loaded into a fresh list and copied
                // with ToList, so this view is a snapshot that does not follow later changes.
                taxRateGroupType = new ListCollectionView(_taxRateGroupManagerBC.GetByParent(cfgBlock, new List<TaxRateGroup>()).ToList());
                taxRateGroupType.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
                taxRateGroupType.MoveCurrentToFirst();
            }

            return taxRateGroupType;
        }

        /// <summary>
        /// Gets the tax rate groups by tax rate type.
        /// </summary>
        /// <param name="taxRateType">The selected tax rate type.</param>
        /// <returns>The collection of Tax Rate Groups by tax rate type.</returns>
        public ListCollectionView GetTaxRateGroupsByTaxRateType(TaxRateType taxRateType)
        {
            return _taxRateGroupManagerBC.GetTaxRateGroupsByTaxRateType(taxRateType);
        }

        /// <summary>
        /// Determines whether [is tax rate group in used] [the specified tax rate group].
        /// </summary>
        /// <param name="taxRateGroup">The tax rate group.</param>
        /// <returns>
        ///   <c>true</c> if [is tax rate group in used] [the specified tax rate group]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsTaxRateGroupInUsed(BaseEntity taxRateGroup)
        {
            return _taxRateGroupManagerBC.IsTaxRateGroupInUsed(taxRateGroup);
        }

        /// <summary>
        /// Creates the a new tax rate group.
        /// </summary>
        /// <param name="organization">The related organization.</param>
        /// <returns>the instance of the newly created <see cref="TaxRateGroup"/>.</returns>
        public TaxRateGroup CreateNewTaxRateGroup(IOrganization organization)
        {
            ConfigurationBlock cfgBlock = ConfigurationBlockManagerBC.GetInOrganizationByType<RateTypeRateGroupTaxConfigurationBlockElement>(organization);
            // The BC is resolved with as, so a missing or mismatched registration gives null and
            // the method returns null instead of throwing.
            var bc = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(TaxRateGroup).Name) as TaxRateGroupBC;
            if (bc != null && cfgBlock != null)
            {
                var taxRateGroup = bc.CreateEntityByParent(cfgBlock) as TaxRateGroup;
                return taxRateGroup;
            }

            return null;
        }
        #endregion Tax Rate Group public methods
    }
}

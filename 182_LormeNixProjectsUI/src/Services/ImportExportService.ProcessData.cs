/*
 * Loads facility-scoped lookup data into fields and offers lookups over it for background import
 * and export of structures: cutting and labor schemes, work stations, active production and
 * delivery group types, skills, material and application categories, services, formulas, audit
 * configurations, constants, user-defined fields and employees. InitializeImportExportProcessData
 * has to run first, because FindFormula, FindAppCatId, FindMatCatId and FindMaterial read the
 * fields it fills. FindMaterial first searches a material list and, for user-defined items that it
 * cannot match, opens a modal substitute picker. AttemptToUnlockAllModelFiles deletes model lock
 * files held by the current user and reports whether any lock belongs to someone else.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Unity;
using Unity.Resolution;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using Service = LormeNix.Administration.BusinessEntities.ProductServices.Service;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.ProductServices;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessLogic.Formulas;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using LormeNix.Management.Diagnostics;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Dialogs;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Import and export Application Service
    /// </summary>
    public partial class ImportExportService : StructureServiceBase
    {
        /// <summary>
        /// Initialize that import and export data used for import and export processing in the background.
        /// </summary>
        /// <param name="orderTransaction">OrderTransaction object</param>
        private void InitializeImportExportProcessData(OrderTransaction orderTransaction)
        {
            // Every later query is scoped to this facility's Id, so a null result here would fail
            // at the first _facility.Id access.
            _facility = _businessOrganizationConfigurationService.GetFacility(orderTransaction);
            // Both scheme types are requested in one provider call, and the results are read back
            // by type key.
            Type[] types = new Type[] { typeof(CuttingScheme), typeof(LaborCostScheme) };
            var associateParameter = new GroupAssociatesParameter
            {
                OwnerType = typeof(StructureProductionGroup),
                BusinessLevelParameter = new BusinessLevelAssociatesParameter() { FacilityId = _facility.Id }
            };


            // The dictionary indexer throws if the provider returns no entry for a requested type,
            // and the "as" casts below give null if an entry is not an IEnumerable<IdValuePair>.
            Dictionary<Type, Object> keyValuePairs = LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider.AssociatesProvider.GetAssociates(types, associateParameter);
            _cuttingSchemeIdValuePairs = keyValuePairs[typeof(CuttingScheme)] as IEnumerable<IdValuePair>;
            _laborCostSchemeIdValuePairs = keyValuePairs[typeof(LaborCostScheme)] as IEnumerable<IdValuePair>;

            // The work station list includes inactive stations and leaves out the "none" entry.
            _workStationsIdValuePairs = ManagerBCMapper.Instance.GetManagerBC<FacilityWorkStationManagerBC, FacilityWorkStation>()
                .GetFacilityWorkStationIdAndNames(_facility.Id, includeNone: false, includeInactive: true, forStructure: true);


            var listItemManager = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC, ApplicationSelectionListItem>();

            // This only defines a query over the active production-group ids. The lambda in the
            // Where below captures the activeIds variable itself, and ToList runs that filter at
            // once, before activeIds is reassigned for delivery groups.
            var activeIds = listItemManager
                .GetActiveApplicationSelectionListItemNamesByCategory((ApplicationSelectionListCategoryType)(int)DefaultApplicationSelectionListCategories.ProductionGroups)
                .Select(pair => pair.Id);

            // Takes the full items of the category and keeps those whose Id is in the active set.
            // For example, if items A, B and C exist and only A and C are active, the list holds A
            // and C.
            _productionGroupTypes = ApplicationSelectionListItemManagerBC
                .GetApplicationSelectionListItemsByCategory((ApplicationSelectionListCategoryType)(int)DefaultApplicationSelectionListCategories.ProductionGroups)
                .Where(item => activeIds.Contains(item.Id)).ToList();

            // The same variable is reused for delivery groups. This is correct only because the
            // production-group list was already materialized by ToList.
            activeIds = listItemManager
                 .GetActiveApplicationSelectionListItemNamesByCategory((ApplicationSelectionListCategoryType)(int)DefaultApplicationSelectionListCategories.DeliveryGroups)
                .Select(pair => pair.Id);

            _deliveryGroupTypes = ApplicationSelectionListItemManagerBC
                .GetApplicationSelectionListItemsByCategory((ApplicationSelectionListCategoryType)(int)DefaultApplicationSelectionListCategories.DeliveryGroups)
                .Where(item => activeIds.Contains(item.Id)).ToList();


            // The whole Skills category object is fetched, not its items.
            _skillsCategory = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()
                .Get((ApplicationSelectionListCategoryType)(int)DefaultApplicationSelectionListCategories.Skills);

            // The material category configuration block is held so it can be passed to the
            // substitute material window in FindMaterial. The "as" cast leaves the field null if
            // the block is not a ConfigurationBlock.
            IConfigurationBlock materialCategoriesConfig = ConfigurationBlockManagerBC.Instance.GetBlock<LormeNix.MaterialManagement.ConfigurationBlocks.Elements.MaterialCategoryConfigurationBlockElement>(_facility);
            _materialsConfigBlock = materialCategoriesConfig as ConfigurationBlock;

            _materialCostCategoryList = _materialService.GetMaterialCostSchemes(_facility, true).ToList();

            // Add throws ArgumentException if the manager returns the same scheme Guid twice.
            // Item1 is the key and Item2 the value.
            _laborCostSchemes = new Dictionary<Guid, string>();
            foreach (var tuple in ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>().GetAvailableLaborCostSchemes(_facility.Id))
            {
                _laborCostSchemes.Add(tuple.Item1, tuple.Item2);
            }

            // Only import-pattern schemes that are active on the facility are kept.
            _availableImportPatterns = new List<MgmtScheme>();
            _availableImportPatterns.AddRange(_facility.MgmtSchemes.Where(x => x.SchemeType == SchemeType.ImportPattern && x.IsActive));

            // Set types are not filtered against the active list, unlike production and delivery
            // groups.
            _setTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory((ApplicationSelectionListCategoryType)(int)DefaultApplicationSelectionListCategories.SetTypes);

            _serviceList = new List<Service>();
            EntityCollection<Service> serviceCollection = ManagerBCMapper.Instance.GetManagerBC<ServiceManagerBC, Service>().GetListServiceByFacility(_facility);

            // A null or empty service collection leaves _serviceList empty rather than null.
            if (serviceCollection != null && serviceCollection.Any())
            {
                // A service is kept when it is active and matches an active facility-service entry
                // by ServicesId. It is added once for each such matching entry.
                foreach (Service s in serviceCollection)
                {
                    foreach (var fs in _facility.FacilityServiceCollection)
                    {
                        if (s.Id == fs.ServicesId && s.IsActive && fs.IsActive)
                        {
                            _serviceList.Add(s);
                        }
                    }
                }
            }

            // These two lists back the name lookups in FindMatCatId and FindAppCatId.
            _materialCategories = MaterialApi.Definitions.GetMaterialCategoryModels();
            _applicationCategories = MaterialApi.MaterialLists.GetApplicationCategoryModels(false).ToList();

            // The dictionary is keyed by both material-category and application-category ids, each
            // starting with an empty list. Add throws if any id appears twice, within one set or
            // across the two.
            _validMaterialsPerCategory = new Dictionary<Guid, List<IMaterialProduct>>();
            foreach (var materialCategory in _materialCategories)
            {
                _validMaterialsPerCategory.Add(materialCategory.Id, new List<IMaterialProduct>());
            }

            foreach (var applicationCategory in _applicationCategories)
            {
                _validMaterialsPerCategory.Add(applicationCategory.Id, new List<IMaterialProduct>());
            }

            // Only formulas whose DeclaredDataType is Formula are cached. FindFormula searches
            // this list.
            _formulas = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, LormeNix.Common.BusinessEntities.Formulas.Formula>().GetAllItems().Cast<LormeNix.Common.BusinessEntities.Formulas.Formula>().Where(f => f.DeclaredDataType == DataType.Formula).ToList();

            // Load available standard audits.
            var auditManager = new AuditConfigurationManager(ManagerBCMapper.Instance.GetManagerBC<AuditTrackingConfigurationManagerBC, AuditTrackingConfiguration>(), BusinessObjectManager.GetDataProviders());
            // The audit configurations are read from the tracking manager together with the
            // business object data providers.
            _auditConfigurations = auditManager.GetConfigurations();

            // Load all constant values for the current facility
            _constantValues = ManagerBCMapper.Instance.GetManagerBC<ConstantValueManagerBC, LormeNix.Administration.BusinessEntities.OperationsCostsManagement.ConstantValue>().GetAllItems(typeof(Facility), _facility.Id).Cast<LormeNix.Administration.BusinessEntities.OperationsCostsManagement.ConstantValue>().Where(cv => cv.Constant.ObjectType == LormeNix.Administration.BusinessEntities.OperationsCostsManagement.ObjectType.System).ToList();

            // User-defined fields and employees are loaded in full, without any facility filter.
            _userDefinedFields = ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>().GetAllItems().Cast<UserDefinedField>().ToList();

            _employees = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().GetAllEmployees().ToList();
        }

        /// <summary>
        /// Attempt to unlock all model files associated with the provided structures.
        /// </summary>
        /// <param name="structuresToImportTo">A collection of Structure objects to unlock</param>
        private bool AttemptToUnlockAllModelFiles(EntityCollection<Structure> structuresToImportTo)
        {
            // The result stays true when no structure has a model or no lock files exist. It
            // becomes false only when a lock file names a different user.
            bool attemptSuccessful = true;
            // Only structures with a model are visited, and ModelId is cast directly to Guid for
            // each of them.
            foreach (Structure structure in structuresToImportTo.Where(str => str.HasModel))
            {
                // The lock file path is the model file path with the resource suffix appended.
                string lockFile = ModelRetrievalAPI.GetModelPathByModelId((Guid)structure.ModelId).FilePath + Resource.ImportModel_ModelFileLock;
                bool foundCurrentUser = false;

                // A missing lock file leaves foundCurrentUser false, so nothing is deleted and the
                // result is unchanged.
                if (FileSystemLogger.File.Exists(lockFile, "AttemptToUnlockAllModelFiles"))
                {
                    // The using block closes the reader before the delete below, so the file is
                    // not held open when it is removed.
                    using (StreamReader streamReader = new StreamReader(lockFile))
                    {
                        // Ownership is decided by the first line only, using case-sensitive string
                        // equality. A first line of "userA" does not match a current user name of
                        // "UserA".
                        foundCurrentUser = streamReader.ReadLine() == ApplicationModel.CurrentUser.UserName;
                    }
                    // The loop continues after a foreign lock, so the current user's locks on
                    // other structures are still removed.
                    if (!foundCurrentUser)
                    {
                        attemptSuccessful = false;
                    }
                }
                if (foundCurrentUser)
                {
                    FileSystemLogger.File.Delete(lockFile, "AttemptToUnlockAllModelFiles");
                }
            }
            return attemptSuccessful;
        }

        /// <summary>
        /// Find the formula that is cached on the background process to ensure there is only one instance of a formula in memory.
        /// </summary>
        /// <param name="formulaNameToFind">the name of the formula to find</param>
        /// <returns>The formula object or null</returns>
        private Formula FindFormula(string formulaNameToFind)
        {
            Formula formula = null;
            // Formula names are matched case-insensitively, and the first match in the cached list
            // wins.
            Formula foundFormula = _formulas.FirstOrDefault(f => f.Name.Equals(formulaNameToFind, StringComparison.InvariantCultureIgnoreCase));

            if (foundFormula != null)
            {
                // A child formula is created from the cached formula and returned in its place. A
                // null is returned when no name matches.
                formula = FormulaBC.CreateChildFormula(foundFormula);
            }
            return formula;
        }

        /// <summary>
        /// Find the Application category ID by the given name.
        /// </summary>
        /// <param name="appCatNameToFind">The name of the application category to search for.</param>
        /// <returns>The id of the found application category.</returns>
        private Guid? FindAppCatId(string appCatNameToFind)
        {
            // Application categories are matched on FullName, not Name, ignoring case. The first
            // match wins, and null is returned when none is found.
            ApplicationCategoryModel appCatFound = _applicationCategories.FirstOrDefault(ac => ac.FullName.Equals(appCatNameToFind, StringComparison.InvariantCultureIgnoreCase));
            if (appCatFound != null)
            {
                return appCatFound.Id;
            }
            return null;
        }

        /// <summary>
        /// Find the Material category ID by the given name.
        /// </summary>
        /// <param name="matCatNameToFind">The name of the material category to search for.</param>
        /// <returns>The id of the found material category.</returns>
        private Guid? FindMatCatId(string matCatNameToFind)
        {
            // Material categories are matched on Name, ignoring case. The first match wins, and
            // null is returned when none is found.
            MaterialCategoryModel materialCategoryFound = _materialCategories.FirstOrDefault(mc => mc.Name.Equals(matCatNameToFind, StringComparison.InvariantCultureIgnoreCase));

            if (materialCategoryFound != null)
            {
                return materialCategoryFound.Id;
            }
            return null;
        }

        /// <summary>
        /// Find the Material product based on the given name in the appropriate lists
        /// </summary>
        /// <param name="itemName">Potential item name value (used for user defined)</param>
        /// <param name="itemNameSuffix">Potential item name suffix value (used for user defined)</param>
        /// <param name="itemDescription">Potential item description (used for user defined)</param>
        /// <param name="matCatNameToFind">Original Mat cat name</param>
        /// <param name="appCatNameToFind">Original App cat name</param>
        /// <param name="matCostCatToFind">The Material COst Category guid from the xml</param>
        /// <param name="matNameToFind">The name of the material needed to be located.</param>
        /// <param name="isUserDefined">is the material a user defined?</param>
        /// <param name="appCatId">The id of the currently found Application  category.</param>
        /// <param name="matCatId">The id of the currently found Material  category.</param>
        /// <param name="structure">Structure this info is for</param>
        /// <returns>The found material. Null if no material found.</returns>
        private IMaterialProduct FindMaterial(string itemName, string itemNameSuffix, string itemDescription, string matCatNameToFind, string appCatNameToFind, Guid? matCostCatToFind, string matNameToFind, bool isUserDefined, Guid? appCatId, Guid? matCatId, Structure structure)
        {
            // The list lookup uses both category ids, and its result may be null, which skips the
            // name search entirely.
            List<IMaterialProduct> materialList = GetMaterialList(appCatId, matCatId);
            IMaterialProduct materialFound = null;
            // The structure's material cost scheme id is used only as an input to the substitute
            // window.
            Guid? matCostSchemeFound = GetMaterialCostSchemeId(structure);

            if (materialList != null)
            {
                // The first pass requires both the name and the material category key to match.
                // For example, a name "Panel" that exists only under another category fails this
                // pass.
                if (matCatId.HasValue)
                {
                    materialFound = materialList.FirstOrDefault(mat => mat.Name.Equals(matNameToFind, StringComparison.InvariantCultureIgnoreCase) && mat.MaterialKey.MaterialCategoryKey == matCatId.Value);
                }
                // The second pass ignores the category and takes the first material with a
                // matching name. In the "Panel" example it returns the entry from the other
                // category.
                if (materialFound == null)
                {
                    materialFound = materialList.FirstOrDefault(mat => mat.Name.Equals(matNameToFind, StringComparison.InvariantCultureIgnoreCase));
                }
            }

            // A non-user-defined material that is not found returns null without prompting.
            if (materialFound == null && isUserDefined)     // Material in List is not found, mismatch, user defined, or other fault where list missing item.
            {
                Mouse.OverrideCursor = null;    // Reset cursor momentarily to allow for full control of substitute material picking.

                // Unity passes each value to the window constructor parameter of the same name, so
                // these strings must match that constructor's parameter names.
                var substituteMaterialWindow = _container.Resolve<ImportStructuresSelectSubstituteMaterialWindow>(
                    new ParameterOverride("itemName", itemName),
                    new ParameterOverride("itemNameSuffix", itemNameSuffix),
                    new ParameterOverride("itemDescription", itemDescription),
                    new ParameterOverride("originalMaterialName", matNameToFind),
                    new ParameterOverride("originalMaterialCategoryName", matCatNameToFind),
                    new ParameterOverride("originalApplicationCategoryName", appCatNameToFind),
                    new ParameterOverride("itemMaterialCostCategoryId", matCostCatToFind),
                    new ParameterOverride("orderTransactionMaterialCostSchemeId", matCostSchemeFound),
                    new ParameterOverride("materialsConfigBlock", _materialsConfigBlock),
                    new ParameterOverride("facility", _facility));

                // Setting the owner keeps the dialog on top of the application's active window.
                substituteMaterialWindow.Owner = FindActiveWindow();

                // ShowDialog returns a nullable bool, and only true takes the selection. Cancel or
                // close leaves materialFound null.
                if (substituteMaterialWindow.ShowDialog() == true)
                {
                    materialFound = substituteMaterialWindow.ViewModel.SelectedMaterial.Material;
                }
                // The wait cursor is restored whether or not a substitute was chosen.
                Mouse.OverrideCursor = Cursors.Wait;
            }

            // The result is null when no name matched and the item was not user-defined, or when
            // the user dismissed the picker.
            return materialFound;
        }
    }
}

/*
 * Implements business rules and queries for facilities on top of the RootEntityBC base, and every
 * database call goes through MyDAC, which casts the inherited DAC to FacilityDAC. Static helpers
 * work on entities in memory: they add facility products while skipping duplicate products, search
 * a business tree for a facility by Id, seed defaults from system settings and edit per-area
 * delivery costs. Other members are reached through ExecuteCustomFunction, which checks the enum
 * type and the argument types before dispatching to ID generation, uniqueness checks and DAC
 * calls. GetEntities loads the listed child types of one facility in a single multi-result query
 * and hands each result set to that type's registered BC, in list order.
 */
namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.Foundation.Validation;
    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.Foundation.Core;

    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.Resources;

    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.ProductServices;
    using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
    using LormeNix.Administration.BusinessEntities.WorkStations;
    using LormeNix.Administration.BusinessEntities.Integration;
    using LormeNix.Administration.BusinessEntities.StandardItemLists;
    using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
    using LormeNix.Administration.Resources;
    using Resource = LormeNix.Administration.Resources.Resource;
    
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.BusinessEntities.Groups;

    using BCCAR = LormeNix.Common.BusinessEntities.ContactInformation;
    using BCOCM = LormeNix.Common.BusinessEntities.OperationsCostsManagement;
    using BCUDF = LormeNix.Common.BusinessEntities.UserDefinedFields;
    using CM = LormeNix.Common;
    using BEOCM = BusinessEntities.OperationsCostsManagement;

    /// <summary>
    /// Business Class for Facility.
    /// </summary>
    public class FacilityBC : RootEntityBC<Facility>, CM.IElementDependency, IMasterContainerBC
    {
        public FacilityBC()
        {
        }

        /// <summary>
        /// Method to insert a <paramref name="facilityProduct"/> into a <paramref name="facility"/>.
        /// </summary>
        /// <param name="facility">Facility to insert product to.</param>
        /// <param name="facilityProduct">FacilityProduct to insert.</param>
        /// <returns>BrokenRule, if no BrokenRule occurred then it's null.</returns>
        public static BrokenRule InsertFacilityProduct(Facility facility, FacilityProduct facilityProduct)
        {
            // Scans the existing products, and a match on the same Product ends the method without
            // adding, so a product appears at most once. When facilityProduct.Product is null the
            // test cannot match, and the item is always appended.
            foreach (FacilityProduct fp in facility.FacilityProducts)
            {
                if (facilityProduct.Product != null && fp.Product == facilityProduct.Product)
                {
                    // A duplicate was found, so nothing is added and null is returned, the same as
                    // after an add.
                    return null;
                }
            }

            facility.FacilityProductsCollection.Add(facilityProduct);

            return null;
        }

        /// <summary>
        /// Searches depth-first. Child businesses are recursed into before this business's own
        /// facilities are compared, and the search returns true at the first facility whose Id
        /// equals homeFacility's Id. A business with no child businesses and no facilities yields
        /// false.
        /// </summary>
        public static bool IsBusinessContainHomeFacility(Facility homeFacility, Business bus)
        {
            foreach (Business business in bus.Businesses)
            {
                if (IsBusinessContainHomeFacility(homeFacility, business))
                {
                    return true;
                }
            }

            foreach (Facility facility in bus.Facilities)
            {
                if (IsHomeFacility(homeFacility, facility))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares only the Id values, so two distinct objects with the same Id count as the same
        /// facility.
        /// </summary>
        public static bool IsHomeFacility(BaseEntity homeFacility, BaseEntity facility)
        {
            if (homeFacility.Id == facility.Id)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the next free facility code as F followed by a number zero-padded to at least
        /// four digits. It starts one past the value from CountAutoGenerateFacilityId and steps up
        /// until the code is absent from facilityIds and the DAC also reports it unique.
        /// </summary>
        private String AutoGenerateFacilityId(Guid facilityId, List<String> facilityIds)
        {
            Int32 number = 0;

            String newFacilityId = String.Format("F{0}", number);

            for (Int32 n = MyDAC.CountAutoGenerateFacilityId() + 1; n < Int32.MaxValue; n++)
            {
                number = n;

                String zeroString = String.Empty;

                // For number 7 the loop runs for j = 2, 3 and 4, giving F0007. For 42 it gives
                // F0042. For 12345 the body never runs and the result is F12345.
                for (Int32 j = number.ToString().Length + 1; j < 5; j++)
                {
                    zeroString = zeroString + "0";
                }

                newFacilityId = String.Format("F{0}{1}", zeroString, number);

                Boolean isIdUnique = true;

                // A null list skips the local check. Otherwise each entry is compared with
                // String.CompareTo, which is a culture-sensitive comparison, and any equal entry
                // rejects the candidate.
                if (facilityIds != null)
                {
                    foreach (String localFacilityId in facilityIds)
                    {
                        if (localFacilityId.CompareTo(newFacilityId) == 0)
                        {
                            isIdUnique = false;

                            break;
                        }
                    }
                }

                // Because && short-circuits, the database query runs only for candidates that
                // passed the local list. The entity's own Guid is passed along with the candidate
                // code.
                if (isIdUnique && MyDAC.IsFacilityIdUnique(newFacilityId, facilityId))
                {
                    break;
                }
            }

            return newFacilityId;
        }

        /// <summary>
        /// Copies the distribution level and cost figures from system settings and ORs the
        /// settings' delivery cost method flags into the facility's flags. Flags already on the
        /// facility are kept, because bits are only added and never cleared.
        /// </summary>
        public static void SetNewDefaultValue(Facility facility, SystemSettings systemSettings)
        {
            facility.DistributionLevel = systemSettings.DistributionLevel;

            foreach (DeliveryCostMethod method in Enum.GetValues(typeof(DeliveryCostMethod)))
            {
                if ((systemSettings.DeliveryCostMethods & method) == method)
                {
                    facility.DeliveryCostCalculationMethods = facility.DeliveryCostCalculationMethods | method;
                }
            }

            // Enum.GetValues returns members in ascending value order, so the first member whose
            // bits are all set in the merged flags becomes the single DeliveryCostMethod. If no
            // member matches, the previous value stays.
            foreach (DeliveryCostMethod method in Enum.GetValues(typeof(DeliveryCostMethod)))
            {
                if ((facility.DeliveryCostCalculationMethods & method) == method)
                {
                    facility.DeliveryCostMethod = method;
                    break;
                }
            }

            facility.CostPerDistance = systemSettings.CostPerDistance;
            facility.MinimumDistanceToSite = systemSettings.MinimumDistanceToSite;
            facility.DropCharge = systemSettings.DropCharge;
            facility.DefaultFixedCost = systemSettings.FixedCost;
        }

        /// <summary>
        /// Validate before delete starts
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // Starts from the base rules and appends facility-specific ones. An entity that is not
            // a Facility gets only the base rules.
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);

            Facility facility = entity as Facility;
            if (facility != null)
            {
                // Check again if this facility contains any employee associated with transaction
                // If there is, add the employee name to the error msg
                IList<String> employeesInTransactions = MyDAC.GetOrphanedTransactionsByEmployee(facility);
                if (employeesInTransactions.Count > 0)
                {
                    // Names are joined with ", ". The message format receives a newline as its
                    // first argument and the joined names as its second, so two employees produce
                    // one rule that lists both.
                    String employeesInTransactionsAsString = String.Join(", ", employeesInTransactions.ToArray());
                    String message = String.Format(Resource.OrphanedTransactions_WhenDeleteFacility, Environment.NewLine, employeesInTransactionsAsString);
                    BrokenRule brokenRule = new BrokenRule(entity, message);
                    brokenRules.Add(brokenRule);
                }

                // This check is independent of the one above, so both messages can appear
                // together. Unlike the first rule, this one is built without the entity.
                if (MyDAC.IsFacilityRequiredToBeActive(facility.Id))
                {
                    brokenRules.Add(new BrokenRule(Resource.Facility_Delete_ActiveRequired, null, null));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Checks the uniqueness of a facilityName.
        /// </summary>
        /// <param name="facilityName">FacilityName which should be checked.</param>
        /// <param name="id">ID of Object.</param>
        /// <returns>Returns a flag indicating the uniqueness of a facilityName.</returns>
        private Boolean IsFacilityNameUnique(String facilityName, Guid id)
        {
            // A null or empty name is reported as not unique without querying the database.
            return (!String.IsNullOrEmpty(facilityName) && MyDAC.IsFacilityNameUnique(facilityName, id));
        }

        /// <summary>
        /// Checks the uniqueness of a facilityId.
        /// </summary>
        /// <param name="facilityId">FacilityId which should be checked.</param>
        /// <param name="id">ID of Object.</param>
        /// <returns>Returns a flag indicating the uniqueness of a facilityId.</returns>
        private Boolean IsFacilityIdUnique(String facilityId, Guid id)
        {
            // Null or empty codes follow the same rule as names: they count as not unique and skip
            // the DAC call.
            return (!String.IsNullOrEmpty(facilityId) && MyDAC.IsFacilityIdUnique(facilityId, id));
        }

        /// <summary>
        /// Creates a new entity for a specific parent object.
        /// </summary>
        /// <param name="parent">The parent object that the new entity will belong to.</param>
        /// <returns>The created entity.</returns>
        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            // Returns null unless the parent is a Business. A new facility starts active, linked
            // to that business, with one default PricingSetting already in its collection.
            Facility facility = null;

            Business business = parent as Business;
            if (business != null)
            {
                facility = new Facility();

                facility.Business = business;
                facility.Active = ActiveStatus.Active;

                facility.PricingSettingCollection.Add(new PricingSetting());
            }

            return facility;
        }

        #region Extras Operations

        /// <summary>
        /// Executes custom function.
        /// </summary>
        /// <param name="customFunction">Custom function.</param>
        /// <param name="parameters">Function arguments</param>
        /// <returns>Result of the custom Execution</returns>
        public override Object ExecuteCustomFunction(Enum customFunction, Object[] parameters)
        {
            // Rejects an enum of another type before the unboxing cast below, which would
            // otherwise throw InvalidCastException.
            VerifyCustomFunction<CustomFunction>(customFunction);

            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Each case verifies the parameters against its generic types before casting them, so the
        /// array order must match. For example, AutoGenerateFacilityId expects a Guid and then a
        /// List&lt;String&gt;.
        /// </summary>
        public Object ExecuteCustomFunction(CustomFunction customFunction, Object[] parameters)
        {
            Object retVal = null;

            switch (customFunction)
            {
                case CustomFunction.AutoGenerateFacilityId:
                    VerifyParameters<Guid, List<String>>(customFunction, parameters);
                    retVal = AutoGenerateFacilityId((Guid)parameters[0], (List<String>)parameters[1]);
                    break;
                case CustomFunction.IsFacilityIdUnique:
                    VerifyParameters<String, Guid>(customFunction, parameters);
                    retVal = IsFacilityIdUnique(parameters[0] as String, (Guid)parameters[1]);
                    break;
                case CustomFunction.IsFacilityNameUnique:
                    VerifyParameters<String, Guid>(customFunction, parameters);
                    retVal = IsFacilityNameUnique(parameters[0] as String, (Guid)parameters[1]);
                    break;
                case CustomFunction.IsFacilityActiveRequired:
                    VerifyParameters<Guid>(customFunction, parameters);
                    retVal = MyDAC.IsFacilityRequiredToBeActive((Guid)parameters[0]);
                    break;
                case CustomFunction.UpdateFacilityRootPathReferences:
                    VerifyParameters<Guid, String>(customFunction, parameters);
                    // This case assigns nothing, so the caller receives null.
                    MyDAC.UpdateFacilityRootPathReferences((Guid)parameters[0], (String)parameters[1]);
                    break;

                default:
                    // Any value without a case lands here. If the check returns instead of
                    // throwing, null is returned.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Gets the non Static MyDAC that are available in the object.
        /// </summary>
        private FacilityDAC MyDAC
        {
            get
            {
                // Every facility query relies on the base class holding a FacilityDAC, because
                // this cast throws for any other DAC type.
                return (FacilityDAC)DAC;
            }
        }

        /// <summary>
        /// Method to add/modify a DeliveryCostToArea item in facility.
        /// </summary>
        /// <param name="facility">Facility object.</param>
        /// <param name="salesDeliveryArea">SalesDeliveryArea object.</param>
        /// <param name="value">Value to set.</param>
        /// <param name="isDefault">Value that indicates if we want to set as default or not.</param>
        public static Boolean ProceedCostToAreaValueChanged(Facility facility, SalesDeliveryArea salesDeliveryArea, String value, Boolean isDefault)
        {
            // Edits the facility's cost-to-area list in place. An empty value removes the area's
            // entry and returns false; otherwise the entry is created or overwritten and the
            // method returns true. For example, "$12.50" becomes "12.50" and sets CostToArea to
            // 12.50.
            EntityCollection<DeliveryCostToArea> costToAreaItems = facility.GetDeliveryCostToAreas();

            // Only "$" is stripped. Other symbols and separators go to decimal.Parse, which uses
            // the current culture.
            value = value.Replace("$", "");

            //Find if item already exists in the array
            DeliveryCostToArea item = null;
            foreach (DeliveryCostToArea costToArea in costToAreaItems)
            {
                // Uses the first entry whose SalesDeliveryArea compares equal with ==, which is
                // reference equality unless that type overloads the operator.
                if (costToArea.SalesDeliveryArea == salesDeliveryArea)
                {
                    item = costToArea;
                    break;
                }
            }

            // A blank value clears the area's cost, and the false return tells the caller that no
            // value is stored.
            if (String.IsNullOrEmpty(value))
            {
                if (item != null)
                {
                    costToAreaItems.Remove(item);
                }

                return false;
            }

            try
            {
                if (item == null)
                {
                    DeliveryCostToArea c = new DeliveryCostToArea(salesDeliveryArea, decimal.Parse(value), isDefault);
                    costToAreaItems.Add(c);
                }
                else
                {
                    item.CostToArea = decimal.Parse(value);
                    item.IsDefault = isDefault;
                }
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Get the attachment subfolders of a facility and a folder type
        /// </summary>
        /// <param name="facilityId">The ID of the facility</param>
        /// <param name="folderType">The type of the folder</param>
        public List<AttachmentSubfolder> GetAttachmentSubfoldersByFacilityIdAndFolderType(Guid facilityId, FolderType folderType)
        {
            // An empty Guid returns null instead of querying, so callers must handle null as well
            // as a list. folderType is passed to the DAC as a nullable byte.
            if (facilityId != Guid.Empty)
            {
                return this.MyDAC.GetAttachmentSubfoldersByFacilityIdAndFolderType(facilityId, (Byte?)folderType);
            }

            return null;
        }

        /// <summary>
        /// Get the attachment subfolders of a status and a folder type
        /// </summary>
        /// <param name="Id">The ID of a status</param>
        /// <param name="folderType">The type of the folder</param>
        /// <returns>A list of subfolders</returns>
        public List<AttachmentSubfolder> GetAttachmentSubfoldersByIdAndType(Int64? Id, Byte folderType)
        {
            // A null Id is passed to the DAC unchanged.
            return this.MyDAC.GetAttachmentSubfoldersByIdAndType(Id, folderType);
        }

        /// <summary>
        /// This method should be called when there is a change in a config block's elements.
        /// </summary>
        public System.Collections.Generic.IList<BrokenRule> UpdateElementDependency(Common.IConfigurationBlock block, Type blockElementType, Guid oldId, Guid newId)
        {
            // Stays null when the block's organization is not a Facility or its tax rate group
            // differs from oldId, so null means nothing was changed.
            List<BrokenRule> brokenRules = null;

            try
            {
                Facility facility = block.Organization as Facility;

                if (facility != null)
                {
                    // Only the tax rate group reference is followed. blockElementType is not
                    // consulted, and other references are left alone.
                    if (facility.TaxRateGroupId.HasValue)
                    {
                        if (facility.TaxRateGroupId.Value.Equals(oldId))
                        {
                            //This means that old TaxRateGroup was changed with the new TaxRateGroup.
                            facility.TaxRateGroupId = newId;

                            //So have to call Update so that the changes can be made in database.
                            brokenRules = Update(facility);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // If HandleException yields a rule, the failure becomes a one-rule list; otherwise
                // the method returns null.
                BrokenRule brokenRule = HandleException(ex);
                if (brokenRule != null)
                {
                    brokenRules = new List<BrokenRule>();
                    brokenRules.Add(brokenRule);
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Gets a collection of EntitiesInMasterContainer with the Master Container.
        /// </summary>
        /// <param name="masterContainer">The Master Container.</param>
        /// <returns>A collection of BaseEntities within the specified Master Container.</returns>
        public EntitiesInMasterContainer[] GetEntities(BaseEntity masterContainer)
        {
            List<EntitiesInMasterContainer> retVal = new List<EntitiesInMasterContainer>();

            // The reading loop below consumes one result set per type in this list's order, so
            // each type's position here decides which rows its BC reads.
            List<Type> subOrdinates = new List<Type>();

            // From the BusinessOrganizatonConfiguration Package
            subOrdinates.Add(typeof(BCCAR.EmailAddress));
            subOrdinates.Add(typeof(BCCAR.PostalAddress));
            subOrdinates.Add(typeof(BCCAR.PhoneNumber));

            subOrdinates.Add(typeof(PricingSetting));

            subOrdinates.Add(typeof(FacilityProduct));

            subOrdinates.Add(typeof(FacilityService));

            subOrdinates.Add(typeof(BCUDF.ConfigureUserDefinedField));

            // RateGroup
            subOrdinates.Add(typeof(RateGroup));
            subOrdinates.Add(typeof(RateGroupEffectiveDate));
            subOrdinates.Add(typeof(RateGroupEffectiveDateTypes));

            // Taxes
            subOrdinates.Add(typeof(TaxRateGroup));

            subOrdinates.Add(typeof(SalesDeliveryArea));
            subOrdinates.Add(typeof(DeliveryCostToArea));

            subOrdinates.Add(typeof(TrackingPointFacility));

            subOrdinates.Add(typeof(LaborCostSchemeFacility));
            subOrdinates.Add(typeof(MaterialCostCategoryFacility));
            subOrdinates.Add(typeof(FacilityWorkStation));

            subOrdinates.Add(typeof(FacilityScheme));

            // OperationCostManagement
            subOrdinates.Add(typeof(BCOCM.ProductCategoryType));
            subOrdinates.Add(typeof(FacilityMaterialCategory));
            subOrdinates.Add(typeof(FacilityMaterial));

            subOrdinates.Add(typeof(FacilityItemList));
            subOrdinates.Add(typeof(FacilityItemListItem));

            subOrdinates.Add(typeof(ProductionScheduleTrackingPoint));

            // Execute SQL Statement
            FillParameters<Facility> fillParameters;
            // Builds one SQL batch covering every listed child type of Facility and fills
            // fillParameters, which the reader uses.
            String sqlStatement = DACHelper.GetSelectChildrenSqlStrings<Facility>(subOrdinates, typeof(Facility), DataContext, out fillParameters);

            try
            {
                // The container must implement IMasterContainerId and must also be a Facility,
                // because both its MasterContainerId and the cast feed the reader.
                IMasterContainerId masterContainerId = masterContainer as IMasterContainerId;

                using (TypedDataReader data = MyDAC.ExecuteReader(sqlStatement, masterContainerId.MasterContainerId, (Facility)masterContainer, fillParameters))
                {
                    foreach (Type childType in subOrdinates)
                    {
                        // Each type needs a BC registered under its simple type name that
                        // implements IChildrenOfMasterContainerBC. That BC reads the current
                        // result set, and NextResult then moves to the next type's rows.
                        IChildrenOfMasterContainerBC bc = BCMapper.Instance.GetBC(DataContext, childType.Name) as IChildrenOfMasterContainerBC;
                        retVal.AddRange(bc.GetEntities(data, typeof(Facility)));
                        data.NextResult();
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception goes to ExceptionHelper and is then rethrown with its original
                // stack, so callers still see the failure.
                ExceptionHelper.Instance.ProcessException(exc);

                throw;
            }

            return retVal.ToArray();
        }

        #endregion

        #region Nested type: CustomFunction

        /// <summary>
        /// Each value has one case in the switch above, with its own parameter signature.
        /// </summary>
        public enum CustomFunction
        {
            AutoGenerateFacilityId,
            IsFacilityIdUnique,
            IsFacilityNameUnique,
            IsFacilityActiveRequired,
            UpdateFacilityRootPathReferences,
        }

        #endregion
    }
}

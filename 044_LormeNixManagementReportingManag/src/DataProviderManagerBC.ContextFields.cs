/*
 * Decides which data context types each reporting dataset accepts, rewrites a context part so a
 * secondary lookup can run against it, and lists the dynamic fields offered for query parameter
 * objects. GetSecondaryContextIds ties the first two together. It maps the secondary context type
 * to a dataset and checks that the primary type is allowed for that dataset. It then turns the
 * primary part into a System or Structure part keyed by job, via TransformForeignContextPart and
 * GetStructureId, and only after that asks DataProviderBC, through the default TransactionManager,
 * for parameter values. GetQueryParameterFields builds some field lists locally from fixed names,
 * resource strings or the model application plug-in's job properties, and hands every other object
 * to DataProviderBC.
 */
#pragma warning disable 1591 //Missing XML comment for publicly visible type or member

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Integration;
using LormeNix.Management.Reporting.DataAccess;
using LormeNix.Management.Reporting.Entities;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Production.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemFusion;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemSystems;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.Reporting.Interfaces;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public partial class DataProviderManagerBC : IExposeManagementDataProvider, IDataProviderManagerBC
    {
        #region IDataProviderManagerBC

        /// <summary>
        /// Gets the valid context types for data set.
        /// </summary>
        /// <param name="datasetEnum">The dataset enum.</param>
        /// <param name="validContextTypesForDataSet">List to which valid context types are added</param>
        private void GetValidContextTypesForDataSet(ReportingDataSetsEnum datasetEnum, ref IList<DataContextType> validContextTypesForDataSet)
        {
            // Context types are appended to the caller's list, and nothing is cleared or
            // de-duplicated. Calling this twice with the same list repeats every entry. A dataset
            // value that matches no case leaves the list as it was.
            switch (datasetEnum)
            {
                // Packages, bundles and their notes get the six common types plus the location,
                // job, builder, facility, machine, consolidation and structure group contexts, but
                // not Package itself.
                case ReportingDataSetsEnum.Packages:
                case ReportingDataSetsEnum.Bundles:
                case ReportingDataSetsEnum.ObjectNotes:
                case ReportingDataSetsEnum.BundleNotes:
                case ReportingDataSetsEnum.PackageNotes:

                    // The list returned by the helper is the same list that was passed in, so
                    // ignoring the return value loses nothing.
                    AddCommonAllowedContextTypes(validContextTypesForDataSet);
                    validContextTypesForDataSet.Add(DataContextType.LocationGroup);
                    validContextTypesForDataSet.Add(DataContextType.Job);
                    validContextTypesForDataSet.Add(DataContextType.Builder_CPR);
                    validContextTypesForDataSet.Add(DataContextType.Facility);
                    validContextTypesForDataSet.Add(DataContextType.Machine);
                    validContextTypesForDataSet.Add(DataContextType.Consolidation);
                    validContextTypesForDataSet.Add(DataContextType.StructureGroup);

                    break;
                // Structure-level, invoice, piece and geometry datasets accept everything the
                // package group does plus Package. A package context can therefore narrow these
                // results.
                case ReportingDataSetsEnum.StructureReportMappings:
                case ReportingDataSetsEnum.StructureComponentDetails:
                case ReportingDataSetsEnum.StructurePieceDetails:                    
                case ReportingDataSetsEnum.ReportingInvoice:
                case ReportingDataSetsEnum.ReportingInvoicePricing:
                case ReportingDataSetsEnum.FabricationConfiguration:
                case ReportingDataSetsEnum.Pieces:
                case ReportingDataSetsEnum.ModelEntities:                    
                case ReportingDataSetsEnum.StructureComponentPieceGeometry:                    
                case ReportingDataSetsEnum.StructureConsolidatedSystems:
                case ReportingDataSetsEnum.StructureMaterials:

                    AddCommonAllowedContextTypes(validContextTypesForDataSet);
                    validContextTypesForDataSet.Add(DataContextType.LocationGroup);
                    validContextTypesForDataSet.Add(DataContextType.Job);
                    validContextTypesForDataSet.Add(DataContextType.Builder_CPR);
                    validContextTypesForDataSet.Add(DataContextType.Facility);
                    validContextTypesForDataSet.Add(DataContextType.Machine);
                    validContextTypesForDataSet.Add(DataContextType.Consolidation);
                    validContextTypesForDataSet.Add(DataContextType.StructureGroup);
                    validContextTypesForDataSet.Add(DataContextType.Package);
                    break;
                // The Machine dataset drops Machine, Consolidation and Package from the usual set.
                // It keeps the common types plus location group, job, builder, facility and
                // structure group.
                case ReportingDataSetsEnum.Machine:
                    AddCommonAllowedContextTypes(validContextTypesForDataSet);
                    validContextTypesForDataSet.Add(DataContextType.LocationGroup);
                    validContextTypesForDataSet.Add(DataContextType.Job);
                    validContextTypesForDataSet.Add(DataContextType.Builder_CPR);
                    validContextTypesForDataSet.Add(DataContextType.Facility);
                    validContextTypesForDataSet.Add(DataContextType.StructureGroup);
                    break;
                // Structures accepts only the common types plus builder, structure group and
                // package. Location, job, facility and machine contexts are not valid for it.
                case ReportingDataSetsEnum.Structures:
                    AddCommonAllowedContextTypes(validContextTypesForDataSet);
                    validContextTypesForDataSet.Add(DataContextType.Builder_CPR);
                    validContextTypesForDataSet.Add(DataContextType.StructureGroup);
                    validContextTypesForDataSet.Add(DataContextType.Package);
                    break;
                // Fabrication component details take location group, job, structure group and
                // package on top of the common types, but no builder, facility or machine context.
                case ReportingDataSetsEnum.FabricationComponentDetails:
                    AddCommonAllowedContextTypes(validContextTypesForDataSet);
                    validContextTypesForDataSet.Add(DataContextType.LocationGroup);
                    validContextTypesForDataSet.Add(DataContextType.Job);
                    validContextTypesForDataSet.Add(DataContextType.StructureGroup);
                    validContextTypesForDataSet.Add(DataContextType.Package);
                    break;
                // The cut list deviation dataset adds facility, location group, job and structure
                // group, and excludes machine, consolidation and package.
                case ReportingDataSetsEnum.SystemCutListDeviation:
                    AddCommonAllowedContextTypes(validContextTypesForDataSet);
                    validContextTypesForDataSet.Add(DataContextType.Facility);
                    validContextTypesForDataSet.Add(DataContextType.LocationGroup);
                    validContextTypesForDataSet.Add(DataContextType.Job);
                    validContextTypesForDataSet.Add(DataContextType.StructureGroup);
                    break;
                // This case does not use the common helper, so Default is not allowed here. Only
                // the explicitly listed types, including Machine and StructureGroup, are valid.
                case ReportingDataSetsEnum.BundleMappingStructures:
                    validContextTypesForDataSet.Add(DataContextType.ReportParameter);
                    validContextTypesForDataSet.Add(DataContextType.Machine);
                    validContextTypesForDataSet.Add(DataContextType.System);
                    validContextTypesForDataSet.Add(DataContextType.Structure);
                    validContextTypesForDataSet.Add(DataContextType.Company);
                    validContextTypesForDataSet.Add(DataContextType.Project);
                    validContextTypesForDataSet.Add(DataContextType.StructureGroup);
                    break;
                // Like the bundle mapping case, this skips the common set and Default. It admits
                // Consolidation alongside report parameter, system, structure, company and
                // project.
                case ReportingDataSetsEnum.PackageSysBreakdown:
                    validContextTypesForDataSet.Add(DataContextType.ReportParameter);
                    validContextTypesForDataSet.Add(DataContextType.Consolidation);
                    validContextTypesForDataSet.Add(DataContextType.System);
                    validContextTypesForDataSet.Add(DataContextType.Structure);
                    validContextTypesForDataSet.Add(DataContextType.Company);
                    validContextTypesForDataSet.Add(DataContextType.Project);
                    break;
                // System and SystemBOM are the first cases that admit ConsolidatedRule. Unlike the
                // package group, they do not accept StructureGroup or Package.
                case ReportingDataSetsEnum.System:
                case ReportingDataSetsEnum.SystemBOM:
                    AddCommonAllowedContextTypes(validContextTypesForDataSet);
                    validContextTypesForDataSet.Add(DataContextType.LocationGroup);
                    validContextTypesForDataSet.Add(DataContextType.Job);
                    validContextTypesForDataSet.Add(DataContextType.Builder_CPR);
                    validContextTypesForDataSet.Add(DataContextType.Facility);
                    validContextTypesForDataSet.Add(DataContextType.Machine);
                    validContextTypesForDataSet.Add(DataContextType.Consolidation);
                    validContextTypesForDataSet.Add(DataContextType.ConsolidatedRule);
                    break;
                // Job location by machine extends the System set with Package, but still without
                // StructureGroup.
                case ReportingDataSetsEnum.JobLocationByMachine:
                    AddCommonAllowedContextTypes(validContextTypesForDataSet);
                    validContextTypesForDataSet.Add(DataContextType.LocationGroup);
                    validContextTypesForDataSet.Add(DataContextType.Job);
                    validContextTypesForDataSet.Add(DataContextType.Builder_CPR);
                    validContextTypesForDataSet.Add(DataContextType.Facility);
                    validContextTypesForDataSet.Add(DataContextType.Machine);
                    validContextTypesForDataSet.Add(DataContextType.Consolidation);
                    validContextTypesForDataSet.Add(DataContextType.ConsolidatedRule);
                    validContextTypesForDataSet.Add(DataContextType.Package);
                    break;
                // Spools has the widest list: the common types, every location and machine
                // context, both consolidation types, structure group and package.
                case ReportingDataSetsEnum.Spools:
                    AddCommonAllowedContextTypes(validContextTypesForDataSet);
                    validContextTypesForDataSet.Add(DataContextType.LocationGroup);
                    validContextTypesForDataSet.Add(DataContextType.Job);
                    validContextTypesForDataSet.Add(DataContextType.Builder_CPR);
                    validContextTypesForDataSet.Add(DataContextType.Facility);
                    validContextTypesForDataSet.Add(DataContextType.Machine);
                    validContextTypesForDataSet.Add(DataContextType.Consolidation);
                    validContextTypesForDataSet.Add(DataContextType.ConsolidatedRule);
                    validContextTypesForDataSet.Add(DataContextType.StructureGroup);
                    validContextTypesForDataSet.Add(DataContextType.Package);
                    break;

                // These location and event datasets build their own list without ReportParameter
                // or Default. They accept structure-level, machine, consolidation and location
                // group contexts.
                case ReportingDataSetsEnum.LocationGroups:
                case ReportingDataSetsEnum.Locations:
                case ReportingDataSetsEnum.ManagementEvents:
                    validContextTypesForDataSet.Add(DataContextType.Structure);
                    validContextTypesForDataSet.Add(DataContextType.Builder_CPR);
                    validContextTypesForDataSet.Add(DataContextType.Job);
                    validContextTypesForDataSet.Add(DataContextType.Company);
                    validContextTypesForDataSet.Add(DataContextType.Project);
                    validContextTypesForDataSet.Add(DataContextType.Facility);
                    validContextTypesForDataSet.Add(DataContextType.Machine);
                    validContextTypesForDataSet.Add(DataContextType.Consolidation);
                    validContextTypesForDataSet.Add(DataContextType.System);
                    validContextTypesForDataSet.Add(DataContextType.LocationGroup);
                    break;
                // Consolidated rules can be filtered only by company, structure, builder or
                // project.
                case ReportingDataSetsEnum.ConsolidatedRules:
                    validContextTypesForDataSet.Add(DataContextType.Company);
                    validContextTypesForDataSet.Add(DataContextType.Structure);
                    validContextTypesForDataSet.Add(DataContextType.Builder_CPR);
                    validContextTypesForDataSet.Add(DataContextType.Project);
                    break;
                // Rule limits accept a company context alone.
                case ReportingDataSetsEnum.ConsolidatedRuleLimits:
                    validContextTypesForDataSet.Add(DataContextType.Company);
                    break;
                // This dataset accepts only a report parameter as context.
                case ReportingDataSetsEnum.PlyEnumDisplay:
                    validContextTypesForDataSet.Add(DataContextType.ReportParameter);
                    break;
                // These datasets add nothing, so the list stays as passed in. Callers that check
                // membership will find no valid context type for them.
                case ReportingDataSetsEnum.ManualList:
                case ReportingDataSetsEnum.StructureConsolidatedSystemsConsolidatedParts:
                case ReportingDataSetsEnum.ModelEntitiesForMasterFraming:
                case ReportingDataSetsEnum.StructureComponentPieceGeometryForMasterFramingModel:
                case ReportingDataSetsEnum.ModelEntityProperties:
                case ReportingDataSetsEnum.Projects:
                case ReportingDataSetsEnum.Invoice:
                case ReportingDataSetsEnum.InvoiceNotes:
                case ReportingDataSetsEnum.ItemMaterialListDetails:
                case ReportingDataSetsEnum.Anobit:
                case ReportingDataSetsEnum.ReportingData:
                    break;
            }
        }

        /// <summary>
        /// Adds the common allowed context types.
        /// </summary>
        /// <param name="validContextTypesForDataSet">List to which valid context types are added</param>
        /// <returns>List of valid context types</returns>
        private IList<DataContextType> AddCommonAllowedContextTypes(IList<DataContextType> validContextTypesForDataSet)
        {
            // These six types are the shared base for most datasets. Callers append their
            // dataset-specific types after them.
            validContextTypesForDataSet.Add(DataContextType.ReportParameter);
            validContextTypesForDataSet.Add(DataContextType.Default);
            validContextTypesForDataSet.Add(DataContextType.Project);
            validContextTypesForDataSet.Add(DataContextType.Company);
            validContextTypesForDataSet.Add(DataContextType.Structure);
            validContextTypesForDataSet.Add(DataContextType.System);
            return validContextTypesForDataSet;
        }

        /// <summary>
        /// Gets the secondary context ids.
        /// </summary>
        /// <param name="currentPrimaryContext">The current primary context.</param>
        /// <param name="primaryType">Type of the primary.</param>
        /// <param name="secondaryType">Type of the secondary.</param>
        /// <returns></returns>
        internal IEnumerable<string> GetSecondaryContextIds(DataContextPart currentPrimaryContext,
                                                            DataContextType primaryType,
                                                            DataContextType secondaryType)
        {
            // An empty list is the result whenever the dataset mapping, the type check or the
            // context transform fails. Callers get an empty sequence rather than null from these
            // early exits.
            IEnumerable<string> contextIds = new List<string>();

            // The secondary context type is mapped to a dataset. A null result means no dataset
            // backs that type, and no lookup is made.
            ReportingDataSetsEnum? datasetEnum = GetCorrespondingDataSetEnumByContextType(secondaryType);

            // The primary context type must be one the dataset accepts; otherwise the dataset
            // could not be filtered by that context.
            if (datasetEnum.HasValue && CheckValidContextTypeForDataSet(datasetEnum.Value, primaryType))
            {
                bool inValidContext;
                // The primary part is rewritten to a System or Structure context keyed by job
                // where its application data allows. An invalid flag means no structure could be
                // found, and the query is skipped.
                var newPart = TransformForeignContextPart(currentPrimaryContext, out inValidContext);
                if (inValidContext == false)
                {
                    // The lookup runs in DataProviderBC through the default transaction manager.
                    // The argument array order (part, primary type, secondary type, dataset) must
                    // match what GetParameterValues expects.
                    contextIds = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<string>, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetParameterValues,
                        new object[]
                        {
                            newPart,
                            primaryType,
                            secondaryType,
                            datasetEnum.Value
                        });
                }
            }
            // Returns either the empty list from the start or whatever the data provider returned.
            return contextIds;
        }

        /// <summary>
        /// Transforms the foreign context part.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <param name="inValidContext">if set to <c>true</c> [in valid context].</param>
        /// <returns>Data context part</returns>
        internal DataContextPart TransformForeignContextPart(DataContextPart part, out bool inValidContext)
        {
            // The original part is returned unchanged when it has no application data, or when the
            // data is neither frame item nor management data. In those cases the context counts as
            // valid.
            DataContextPart newPart = part;
            Guid structureId = Guid.Empty;
            inValidContext = false;
            // Frame item data is tested before plain management data. An object that implements
            // both interfaces therefore takes the framing model path.
            if (part.ApplicationData != null)
            {
                // Frame item data carries both a framing model ID and an optional structure ID,
                // and both are needed for the job lookup below.
                var managementFrameItemApplicationData = newPart.ApplicationData as IManagementFrameItemApplicationData;
                if (managementFrameItemApplicationData != null)
                {
                    // The framing model ID is read before the structure check but is only used
                    // when a non-empty structure ID exists.
                    Guid patternID = managementFrameItemApplicationData.FramingModelID;
                    // A missing structure ID and an empty GUID are treated alike: both mark the
                    // context invalid.
                    if (managementFrameItemApplicationData.StructureID.HasValue
                        && managementFrameItemApplicationData.StructureID.Value != Guid.Empty)
                    {
                        structureId = managementFrameItemApplicationData.StructureID.Value;

                        // The job number is resolved from the framing model and structure through
                        // DataProviderBC, within the default transaction manager.
                        long job = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<long, DataProviderBC>(
                            DataProviderBC.CustomFunction.GetJobForSystem, patternID,
                            structureId);

                        // The invariant culture keeps the number free of group separators, so the
                        // value text is the same on every locale.
                        string jobId = job.ToString(CultureInfo.InvariantCulture);
                        // The value text pairs the job with the enum name. For job 1234 it becomes
                        // "(1234, System)".
                        string value = "(" + jobId + ", " + DataContextType.System + ")";

                        // The replacement part is of type System, built from that value with the
                        // original part passed along. The caller then works from the job-keyed
                        // context instead of the frame item.
                        newPart = ReportingContextHelper.CreateManagementDataContextPart(DataContextType.System,
                                                                                         value, part, null);
                    }
                    else
                    {
                        // Frame item data without a structure makes the whole secondary lookup
                        // skip. The unchanged part is returned.
                        inValidContext = true;
                    }
                }
                else
                {
                    // For management data, the code first checks whether the part sits under a
                    // group context before deriving a structure.
                    var managementApplicationData = newPart.ApplicationData as IManagementApplicationData;
                    if (managementApplicationData != null)
                    {
                        bool isGroup = false;
                        // The walk climbs through parents and reassigns newPart as it goes. After
                        // the loop, newPart is either the matching group ancestor or the topmost
                        // ancestor reached.
                        while (newPart.Parent != null)
                        {
                            newPart = newPart.Parent;


                            // A parent with the "Management" adaptor and an integer value marks
                            // the part as being inside a group. The walk stops at the first such
                            // ancestor.
                            if (newPart.PreferredAdaptor == "Management")
                                if (newPart.ValueType == DataContextValueType.Int)
                                {
                                    isGroup = true;
                                    break;
                                }
                        }

                        // Inside a group, the found ancestor is returned as it is, and the context
                        // is valid.
                        if (isGroup == false)
                        {
                            // The structure is looked up from the original part, not from the
                            // ancestor the walk reached. Empty GUID is passed as the default, so
                            // an empty result means no structure exists.
                            structureId = GetStructureId(part, part, Guid.Empty);

                            if (structureId != Guid.Empty)
                            {
                                // The job is fetched from StructureBC by structure ID. The boxed
                                // result must be a long for the cast to succeed.
                                long job = (long)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                                    StructureBC.CustomFunction.GetJobStructureByStructureId, typeof(ProjectManagement.BusinessEntities.ProductItemStructures.Structure),
                                    new object[]
                                    {
                                        structureId
                                    });

                                string jobId = job.ToString(CultureInfo.InvariantCulture);
                                // Same value format as the system path, but tagged with the
                                // Structure enum name. For example: "(1234, Structure)".
                                string value = "(" + jobId + ", " + DataContextType.Structure + ")";

                                newPart = ReportingContextHelper.CreateManagementDataContextPart(DataContextType.Structure,
                                                                                                 value, part,
                                                                                                 null);
                            }
                            else
                            {
                                // With no structure found, the context is marked invalid. The
                                // returned part is the topmost ancestor the walk reached.
                                inValidContext = true;
                            }
                        }
                    }
                }
            }

            // The out flag is set on every path before this return, so callers can test it without
            // further checks.
            return newPart;
        }
       
            
      

        /// <summary>
        /// Gets the structure id.
        /// </summary>
        /// <param name="desiredPart">The desired part.</param>
        /// <param name="originalPart">The original part.</param>
        /// <param name="defaultContextId">The default context id.</param>
        /// <returns>GUID - structureId</returns>
        internal Guid GetStructureId(DataContextPart desiredPart, DataContextPart originalPart, Guid defaultContextId)
        {
            // The default ID is what comes back when no structure can be found, so callers choose
            // their own "not found" value.
            Guid structureId = defaultContextId;


            // A null original part returns the default immediately, with no application data
            // inspected.
            if (originalPart == null)
            {
                return structureId;
            }
            // Only management data starts a search. If the original part carries any other kind of
            // application data, the default is returned even when its parents hold a structure ID.
            var managementApplicationData = originalPart.ApplicationData as IManagementApplicationData;
            if (managementApplicationData != null)
            {
                // A structure ID on the original part itself wins and stops the search.
                if (managementApplicationData.StructureID.HasValue)
                {
                    structureId = managementApplicationData.StructureID.Value;
                }
                else
                {
                    // The walk starts at the original part, which has already been seen to lack an
                    // ID, and climbs through parents. The first management or structure data that
                    // has an ID is returned at once.
                    for (DataContextPart part = originalPart; part != null; part = part.Parent)
                    {
                        if (part.ApplicationData is IManagementApplicationData)
                        {
                            var ppie = part.ApplicationData as IManagementApplicationData;
                            if (ppie.StructureID.HasValue)
                            {
                                return ppie.StructureID.Value;
                            }
                        }
                        else
                        {
                            // Structure application data is checked only on parts whose data is
                            // not management data. This lets a structure-level ancestor supply the
                            // ID.
                            if (part.ApplicationData is IStructureApplicationData)
                            {
                                var ppie = part.ApplicationData as IStructureApplicationData;
                                if (ppie.StructureID.HasValue)
                                {
                                    return ppie.StructureID.Value;
                                }
                            }
                        }
                    }
                }
            }
            // Reached when nothing in the chain had a structure ID, or the original part was not
            // management data. The result is then the default.
            return structureId;
        }

        /// <summary>
        /// Gets the fields for a given object.
        /// </summary>
        /// <param name="queryParameterObject">The query parameter object.</param>
        /// <returns>IEnumerable of DynamicField.</returns>
        /// <remarks> Not all QueryParamterObjectEnums are included. These options are handled in PM.</remarks>
        internal IEnumerable<DynamicField> GetQueryParameterFields(QueryParameterObjectEnum queryParameterObject)
        {
            // Listed objects get field lists built in this class. Every other value is resolved by
            // the data provider business component.
            switch (queryParameterObject)
            {
                case QueryParameterObjectEnum.WoodWallComponentDetail:
                    return GetWoodWallComponentTypeFields();
                case QueryParameterObjectEnum.PropertiesOutput: //Item
                    return GetItemConfigurationsAndPropertiesFields();
                case QueryParameterObjectEnum.PartCodeLookupMaterialItem:
                case QueryParameterObjectEnum.PartCodeLookupWebItem:
                    return GetPartCodeFields(queryParameterObject);
                case QueryParameterObjectEnum.ConsolidationMaterials:
                case QueryParameterObjectEnum.ConsolidationPieceGeometry:
                    return GetConsolidationFields(queryParameterObject);                
                case QueryParameterObjectEnum.InvoicePricing:
                    return GetInvoicePricingFields();                
                case QueryParameterObjectEnum.ModelEntityProperties:
                    return GetModelEntityPropertiesFields();
                case QueryParameterObjectEnum.Design:
                    return GetDesignFields();
                case QueryParameterObjectEnum.ComponentDetails_structures:
                case QueryParameterObjectEnum.ComponentDetails_systems:
                    return GetComponentDetailsFields();
                case QueryParameterObjectEnum.Pieces_structures:
                case QueryParameterObjectEnum.Pieces_systems:
                    return GetPieceDetailsFields();
                case QueryParameterObjectEnum.ComponentPieceGeometry:
                    return GetComponentPieceGeometryDetailFields();
                case QueryParameterObjectEnum.Package:
                    return GetPackageFields();
                case QueryParameterObjectEnum.AssignedComponentPropertyCalendars:
                    return GetAssignedCalendarFields();
                // Unhandled objects are passed to DataProviderBC's GetQueryParameterFields through
                // the transaction manager, so new objects are served there without changes here.
                default:
                    //Get content associated with data access provider
                    return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<DynamicField>, DataProviderBC>(DataProviderBC.CustomFunction.GetQueryParameterFields, queryParameterObject);
            }

        }       

       
        /// <summary>
        /// Gets the invoice pricing fields.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<DynamicField> GetInvoicePricingFields()
        {
            // Each pricing field is created with the "Pricing_" prefix and a decimal type, except
            // the payment terms text.
            var invoicePricingFields = new List<DynamicField>();
            invoicePricingFields.Add(CreateNewDynamicField("Pricing_", typeof(decimal), "TotalSellingPrice"));
            invoicePricingFields.Add(CreateNewDynamicField("Pricing_", typeof(decimal), "DeliveryCost"));
            invoicePricingFields.Add(CreateNewDynamicField("Pricing_", typeof(decimal), "TaxAmount"));
            invoicePricingFields.Add(CreateNewDynamicField("Pricing_", typeof(decimal), "DepositAmount"));
            invoicePricingFields.Add(CreateNewDynamicField("Pricing_", typeof(decimal), "BackChargeAmount"));
            invoicePricingFields.Add(CreateNewDynamicField("Pricing_", typeof(decimal), "DepositAmount"));
            invoicePricingFields.Add(CreateNewDynamicField("Pricing_", typeof(decimal), "TotalDueAmount"));
            // Payment terms is the only text-typed pricing field.
            invoicePricingFields.Add(CreateNewDynamicField("Pricing_", typeof(string), "PaymentTerms"));
            return invoicePricingFields;

        }        

       

        /// <summary>
        /// Gets the design data fields.
        /// </summary>
        /// <returns><see cref="IList{DynamicField}"/> of the design data fields.</returns>
        private IList<DynamicField> GetDesignFields()
        {
            IList<DynamicField> desFields = new List<DynamicField>();

            // Without a model application plug-in, no design fields exist, and an empty list is
            // returned.
            IModelApp modelApp = PluginProvider.GetModelApplicationPlugIn(false);
            if (modelApp != null)
            {
                // Fields come from the plug-in's job properties, grouped. The order follows the
                // groups and then the properties within each group.
                foreach (IJobPropertyGroup propertyGroup in modelApp.GetJobProperties())
                {
                    foreach (IJobProperty property in propertyGroup.Properties)
                    {
                        // The description combines group and category. Group "Walls" with category
                        // "Framing" gives "Walls: Framing".
                        AddDesignField(desFields, propertyGroup.GroupName + ": " + property.Category, property.DataType, property.Name, property.DisplayName);
                    }
                }
            }
            
            return desFields;
        }

        /// <summary>
        /// Adds the design field.
        /// </summary>
        /// <param name="modelFields">The model fields.</param>
        /// <param name="description">The description.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        /// <param name="displayName">The display name of the field.</param>
        private void AddDesignField(IList<DynamicField> modelFields, string description, Type type, string name, string displayName)
        {
            // The "Des_" prefix on the field name keeps design fields apart from other dynamic
            // fields. A property "Height" becomes field "Des_Height".
            modelFields.Add(new DynamicField("Des_" + name, description, type, displayName));
        }

        /// <summary>
        /// Gets the part code fields.
        /// </summary>
        /// <param name="queryParameterObject">The query parameter object.</param>
        /// <returns></returns>
        private IEnumerable<DynamicField> GetPartCodeFields(QueryParameterObjectEnum queryParameterObject)
        {
            // Both lookups share the system and facility part code text fields.
            IList<DynamicField> partCodeFields = new List<DynamicField>();
            partCodeFields.Add(CreateNewDynamicField("MaterialData_", typeof(string), "SystemPartCode"));
            partCodeFields.Add(CreateNewDynamicField("MaterialData_", typeof(string), "FacilityPartCode"));
            // Only the web item lookup adds the special order flag.
            if(queryParameterObject == QueryParameterObjectEnum.PartCodeLookupWebItem)
            { 
                partCodeFields.Add(CreateNewDynamicField("MaterialData_", typeof(bool), "IsSpecialOrder"));
            }

            return partCodeFields;
        }

        /// <summary>
        /// Gets the consolidation fields.
        /// </summary>
        /// <param name="consolidationEnum">The consolidation enum.</param>
        /// <returns></returns>
        private IEnumerable<DynamicField> GetConsolidationFields(QueryParameterObjectEnum consolidationEnum)
        {
            IList<DynamicField> consFields = new List<DynamicField>();
            // Material consolidation adds the nullable aggregate set ID and the consolidated item
            // flag. Piece geometry, or any other value, gets only the piece count.
            if (consolidationEnum == QueryParameterObjectEnum.ConsolidationMaterials)
            {
                consFields.Add(CreateNewDynamicField("MaterialData_", typeof(Guid?), "AggregateSetsID"));
                consFields.Add(CreateNewDynamicField("MaterialData_", typeof(bool), "IsConsolidatedItem"));
            }
            // The aggregate piece count is added for every consolidation object, after any
            // material-only fields.
            consFields.Add(CreateNewDynamicField("MaterialData_", typeof(int), "AggregatePieceCount"));

            return consFields;
        }

        /// <summary>
        /// Gets the model entity fields.
        /// </summary>
        /// <returns><see cref="IList{T}"/> of the ModelEntity fields.</returns>
        private IList<DynamicField> GetModelEntityPropertiesFields()
        {
            // The field names are fixed, while descriptions and display names come from resource
            // strings, so they follow the current localization.
            List<DynamicField> fields = new List<DynamicField>();

            // Length, plies and quantity use nullable types, so entities without those values can
            // still produce a row. The ID is a non-null GUID.
            fields.Add(new DynamicField("ModelEntityID", ResourceHelper.GetResourceString("ResultField_ModelEntityIdDescription"), typeof(Guid), ResourceHelper.GetResourceString("ResultField_ModelEntityIdDisplayName")));
            fields.Add(new DynamicField("ModelEntityLength", ResourceHelper.GetResourceString("ResultField_ModelEntityLengthDescription"), typeof(double?), ResourceHelper.GetResourceString("ResultField_ModelEntityLengthDisplayName")));
            fields.Add(new DynamicField("ModelEntityPlies", ResourceHelper.GetResourceString("ResultField_ModelEntityPliesDescription"), typeof(byte?), ResourceHelper.GetResourceString("ResultField_ModelEntityPliesDisplayName")));
            fields.Add(new DynamicField("ModelEntityQuantity", ResourceHelper.GetResourceString("ResultField_ModelEntityQuantityDescription"), typeof(int?), ResourceHelper.GetResourceString("ResultField_ModelEntityQuantityDisplayName")));
            fields.Add(new DynamicField("ModelEntityLevelName", ResourceHelper.GetResourceString("ResultField_ModelEntityLevelNameDescription"), typeof(string), ResourceHelper.GetResourceString("ResultField_ModelEntityLevelNameDisplayName")));

            return fields;
        }      

       
    }
    #endregion
}

#pragma warning restore 1591 //Missing XML comment for publicly visible type or member

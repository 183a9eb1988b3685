/*
 * Produces the single-row job summary that the reporting engine requests under the JobInfo key,
 * offered only as a dictionary context. CreateTable runs first: it stores the IncludeBracingCheck
 * parameter in a static flag and, when MBA attributes are requested, adds one string field per
 * attribute. DoQuery, reached through BaseQuery's licence check, then looks up the current job. It
 * fills one JobDataRow from labels, version, save date, building code, material schemes, optional
 * bracing sums, proxy entities, MBA values and installer properties. The MBA names from
 * GetAttributeDisplayName must match between table creation and row filling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.Utils;

using Daldaren.Base.Database;
using Daldaren.ServiceInterfaces;
using Daldaren.Settings.BCC;
using Daldaren.Shared;
using Daldaren.Interfaces;

using Daldaren.Entity;
using Daldaren.Dimensions;
using OfsFormulas = Daldaren.Formulas;
using Daldaren.Settings;

using Daldaren.EntityManager;
using ProxyEntity = Daldaren.EntityManager.References.ProxyEntityBase;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.General.Utils;
using Daldaren.Shared.DisplayProperties;

using LormeNix.Structure.Reporting.Panel.Utils;
using CommonWall = Daldaren.Entity.CommonWall;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using Daldaren.Formulas;

using Daldaren.Security;

using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.Utils
{
    public class JobQuery : BaseQuery
    {
        public override string ReportingEngineKey
        {
            get
            {
                // Key under which the reporting engine finds this query's data.
                return "JobInfo";
            }
        }

        protected override IEnumerable<DataContextType> PreferredReportingType
        {
            get
            {
                return new DataContextType[] {DataContextType.Dictionary};
            }
        }
        /// <summary>
        /// Read from Parameters on every access rather than cached, so CreateTable and AddMBAInfo
        /// each see the current value. A missing parameter counts as false.
        /// </summary>
        private bool IncludeMBAData
        {
            get
            {
                return GeneralUtils.GetBoolParameterValue(Parameters, ReportConstStrings.GetParameterString("IncludeMBAAttributes"));
            }
        }

        /// <summary>
        /// Unit converter taken from the job at the start of DoQuery and used only when the bracing
        /// sums are converted.
        /// </summary>
        private Units units;

        /// <summary>
        /// The {0} slot takes the attribute name. GetAttributeDisplayName first turns this format's
        /// spaces into underscores, giving MBA_Attribute_{0}, while CreateTable uses the spaced
        /// form as the field description.
        /// </summary>
        private const string attDescriptionFormat = "MBA Attribute {0}";
        
        private Dictionary<string, string> badCharMap;

        /// <summary>
        /// Built lazily on first use and kept for the life of the instance. Each key is a single
        /// character mapped to a different replacement, and no replacement is itself a key. So the
        /// order in which GetAttributeDisplayName applies the pairs does not change its result.
        /// </summary>
        private Dictionary<string, string> BadCharMap
        {
            get
            {
                if (badCharMap == null)
                {                    
                    badCharMap = new Dictionary<string, string>();
                    badCharMap.Add(" ", "_");
                    badCharMap.Add("#", "À");
                    badCharMap.Add("(", "Ç");
                    badCharMap.Add(")", "Î");
                    badCharMap.Add("-", "Ò");
                    badCharMap.Add(".", "Š");
                    badCharMap.Add("/", "Ý");
                    badCharMap.Add("=", "Ž");
                }
                return badCharMap;
            }
        }

        /// <summary>
        /// Static, so it is shared by every JobQuery instance. CreateTable writes it and DoQuery
        /// reads it, and whichever CreateTable ran last decides whether the bracing sums are
        /// computed.
        /// </summary>
        internal static bool IncludeBracingCheck { get; set; }


        /// <summary>
        /// Lists the fields that a job comparison should ignore. MMDLPath and SoftwareVersion are
        /// always skipped, and LastJobSaveDate only when newJob is true. The row instance exists
        /// only to supply field names through nameof.
        /// </summary>
        public override bool ShouldFieldBeCompared(string fieldName, bool newJob)
        {
            JobDataRow row = new JobDataRow();

            if (newJob)
            {
                if (fieldName == nameof(row.LastJobSaveDate))
                {
                    return false;
                }
            }
            if(fieldName == nameof(row.MMDLPath) ||
               fieldName == nameof(row.SoftwareVersion))
            {
                return false;
            }

            return true;
        }

        public override IReportingTable CreateTable()
        {
            JobDataTable table = new JobDataTable();

            // Adds one string field with an empty default per MBA attribute ID. The first argument
            // is built by GetAttributeDisplayName, the same call AddMBAInfo passes to ChangeField,
            // so both sides must keep producing identical names.
            if (IncludeMBAData)
            {
                foreach (var attID in MBAAttributeHelper.AttributeIDs)
                {
                    string name = MBAAttributeHelper.GetAttributeName(attID);
                    string desc = String.Format(attDescriptionFormat, name);
                    table.AddInternalField(new DataSetInternalField(GetAttributeDisplayName(name), name, desc, typeof(string), string.Empty, true));                    
                }
            }

            // Stored here, before DoQuery runs, because DoQuery reads the static flag rather than
            // the parameter.
            IncludeBracingCheck = GeneralUtils.GetBoolParameterValue(Parameters, ReportConstStrings.GetParameterString("IncludeBracingCheck"));

            return table;
        }

        protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
        {
            // Expects the JobDataTable that CreateTable returns.
            JobDataTable jobTable = dataTable as JobDataTable;
            IJob job;
            string jobName;
            IJobPortalEx jobPortal;
            // The job, its portal and its name all come back through out parameters.
            JobUtils.GetJobInfo(out jobPortal, out job, out jobName);  


            // Must be set before the bracing block converts forces.
            units = job.UnitConvert;

            JobDataRow newJobRow = new JobDataRow();
            // Each run adds exactly one row, and every later step writes into it.
            jobTable.Add(newJobRow);
            newJobRow.JobName = jobName;

            //User Label and Data
            JobInformationProperties displayJobInformationProperties = job.CreatePropertiesType<DisplayJobInformationProperties>().ContainedProperties;
            // When the display properties are null, the label, value, designer and date fields
            // keep the row's defaults.
            if(displayJobInformationProperties != null)
            {
                // Dynamic labels are refreshed from the structure and facility only when the job
                // has a StructureId. The refresh happens before the copying below, so the row
                // receives the updated text.
                if(job.StructureId.HasValue)
                {
                    var updateArgs = new JobInformationProperties.DynamicModelUpdateArgs(job.StructureId.Value, job.FacilityID);

                    // update dynamic user labels
                   
                    displayJobInformationProperties.UpdateDynamicModelAttributes(updateArgs);
                }
                // Each label, value, designer and date string is copied with null replaced by an
                // empty string, so none of these row fields is set to null.
                newJobRow.JobLabel1 = displayJobInformationProperties.UserLabel1 != null ? displayJobInformationProperties.UserLabel1 : string.Empty;
                newJobRow.JobLabel2 = displayJobInformationProperties.UserLabel2 != null ? displayJobInformationProperties.UserLabel2 : string.Empty;
                newJobRow.JobLabel3 = displayJobInformationProperties.UserLabel3 != null ? displayJobInformationProperties.UserLabel3 : string.Empty;
                newJobRow.JobLabel4 = displayJobInformationProperties.UserLabel4 != null ? displayJobInformationProperties.UserLabel4 : string.Empty;
                newJobRow.JobLabel5 = displayJobInformationProperties.UserLabel5 != null ? displayJobInformationProperties.UserLabel5 : string.Empty;
                newJobRow.JobLabel6 = displayJobInformationProperties.UserLabel6 != null ? displayJobInformationProperties.UserLabel6 : string.Empty;
                newJobRow.JobLabel7 = displayJobInformationProperties.UserLabel7 != null ? displayJobInformationProperties.UserLabel7 : string.Empty;
                newJobRow.JobLabel8 = displayJobInformationProperties.UserLabel8 != null ? displayJobInformationProperties.UserLabel8 : string.Empty;
                newJobRow.JobLabel9 = displayJobInformationProperties.UserLabel9 != null ? displayJobInformationProperties.UserLabel9 : string.Empty;
                newJobRow.JobLabel10 = displayJobInformationProperties.UserLabel10 != null ? displayJobInformationProperties.UserLabel10 : string.Empty;
                newJobRow.JobLabel11 = displayJobInformationProperties.UserLabel11 != null ? displayJobInformationProperties.UserLabel11 : string.Empty;
                newJobRow.JobLabel12 = displayJobInformationProperties.UserLabel12 != null ? displayJobInformationProperties.UserLabel12 : string.Empty;
                newJobRow.JobLabel13 = displayJobInformationProperties.UserLabel13 != null ? displayJobInformationProperties.UserLabel13 : string.Empty;
                newJobRow.JobLabel14 = displayJobInformationProperties.UserLabel14 != null ? displayJobInformationProperties.UserLabel14 : string.Empty;
                newJobRow.JobLabel15 = displayJobInformationProperties.UserLabel15 != null ? displayJobInformationProperties.UserLabel15 : string.Empty;
                newJobRow.JobLabel16 = displayJobInformationProperties.UserLabel16 != null ? displayJobInformationProperties.UserLabel16 : string.Empty;

                newJobRow.JobValue1 = displayJobInformationProperties.UserValue1 != null ? displayJobInformationProperties.UserValue1 : string.Empty;
                newJobRow.JobValue2 = displayJobInformationProperties.UserValue2 != null ? displayJobInformationProperties.UserValue2 : string.Empty;
                newJobRow.JobValue3 = displayJobInformationProperties.UserValue3 != null ? displayJobInformationProperties.UserValue3 : string.Empty;
                newJobRow.JobValue4 = displayJobInformationProperties.UserValue4 != null ? displayJobInformationProperties.UserValue4 : string.Empty;
                newJobRow.JobValue5 = displayJobInformationProperties.UserValue5 != null ? displayJobInformationProperties.UserValue5 : string.Empty;
                newJobRow.JobValue6 = displayJobInformationProperties.UserValue6 != null ? displayJobInformationProperties.UserValue6 : string.Empty;
                newJobRow.JobValue7 = displayJobInformationProperties.UserValue7 != null ? displayJobInformationProperties.UserValue7 : string.Empty;
                newJobRow.JobValue8 = displayJobInformationProperties.UserValue8 != null ? displayJobInformationProperties.UserValue8 : string.Empty;
                newJobRow.JobValue9 = displayJobInformationProperties.UserValue9 != null ? displayJobInformationProperties.UserValue9 : string.Empty;
                newJobRow.JobValue10 = displayJobInformationProperties.UserValue10 != null ? displayJobInformationProperties.UserValue10 : string.Empty;
                newJobRow.JobValue11 = displayJobInformationProperties.UserValue11 != null ? displayJobInformationProperties.UserValue11 : string.Empty;
                newJobRow.JobValue12 = displayJobInformationProperties.UserValue12 != null ? displayJobInformationProperties.UserValue12 : string.Empty;
                newJobRow.JobValue13 = displayJobInformationProperties.UserValue13 != null ? displayJobInformationProperties.UserValue13 : string.Empty;
                newJobRow.JobValue14 = displayJobInformationProperties.UserValue14 != null ? displayJobInformationProperties.UserValue14 : string.Empty;
                newJobRow.JobValue15 = displayJobInformationProperties.UserValue15 != null ? displayJobInformationProperties.UserValue15 : string.Empty;
                newJobRow.JobValue16 = displayJobInformationProperties.UserValue16 != null ? displayJobInformationProperties.UserValue16 : string.Empty;
                newJobRow.Designer = displayJobInformationProperties.Designer != null ? displayJobInformationProperties.Designer : string.Empty;               
                newJobRow.DateValueOne = displayJobInformationProperties.DateValue1 != null ? displayJobInformationProperties.DateValue1 : string.Empty;
                newJobRow.DateValueTwo = displayJobInformationProperties.DateValue2 != null ? displayJobInformationProperties.DateValue2 : string.Empty;
                newJobRow.DateLabelOne = displayJobInformationProperties.DateLabel1 != null ? displayJobInformationProperties.DateLabel1 : string.Empty;
                newJobRow.DateLabelTwo = displayJobInformationProperties.DateLabel2 !=null ? displayJobInformationProperties.DateLabel2 : string.Empty;
            }
                       
            // Uses the informational version unless it is exactly an empty string. In that case it
            // falls back to the serialized version's ToString.
            newJobRow.SoftwareVersion = jobPortal.Job.ApplicationSavedWithInformationalVersion == string.Empty ? jobPortal.Job.ApplicationSerializedWithVersion.ToString() : jobPortal.Job.ApplicationSavedWithInformationalVersion;
            newJobRow.ApplicationProduct = SecurityChecker.FullyQualifiedApplicationName;

            DateTime dt;
            // A positive JobSerializedDate is read as a tick count for DateTime, and zero or below
            // falls back to the file's last write time. Either way, only the short date in the
            // current culture's format goes into the row.
            if (jobPortal.Job.JobSerializedDate > 0)
            {
                dt = new DateTime(jobPortal.Job.JobSerializedDate);
            }
            else
            {
                dt = File.GetLastWriteTime(jobPortal.Job.FullPath);
            }

            newJobRow.LastJobSaveDate = dt.ToShortDateString();
            
            newJobRow.LicenseStatus_WallPanels = jobPortal.IsFeatureEnabled_OCM(411);

            //Building Code Information

            string name, code;
            short importanceLvl;
            // The building code name, class and importance level come back as out parameters and
            // are copied into the row unchanged.
            JobUtils.GetBuildingCodeInfo(job, out name, out code, out importanceLvl);

            newJobRow.BuildingCode_Name = name;
            newJobRow.BuildingCode_Class = code;
            newJobRow.BuildingCode_ImportanceLevel = importanceLvl;

            // The job's full path; ShouldFieldBeCompared excludes this field from comparisons.
            newJobRow.MMDLPath = job.FullPath;

            //Material Scheme Information
            string roofSchemeName, floorSchemeName;
            JobUtils.GetMaterialSchemeNames(job, out roofSchemeName, out floorSchemeName);
            newJobRow.RoofTrussMaterialsScheme = roofSchemeName;
            newJobRow.FloorTrussMaterialsScheme = floorSchemeName;


            //Need to get bracing capacity summation.

            if (IncludeBracingCheck)
            {
                // Each wall's components are split onto the axes by the absolute cosine and sine
                // of the centre line's angle. Strip bracing components and sheet zones both add
                // their shear resistance with the same ratios. For a component of 10, an angle of
                // 0 adds 10 to X and 0 to Y. At π/4 it adds about 7.07 to each, so the two sums
                // together can exceed the total resistance.
                double xUnitForceResistance = 0, yUnitForceResistance = 0;
                foreach (IWoodWall iww in job.Entities.Filter<IWoodWall>(true))
                {
                    double angle = (iww as CommonWall).CenterLine.FindAngleToHorizontal();

                    double xRatio = Math.Abs(Math.Cos(angle));
                    double yRatio = Math.Abs(Math.Sin(angle));

                    foreach (var sbc in iww.Entities.Filter<IStripBracingComponent>(true))
                    {
                        xUnitForceResistance += sbc.ComponentShearResistance * xRatio;
                        yUnitForceResistance += sbc.ComponentShearResistance * yRatio;
                    }

                    foreach (var szcomp in iww.Entities.Filter<Daldaren.Entity.SheetZones.ISheetZone>(true))
                    {
                        xUnitForceResistance += szcomp.ComponentShearResistance * xRatio;
                        yUnitForceResistance += szcomp.ComponentShearResistance * yRatio;
                    }
                }

                // The double sums are narrowed to float, then converted to the report's internal
                // force units using the job's units.
                newJobRow.BracingCapacityXAxis = ConvertUtils.ConvertForceToReportInternal(units, (float)xUnitForceResistance);
                newJobRow.BracingCapacityYAxis = ConvertUtils.ConvertForceToReportInternal(units, (float)yUnitForceResistance);
            }

            // True when the filter finds any proxy entity in the job, false otherwise.
            newJobRow.ReferenceMergeWarning = job.Entities.Filter<ProxyEntity>(true).Any();

            //Attributes
            AddMBAInfo(newJobRow, job);

            //Installer Information
            BCCJobInformationProperties properties = job.CreatePropertiesType<DisplayBCCJobInformationProperties>().ContainedProperties;         
            // As with the label block, a null property set leaves all of these row fields unset.
            if(properties != null)
            {
                // String properties are copied with null turned into an empty string. DealerNumber
                // and ProjectNumber are copied as they are, with no such substitution.
                newJobRow.LocationName = properties.LocationName != null ? properties.LocationName : string.Empty;
                newJobRow.LocationType = properties.LocationType != null ? properties.LocationType : string.Empty;
                newJobRow.LocationParent = properties.LocationParent != null ? properties.LocationParent : string.Empty;
                newJobRow.LocationAddressLineOne = properties.LocationAddressLineOne != null ? properties.LocationAddressLineOne : string.Empty;
                newJobRow.LocationAddressLineTwo = properties.LocationAddressLineTwo !=null ? properties.LocationAddressLineTwo : string.Empty;
                newJobRow.LocationCity = properties.LocationCity != null ? properties.LocationCity : string.Empty;
                newJobRow.LocationState = properties.LocationState != null ? properties.LocationState : string.Empty;
                newJobRow.LocationZipPostal = properties.LocationZipPostal != null ? properties.LocationZipPostal : string.Empty;
                newJobRow.LocationPhone = properties.LocationPhone != null ? properties.LocationPhone : string.Empty;
                newJobRow.LocationStoreNumber = properties.LocationStoreNumber != null ? properties.LocationStoreNumber : string.Empty;
                newJobRow.DealerName = properties.DealerName != null ? properties.DealerName : string.Empty;
                newJobRow.DealerNumber = properties.DealerOrganizationID;
                newJobRow.DealerAddressOne = properties.DealerAddressDTOLineOne != null ? properties.DealerAddressDTOLineOne : string.Empty;
                newJobRow.DealerAddressTwo = properties.DealerAddressDTOLineTwo != null ? properties.DealerAddressDTOLineTwo : string.Empty;
                newJobRow.DealerCity = properties.DealerAddressDTOCity != null ? properties.DealerAddressDTOCity : string.Empty;
                newJobRow.DealerState = properties.DealerAddressDTOState != null ? properties.DealerAddressDTOState : string.Empty;
                newJobRow.DealerPostalCode = properties.DealerAddressDTOZipPostal != null ? properties.DealerAddressDTOZipPostal : string.Empty;
                newJobRow.DealerPhoneNumber = properties.DealerPhoneNumber != null ? properties.DealerPhoneNumber : string.Empty;
                newJobRow.BuilderName = properties.BuilderName != null ?  properties.BuilderName : string.Empty;
                newJobRow.BuilderCustomerNumber = properties.BuilderCustomerNumber != null ? properties.BuilderCustomerNumber : string.Empty;
                newJobRow.BuilderStatus = properties.BuilderStatus != null ? properties.BuilderStatus : string.Empty;
                newJobRow.BuilderProjectsPerYear = properties.BuilderProjectsPerYear != null ? properties.BuilderProjectsPerYear : string.Empty;
                newJobRow.BuilderAddressOne = properties.BuilderAddressOne != null ? properties.BuilderAddressOne : string.Empty;
                newJobRow.BuilderAddressTwo = properties.BuilderAddressTwo != null ? properties.BuilderAddressTwo : string.Empty;
                newJobRow.BuilderCity = properties.BuilderCity != null ? properties.BuilderCity : string.Empty;
                newJobRow.BuilderState = properties.BuilderState != null ? properties.BuilderState : string.Empty;
                newJobRow.BuilderPostalCode = properties.BuilderPostalCode != null ? properties.BuilderPostalCode : string.Empty;
                newJobRow.BuilderPhoneNumber = properties.BuilderPhoneNumber != null ? properties.BuilderPhoneNumber : string.Empty;
                newJobRow.ProjectName = properties.ProjectName != null ? properties.ProjectName : string.Empty;
                newJobRow.PlanName = properties.PlanName != null ? properties.PlanName : string.Empty;               
                newJobRow.BuildingOption = properties.BuildingOption != null ? properties.BuildingOption : string.Empty;
                newJobRow.ProjectAddressOne = properties.ProjectAddressOne != null ? properties.ProjectAddressOne : string.Empty;
                newJobRow.ProjectAddressTwo =  properties.ProjectAddressTwo != null ? properties.ProjectAddressTwo : string.Empty;
                newJobRow.ProjectCity = properties.ProjectCity != null ? properties.ProjectCity : string.Empty;
                newJobRow.ProjectState = properties.ProjectState != null ? properties.ProjectState : string.Empty;
                newJobRow.ProjectPostalCode = properties.ProjectPostalCode != null ? properties.ProjectPostalCode : string.Empty;
                newJobRow.ProjectNumber = properties.ProjectNumber;                
                newJobRow.PurchaseOrderNumber = properties.PurchaseOrderNumber != null ? properties.PurchaseOrderNumber : string.Empty;
                newJobRow.ProjectType = properties.ProjectType != null ? properties.ProjectType : string.Empty;
                newJobRow.ProjectStatus = properties.ProjectStatus != null ? properties.ProjectStatus : string.Empty;
                newJobRow.SpecifierPlanNumber = properties.SpecifierPlanNumber != null ? properties.SpecifierPlanNumber : string.Empty;
                newJobRow.DesignServiceTicket = properties.DesignServiceTicketDisplayId != null ? properties.DesignServiceTicketDisplayId : string.Empty;
                newJobRow.DesignServiceTicketStatus = properties.DesignServiceTicketStatus != null ? properties.DesignServiceTicketStatus : string.Empty;
                newJobRow.DesignService = properties.DesignService != null ? properties.DesignService : string.Empty;
                newJobRow.DesignServiceTicketDesigner = properties.DesignServiceTicketDesigner != null ? properties.DesignServiceTicketDesigner : string.Empty;
                newJobRow.RequestedFinish = properties.RequestedFinish != null ? properties.RequestedFinish : string.Empty;
                newJobRow.ActualFinish = properties.ActualFinish != null ? properties.ActualFinish : string.Empty;
            }
            
        }

        /// <summary>
        /// Builds an attribute's field name. The format's spaces become underscores, the trimmed
        /// name has each mapped character replaced, and the result fills the {0} slot. For example,
        /// " Lot No. " trims to "Lot No.", becomes "Lot_NoŠ", and yields "MBA_Attribute_Lot_NoŠ".
        /// </summary>
        private string GetAttributeDisplayName(string att)
        {
            string result = attDescriptionFormat.Replace(' ', '_');
            string str = att.Trim();

            foreach (var kvp in BadCharMap)
            {
                str = str.Replace(kvp.Key, kvp.Value);
            }

            return String.Format(result, str);
        }

        /// <summary>
        /// When MBA data is requested, writes each attribute's value, read from the job's folder,
        /// into the field named by GetAttributeDisplayName. Those are the names CreateTable added;
        /// otherwise nothing is written.
        /// </summary>
        private void AddMBAInfo(JobDataRow row, IJob job)
        {
            if (IncludeMBAData)
            {
                foreach (var attID in MBAAttributeHelper.AttributeIDs)
                {
                    string name = MBAAttributeHelper.GetAttributeName(attID);
                    row.ChangeField(GetAttributeDisplayName(name), MBAAttributeHelper.GetAttributeValue(job.Folder, attID));
    
                }               
            }


        }
    }
}

/*
 * Describes a job estimation data set to the reporting layer. It declares ten fields, nine strings
 * defaulting to empty and one Guid, EstimationID, defaulting to Guid.Empty. It also gives the name
 * "JobEstimation" and string IDs for display name, description and category. Unlike the material
 * costing data set, it declares no table or row interfaces and no query parameters. Its licensing
 * answer is read from SecurityChecker on each access.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class JobEstimationDataSet : IDataSetCreator
    {
        /// <summary>
        /// Builds a new list on every call, so callers may edit the result freely. The display
        /// strings here use the FriendlyName IDs where the material costing set uses Display IDs.
        /// </summary>
        public List<DataSetField> GetDataSetItems()
        {
            return new List<DataSetField>
            {
                new DataSetField(
                    "JobName",
                    ReportStrings.ID.jobEstimation_JobNameDescription,
                    ReportStrings.ID.jobEstimation_JobNameFriendlyName,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "EstimationCategory",
                    ReportStrings.ID.jobEstimation_EstimationCategoryDescription,
                    ReportStrings.ID.jobEstimation_EstimationCategoryFriendlyName,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "EstimationName",
                    ReportStrings.ID.jobEstimation_EstimationNameDescription,
                    ReportStrings.ID.jobEstimation_EstimationNameFriendlyName,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "EstimationID",
                    ReportStrings.ID.jobEstimation_EstimationIDDescription,
                    ReportStrings.ID.jobEstimation_EstimationIDFriendlyName,
                    typeof(Guid),
                    Guid.Empty),
                new DataSetField(
                    "Selection",
                    ReportStrings.ID.jobEstimation_SelectionDescription,
                    ReportStrings.ID.jobEstimation_SelectionFriendlyName,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "FormulaName",
                    ReportStrings.ID.jobEstimation_FormulaNameDescription,
                    ReportStrings.ID.jobEstimation_FormulaNameFriendlyName,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "FormulaCalculation",
                    ReportStrings.ID.jobEstimation_FormulaCalculationDescription,
                    ReportStrings.ID.jobEstimation_FormulaCalculationFriendlyName,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "MBAID",
                    ReportStrings.ID.jobEstimation_MBAIDDescription,
                    ReportStrings.ID.jobEstimation_MBAIDFriendlyName,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "EstimationBreakup",
                    ReportStrings.ID.jobEstimation_EstimationBreakupDescription,
                    ReportStrings.ID.jobEstimation_EstimationBreakupFriendlyName,
                    typeof(string),
                    string.Empty),
                new DataSetField(
                    "FormulaCalculationUnit",
                    ReportStrings.ID.jobEstimation_FormulaCalculationUnitDescription,
                    ReportStrings.ID.jobEstimation_FormulaCalculationUnitFriendlyName,
                    typeof(string),
                    string.Empty)
            };
        }

        public string DataSetName
        {
            get { return "JobEstimation"; }
        }

        public List<Type> TableInterfaces
        {
            // Returns a new empty list on each read because no table-level interfaces are
            // declared.
            get { return new List<Type>(); }
        }

        public List<Type> RowInterfaces
        {
            // Returns an empty list, so unlike GlobalMaterialCostingDataSet no row interface is
            // declared.
            get { return new List<Type>(); }
        }

        public List<QueryParameterField> QueryParameters
        {
            // Returns an empty list because this data set takes no query parameters.
            get { return new List<QueryParameterField>(); }
        }

        public ReportStrings.ID DisplayName
        {
            get { return ReportStrings.ID.jobEstimation_DisplayName; }
        }

        public ReportStrings.ID Description
        {
            get { return ReportStrings.ID.jobEstimation_Description; }
        }

        public ReportStrings.ID Category
        {
            get { return ReportStrings.ID.jobEstimation_Category; }
        }

        /// <summary>
        /// Estimates are withheld when SecurityChecker.IsMiveLor is set; under every other licence
        /// this returns true.
        /// </summary>
        public bool ValidLicensing
        {
            // The flag is read each time the property is accessed rather than cached, so a change
            // to IsMiveLor shows on the next read.
            get { return !Daldaren.Security.SecurityChecker.IsMiveLor; }
        }

        public bool IsVisible
        {
            // Always true, even when ValidLicensing is false, because the two properties do not
            // consult each other.
            get { return true; }
        }
    }
}

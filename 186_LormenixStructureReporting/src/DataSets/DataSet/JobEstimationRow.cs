/*
 * Holds one job estimation record as ten named fields kept in the inherited containedFields
 * collection, each exposed through a typed property that reads or writes that field's Value under
 * the same key. The default constructor registers every field with its display-name and
 * description string IDs, its type and an empty default. The copy constructor builds on it to
 * clone a row value by value. JobEstimationTable creates rows through NewRow and clones them
 * through GetNewCopiedRow, which calls the copy constructor and adds the clone to the table.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Reporting.ReportEngine.DataProvider;


namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class JobEstimationRow : BaseReportingRow
    {
        #region Properties
        /// <summary>
        /// Each property's key string must match the key added in the default constructor exactly;
        /// a mismatch makes the lookup fail at run time instead of at compile time.
        /// </summary>
        public string JobName
        {
            // The cast expects the stored Value to be a string or null; storing a value of another
            // type under this key would make the getter throw InvalidCastException.
            get { return (string)containedFields["JobName"].Value; }
            set { containedFields["JobName"].Value = value; }
        }

        public string EstimationCategory
        {
            get { return (string)containedFields["EstimationCategory"].Value; }
            set { containedFields["EstimationCategory"].Value = value; }
        }

        public string EstimationName
        {
            get { return (string)containedFields["EstimationName"].Value; }
            set { containedFields["EstimationName"].Value = value; }
        }

        public Guid EstimationID
        {
            // Unboxing to Guid throws if Value is null, so this field relies on its Guid.Empty
            // default and on only Guid values being assigned.
            get { return (Guid)containedFields["EstimationID"].Value; }
            set { containedFields["EstimationID"].Value = value; }
        }

        public string Selection
        {
            get { return (string)containedFields["Selection"].Value; }
            set { containedFields["Selection"].Value = value; }
        }

        public string FormulaName
        {
            get { return (string)containedFields["FormulaName"].Value; }
            set { containedFields["FormulaName"].Value = value; }
        }

        public string FormulaCalculation
        {
            get { return (string)containedFields["FormulaCalculation"].Value; }
            set { containedFields["FormulaCalculation"].Value = value; }
        }

        public string MBAID
        {
            get { return (string)containedFields["MBAID"].Value; }
            set { containedFields["MBAID"].Value = value; }
        }
        public string EstimationBreakup
        {
            get { return (string)containedFields["EstimationBreakup"].Value; }
            set { containedFields["EstimationBreakup"].Value = value; }
        }

        public string FormulaCalculationUnit
        {
            get { return (string)containedFields["FormulaCalculationUnit"].Value; }
            set { containedFields["FormulaCalculationUnit"].Value = value; }
        }
        #endregion

        /// <summary>
        /// This is the default constructor for the row class
        /// </summary>
        public JobEstimationRow()
            : base()
        {
            // Each field uses the same text as its key and as its field name, and the string
            // fields default to string.Empty, so getters on a fresh row return an empty string
            // rather than null.
            containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.DataSetJobEstimationJobNameDisplayName, ReportStrings.ID.DataSetJobEstimationJobNameDescription, typeof(String), string.Empty));
            containedFields.Add("EstimationCategory", new DataSetInternalField("EstimationCategory", ReportStrings.ID.DataSetJobEstimationEstimationCategoryDisplayName, ReportStrings.ID.DataSetJobEstimationEstimationCategoryDescription, typeof(String), string.Empty));
            containedFields.Add("EstimationName", new DataSetInternalField("EstimationName", ReportStrings.ID.DataSetJobEstimationEstimationNameDisplayName, ReportStrings.ID.DataSetJobEstimationEstimationNameDescription, typeof(string), string.Empty));
            // Guid.Empty is the default so EstimationID can be read before any value is assigned.
            containedFields.Add("EstimationID", new DataSetInternalField("EstimationID", ReportStrings.ID.DataSetJobEstimationEstimationIDDisplayName, ReportStrings.ID.DataSetJobEstimationEstimationIDDescription, typeof(Guid), Guid.Empty));
            containedFields.Add("Selection", new DataSetInternalField("Selection", ReportStrings.ID.DataSetJobEstimationSelectionDisplayName, ReportStrings.ID.DataSetJobEstimationSelectionDescription, typeof(string), string.Empty));
            containedFields.Add("FormulaName", new DataSetInternalField("FormulaName", ReportStrings.ID.DataSetJobEstimationFormulaNameDisplayName, ReportStrings.ID.DataSetJobEstimationFormulaNameDescription, typeof(String), string.Empty));
            containedFields.Add("FormulaCalculation", new DataSetInternalField("FormulaCalculation", ReportStrings.ID.DataSetJobEstimationFormulaCalculationDisplayName, ReportStrings.ID.DataSetJobEstimationFormulaCalculationDescription, typeof(String), string.Empty));
            containedFields.Add("MBAID", new DataSetInternalField("MBAID", ReportStrings.ID.DataSetJobEstimationMBAIDDisplayName, ReportStrings.ID.DataSetJobEstimationMBAIDDescription, typeof(string), string.Empty));
            containedFields.Add("EstimationBreakup", new DataSetInternalField("EstimationBreakup", ReportStrings.ID.DataSetJobEstimationEstimationBreakupDisplayName, ReportStrings.ID.DataSetJobEstimationEstimationBreakupDisplayDescription, typeof(String), string.Empty));
            containedFields.Add("FormulaCalculationUnit", new DataSetInternalField("FormulaCalculationUnit", ReportStrings.ID.DataSetJobEstimationFormulaCalculationUnitDisplayName, ReportStrings.ID.DataSetJobEstimationFormulaCalculationUnitDisplayDescription, typeof(String), string.Empty));
        }

        /// <summary>
        /// The JobEstimationRow copy constructor
        /// </summary>
        /// <param name="rowToCopy">JobEstimationRow to copy</param>
        public JobEstimationRow(JobEstimationRow rowToCopy)
            : this()
        {
            // Runs after this() has registered all ten fields, so these setters find their keys; a
            // null rowToCopy throws here on the first read.
            JobName = rowToCopy.JobName;
            EstimationCategory = rowToCopy.EstimationCategory;
            EstimationName = rowToCopy.EstimationName;
            EstimationID = rowToCopy.EstimationID;
            Selection = rowToCopy.Selection;
            FormulaName = rowToCopy.FormulaName;
            FormulaCalculation = rowToCopy.FormulaCalculation;
            MBAID = rowToCopy.MBAID;
            EstimationBreakup = rowToCopy.EstimationBreakup;
            // Adding a new field means updating the property, the registration in the default
            // constructor and this list; a field left out here keeps its default value in the
            // copy.
            FormulaCalculationUnit = rowToCopy.FormulaCalculationUnit;
        }
    }
}

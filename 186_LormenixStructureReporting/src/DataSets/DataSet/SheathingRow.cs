/*
 * Holds one sheathing report record as named, typed fields in the inherited containedFields
 * collection, with one property per field. The constructor registers each field with its key,
 * label and description string IDs, declared type and default, and the properties read and write
 * through those same keys. Every getter converts with System.Convert instead of casting, so a null
 * or a stored value of another compatible type still yields a string or a double. The copy
 * constructor builds the field set first and then copies each value through the properties.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class SheathingRow : BaseReportingRow
    {
        /// <summary>
        /// Convert.ToString turns a null stored value into an empty string rather than returning
        /// null. A non-string value is formatted instead of rejected.
        /// </summary>
        public string JobName
        {
            get => System.Convert.ToString(containedFields["JobName"].Value);
            set => containedFields["JobName"].Value = value;
        }

        public string PanelName
        {
            get => System.Convert.ToString(containedFields["PanelName"].Value);
            set => containedFields["PanelName"].Value = value;
        }

        public string WallName
        {
            get => System.Convert.ToString(containedFields["WallName"].Value);
            set => containedFields["WallName"].Value = value;
        }

        public string WallLabel
        {
            get => System.Convert.ToString(containedFields["WallLabel"].Value);
            set => containedFields["WallLabel"].Value = value;
        }

        public double Length
        {
            get => System.Convert.ToDouble(containedFields["Length"].Value);
            set => containedFields["Length"].Value = value;
        }

        public double Depth
        {
            get => System.Convert.ToDouble(containedFields["Depth"].Value);
            set => containedFields["Depth"].Value = value;
        }

        /// <summary>
        /// Quantity is a double rather than an integer, so fractional quantities are kept as set.
        /// </summary>
        public double Quantity
        {
            get => System.Convert.ToDouble(containedFields["Quantity"].Value);
            set => containedFields["Quantity"].Value = value;
        }

        public string MaterialName
        {
            get => System.Convert.ToString(containedFields["MaterialName"].Value);
            set => containedFields["MaterialName"].Value = value;
        }

        /// <summary>
        /// MaterialBlockCount is likewise stored as a double, even though it is a count.
        /// </summary>
        public double MaterialBlockCount
        {
            get => System.Convert.ToDouble(containedFields["MaterialBlockCount"].Value);
            set => containedFields["MaterialBlockCount"].Value = value;
        }

        /// <summary>
        /// OptimizerInches is text, not a number, so whatever formatting is assigned is kept
        /// verbatim.
        /// </summary>
        public string OptimizerInches
        {
            get => System.Convert.ToString(containedFields["OptimizerInches"].Value);
            set => containedFields["OptimizerInches"].Value = value;
        }

        public string MaterialUsed
        {
	        get => System.Convert.ToString(containedFields["MaterialUsed"].Value);
	        set => containedFields["MaterialUsed"].Value = value;
        }

        public string Location
        {
	        get => System.Convert.ToString(containedFields["Location"].Value);
	        set => containedFields["Location"].Value = value;
        }

        public string AdditionalLocations
        {
	        get => System.Convert.ToString(containedFields["AdditionalLocations"].Value);
	        set => containedFields["AdditionalLocations"].Value = value;
        }

        public string SheathingType
        {
	        get => System.Convert.ToString(containedFields["SheathingType"].Value);
	        set => containedFields["SheathingType"].Value = value;
        }

        public string SheathingCategory
        {
	        get => System.Convert.ToString(containedFields["SheathingCategory"].Value);
	        set => containedFields["SheathingCategory"].Value = value;
        }

        /// <summary>
        /// MFBaseUnit and MFRefUnit use the same keys as in the raked-wall row, but here they are
        /// registered with the shared Common_ string IDs.
        /// </summary>
        public string MFBaseUnit
        {
	        get => System.Convert.ToString(containedFields["MFBaseUnit"].Value);
	        set => containedFields["MFBaseUnit"].Value = value;
        }

        public string MFRefUnit
        {
	        get => System.Convert.ToString(containedFields["MFRefUnit"].Value);
	        set => containedFields["MFRefUnit"].Value = value;
        }

        public string LevelName
        {
	        get => System.Convert.ToString(containedFields["LevelName"].Value);
	        set => containedFields["LevelName"].Value = value;
        }

        public string OverallLevelName
        {
	        get => System.Convert.ToString(containedFields["OverallLevelName"].Value);
	        set => containedFields["OverallLevelName"].Value = value;
        }

        /// <summary>
        /// Field keys must match the property keys exactly. Several fields reuse shared string IDs
        /// instead of sheathing-specific ones: WallName takes the Member_Name label, WallLabel the
        /// Common_Label label, Depth the Common_Height label, and the unit and level fields the
        /// Common_ IDs.
        /// </summary>
        public SheathingRow()
        {
            // JobName is labelled with the Job_JobCode string ID, so its heading comes from the
            // job-code entry rather than a job-name one.
            containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.Job_JobCode, ReportStrings.ID.Job_JobCodeDescription, typeof(string), string.Empty));
            containedFields.Add("PanelName", new DataSetInternalField("PanelName", ReportStrings.ID.Panel_Name, ReportStrings.ID.Panel_NameDescription, typeof(string), string.Empty));
            containedFields.Add("WallName", new DataSetInternalField("WallName", ReportStrings.ID.Member_Name, ReportStrings.ID.Member_NameDescription, typeof(string), string.Empty));
            containedFields.Add("WallLabel", new DataSetInternalField("WallLabel", ReportStrings.ID.Common_Label, ReportStrings.ID.WallSheathing_LabelDescription, typeof(string), string.Empty));
            // The (double)0 casts box a double rather than an int. This matches the declared
            // typeof(double), so the stored default has the same runtime type as values written by
            // the double setters.
            containedFields.Add("Length", new DataSetInternalField("Length", ReportStrings.ID.Common_Length, ReportStrings.ID.SheathingRecord_LengthDescription, typeof(double), (double)0));
            containedFields.Add("Depth", new DataSetInternalField("Depth", ReportStrings.ID.Common_Height, ReportStrings.ID.SheathingRecord_DepthDescription, typeof(double), (double)0));
            containedFields.Add("Quantity", new DataSetInternalField("Quantity", ReportStrings.ID.Common_Quantity, ReportStrings.ID.SheathingRecord_QuantityDescription, typeof(double), (double)0));
            containedFields.Add("MaterialName", new DataSetInternalField("MaterialName", ReportStrings.ID.WallSheathing_MaterialName, ReportStrings.ID.WallSheathing_MaterialNameDescription, typeof(string), string.Empty));
            containedFields.Add("MaterialBlockCount", new DataSetInternalField("MaterialBlockCount", ReportStrings.ID.SheathingRecord_MaterialBlocks, ReportStrings.ID.SheathingRecord_MaterialBlocksDescription, typeof(double), (double)0));
            containedFields.Add("OptimizerInches", new DataSetInternalField("OptimizerInches", ReportStrings.ID.SheathingRecord_OptimizerInches, ReportStrings.ID.SheathingRecord_OptimizerInchesDescription, typeof(string), string.Empty));
            containedFields.Add("MaterialUsed", new DataSetInternalField("MaterialUsed", ReportStrings.ID.SheathingRecord_MaterialUsed, ReportStrings.ID.SheathingRecord_MaterialUsedDescription, typeof(string), string.Empty));
            containedFields.Add("Location", new DataSetInternalField("Location", ReportStrings.ID.SheathingRecord_Location, ReportStrings.ID.SheathingRecord_LocationDescription, typeof(string), string.Empty));
            containedFields.Add("AdditionalLocations", new DataSetInternalField("AdditionalLocations", ReportStrings.ID.SheathingRecord_AdditionalLocations, ReportStrings.ID.SheathingRecord_AdditionalLocationsDescription, typeof(string), string.Empty));
            containedFields.Add("SheathingType", new DataSetInternalField("SheathingType", ReportStrings.ID.SheathingRecord_SheathingType, ReportStrings.ID.SheathingRecord_SheathingTypeDescription, typeof(string), string.Empty));
            containedFields.Add("SheathingCategory", new DataSetInternalField("SheathingCategory", ReportStrings.ID.SheathingRecord_SheathingCategory, ReportStrings.ID.SheathingRecord_SheathingCategoryDescription, typeof(string), string.Empty));
            containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportStrings.ID.Common_MFBaseUnit, ReportStrings.ID.Common_MFBaseUnitDescription, typeof(string), string.Empty));
            containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportStrings.ID.Common_MFRefUnit, ReportStrings.ID.Common_MFRefUnitDescription, typeof(string), string.Empty));
            containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.Common_Level, ReportStrings.ID.Common_LevelDescription, typeof(string), string.Empty));
            containedFields.Add("OverallLevelName", new DataSetInternalField("OverallLevelName", ReportStrings.ID.Common_OverallLevelName, ReportStrings.ID.Common_OverallLevelNameDescription, typeof(string), string.Empty));
            
        }

        /// <summary>
        /// this() must run first so that every key exists before the setters below write to it. A
        /// null rowToCopy throws NullReferenceException at the first read. Each value goes through
        /// a getter and setter pair, so numbers come back as doubles and null text fields become
        /// empty strings in the copy.
        /// </summary>
        public SheathingRow(SheathingRow rowToCopy) : this()
        {
	        JobName = rowToCopy.JobName;
            PanelName = rowToCopy.PanelName;
            WallName = rowToCopy.WallName;
            WallLabel = rowToCopy.WallLabel;
            Length = rowToCopy.Length;
            Depth = rowToCopy.Depth;
            Quantity = rowToCopy.Quantity;
            MaterialName = rowToCopy.MaterialName;
            MaterialBlockCount = rowToCopy.MaterialBlockCount;
            OptimizerInches = rowToCopy.OptimizerInches;
            MaterialUsed = rowToCopy.MaterialUsed;
            Location = rowToCopy.Location;
            AdditionalLocations = rowToCopy.AdditionalLocations;
            SheathingType = rowToCopy.SheathingType;
            SheathingCategory = rowToCopy.SheathingCategory;
            MFBaseUnit = rowToCopy.MFBaseUnit;
            MFRefUnit = rowToCopy.MFRefUnit;
            LevelName = rowToCopy.LevelName;
            OverallLevelName = rowToCopy.OverallLevelName;
        }
    }
}

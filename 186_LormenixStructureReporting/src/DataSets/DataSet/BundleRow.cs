/*
 * Holds one bundle's report values in the inherited containedFields store, keyed by each
 * property's name. These are names, dimensions, weight, wall totals, a panel count, two flags, an
 * ID, two unit strings and a reference to the row itself. The parameterless constructor registers
 * every field with its label and descriptor string IDs, its type and its default. The typed
 * properties read and write only through those entries, so they work only after that registration
 * has run. The copy constructor chains to it and then copies each value across, except ThisRow.
 */
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class BundleRow : OfsDataProvider.BaseReportingRow
    {
        /// <summary>
        /// Every property follows one pattern: the getter looks up the entry by nameof and casts
        /// its Value, and the setter stores into the same entry. Because the constructor registers
        /// the key with the same nameof, renaming a property changes its key in both places at
        /// once.
        /// </summary>
        public string JobName { get { return (string)containedFields[nameof(JobName)].Value; } set { containedFields[nameof(JobName)].Value = value; } }
        public string BundleLevelName { get { return (string)containedFields[nameof(BundleLevelName)].Value; } set { containedFields[nameof(BundleLevelName)].Value = value; } }
        public string BundleName { get { return (string)containedFields[nameof(BundleName)].Value; } set { containedFields[nameof(BundleName)].Value = value; } }
        /// <summary>
        /// The getter's cast is an unboxing, which in C# succeeds only when the stored object is
        /// exactly a float. That is why each float default in the constructor is written 0.0f
        /// rather than 0: a 0 would box an int and make the first read throw InvalidCastException.
        /// </summary>
        public float BundleHeight { get { return (float)containedFields[nameof(BundleHeight)].Value; } set { containedFields[nameof(BundleHeight)].Value = value; } }
        public float BundleWidth { get { return (float)containedFields[nameof(BundleWidth)].Value; } set { containedFields[nameof(BundleWidth)].Value = value; } }
        public float BundleDepth{ get { return (float)containedFields[nameof(BundleDepth)].Value; } set { containedFields[nameof(BundleDepth)].Value = value; } }
        public float BundleWeight { get { return (float)containedFields[nameof(BundleWeight)].Value; } set { containedFields[nameof(BundleWeight)].Value = value; } }
        public float TotalWallLength { get { return (float)containedFields[nameof(TotalWallLength)].Value; } set { containedFields[nameof(TotalWallLength)].Value = value; } }
        public float TotalWallBoardFoot { get { return (float)containedFields[nameof(TotalWallBoardFoot)].Value; } set { containedFields[nameof(TotalWallBoardFoot)].Value = value; } }
        public float TotalWallBoardFootageActualLength { get { return (float)containedFields[nameof(TotalWallBoardFootageActualLength)].Value; } set { containedFields[nameof(TotalWallBoardFootageActualLength)].Value = value; } }
        public float TotalWallBoardFootageSheathing { get { return (float)containedFields[nameof(TotalWallBoardFootageSheathing)].Value; } set { containedFields[nameof(TotalWallBoardFootageSheathing)].Value = value; } }
        /// <summary>
        /// Defaults to -1, not 0, so a row whose count was never set reads as -1 rather than as a
        /// count of zero.
        /// </summary>
        public int PanelCount { get { return (int)containedFields[nameof(PanelCount)].Value; } set { containedFields[nameof(PanelCount)].Value = value; } }
        /// <summary>
        /// Holds a reference to this row object itself rather than a copied value; the constructors
        /// below decide what it points to.
        /// </summary>
        public OfsDataProvider.IDataRow ThisRow { get { return (OfsDataProvider.IDataRow)containedFields[nameof(ThisRow)].Value; } set { containedFields[nameof(ThisRow)].Value = value; } }
        /// <summary>
        /// The two flags are stored like any other field and default to false; this class only
        /// holds and copies them.
        /// </summary>
        public bool ShowPlacement { get { return (bool)containedFields[nameof(ShowPlacement)].Value; } set { containedFields[nameof(ShowPlacement)].Value = value; } }
        public bool ShowSummary { get { return (bool)containedFields[nameof(ShowSummary)].Value; } set { containedFields[nameof(ShowSummary)].Value = value; } }
        public string BundleUniqueID { get { return (string)containedFields[nameof(BundleUniqueID)].Value; } set { containedFields[nameof(BundleUniqueID)].Value = value; } }
        public string MFBaseUnit { get { return (string)containedFields[nameof(MFBaseUnit)].Value; } set { containedFields[nameof(MFBaseUnit)].Value = value; } }
        public string MFRefUnit { get { return (string)containedFields[nameof(MFRefUnit)].Value; } set { containedFields[nameof(MFRefUnit)].Value = value; } }

        /// <summary>
        /// Registers each field once, in this order, passing its key, the string IDs for its label
        /// and descriptor, its type and its default. Strings start empty, floats start at 0.0f,
        /// PanelCount starts at -1 and both flags start false.
        /// </summary>
        public BundleRow()
        {
            var jobNameField = new OfsDataProvider.DataSetInternalField(nameof(JobName), ReportStrings.ID.DataSetField_JobName, ReportStrings.ID.DataSetFieldDescriptor_JobName, typeof(string), string.Empty);
            containedFields.Add(nameof(JobName), jobNameField);
            var bundleLevelNameField = new OfsDataProvider.DataSetInternalField(nameof(BundleLevelName), ReportStrings.ID.DataSetField_BundleLevelName, ReportStrings.ID.DataSetFieldDescriptor_BundleLevelName, typeof(string), string.Empty);
            containedFields.Add(nameof(BundleLevelName), bundleLevelNameField);
            var bundleNameField = new OfsDataProvider.DataSetInternalField(nameof(BundleName), ReportStrings.ID.DataSetField_BundleName, ReportStrings.ID.DataSetFieldDescriptor_BundleName, typeof(string), string.Empty);
            containedFields.Add(nameof(BundleName), bundleNameField);
            var bundleHeightField = new OfsDataProvider.DataSetInternalField(nameof(BundleHeight), ReportStrings.ID.DataSetField_BundleHeight, ReportStrings.ID.DataSetFieldDescriptor_BundleHeight, typeof(float), 0.0f);
            containedFields.Add(nameof(BundleHeight), bundleHeightField);
            var bundleWidthField = new OfsDataProvider.DataSetInternalField(nameof(BundleWidth), ReportStrings.ID.DataSetField_BundleWidth, ReportStrings.ID.DataSetFieldDescriptor_BundleWidth, typeof(float), 0.0f);
            containedFields.Add(nameof(BundleWidth), bundleWidthField);
            var bundleDepthField = new OfsDataProvider.DataSetInternalField(nameof(BundleDepth), ReportStrings.ID.DataSetField_BundleDepth, ReportStrings.ID.DataSetFieldDescriptor_BundleDepth, typeof(float), 0.0f);
            containedFields.Add(nameof(BundleDepth), bundleDepthField);
            var bundleWeightField = new OfsDataProvider.DataSetInternalField(nameof(BundleWeight), ReportStrings.ID.DataSetField_BundleWeight, ReportStrings.ID.DataSetFieldDescriptor_BundleWeight, typeof(float), 0.0f);
            containedFields.Add(nameof(BundleWeight), bundleWeightField);
            var totalWallLengthField = new OfsDataProvider.DataSetInternalField(nameof(TotalWallLength), ReportStrings.ID.DataSetField_TotalWallLength, ReportStrings.ID.DataSetFieldDescriptor_TotalWallLength, typeof(float), 0.0f);
            containedFields.Add(nameof(TotalWallLength), totalWallLengthField);
            var totalWallBoardFootField = new OfsDataProvider.DataSetInternalField(nameof(TotalWallBoardFoot), ReportStrings.ID.DataSetField_TotalWallBoardFoot, ReportStrings.ID.DataSetFieldDescriptor_TotalWallBoardFoot, typeof(float), 0.0f);
            containedFields.Add(nameof(TotalWallBoardFoot), totalWallBoardFootField);
            var totalWallBoardFootageActualLengthField = new OfsDataProvider.DataSetInternalField(nameof(TotalWallBoardFootageActualLength), ReportStrings.ID.DataSetField_TotalWallBoardFootageActualLength, ReportStrings.ID.DataSetFieldDescriptor_TotalWallBoardFootageActualLength, typeof(float), 0.0f);
            containedFields.Add(nameof(TotalWallBoardFootageActualLength), totalWallBoardFootageActualLengthField);
            var totalWallBoardFootageSheathingField = new OfsDataProvider.DataSetInternalField(nameof(TotalWallBoardFootageSheathing), ReportStrings.ID.DataSetField_TotalWallBoardFootageSheathing, ReportStrings.ID.DataSetFieldDescriptor_TotalWallBoardFootageSheathing, typeof(float), 0.0f);
            containedFields.Add(nameof(TotalWallBoardFootageSheathing), totalWallBoardFootageSheathingField);
            // The -1 is boxed as an int, matching typeof(int) and the int cast in PanelCount's
            // getter.
            var panelCountField = new OfsDataProvider.DataSetInternalField(nameof(PanelCount), ReportStrings.ID.DataSetField_PanelCount, ReportStrings.ID.DataSetFieldDescriptor_PanelCount, typeof(int), -1);
            containedFields.Add(nameof(PanelCount), panelCountField);
            // The default here is the row under construction, so a new row's ThisRow returns the
            // row itself. The trailing false is an extra argument given only to this field.
            var thisRowField = new OfsDataProvider.DataSetInternalField(nameof(ThisRow), ReportStrings.ID.DataSetField_ThisRow, ReportStrings.ID.DataSetFieldDescriptor_ThisRow, typeof(OfsDataProvider.IDataRow), this, false);
            containedFields.Add(nameof(ThisRow), thisRowField);
            var showPlacementField = new OfsDataProvider.DataSetInternalField(nameof(ShowPlacement), ReportStrings.ID.DataSetField_ShowPlacement, ReportStrings.ID.DataSetFieldDescriptor_ShowPlacement, typeof(bool), false);
            containedFields.Add(nameof(ShowPlacement), showPlacementField);
            var showSummaryField = new OfsDataProvider.DataSetInternalField(nameof(ShowSummary), ReportStrings.ID.DataSetField_ShowSummary, ReportStrings.ID.DataSetFieldDescriptor_ShowSummary, typeof(bool), false);
            containedFields.Add(nameof(ShowSummary), showSummaryField);
            var bundleUniqueIDField = new OfsDataProvider.DataSetInternalField(nameof(BundleUniqueID), ReportStrings.ID.DataSetField_BundleUniqueID, ReportStrings.ID.DataSetFieldDescriptor_BundleUniqueID, typeof(string), string.Empty);
            containedFields.Add(nameof(BundleUniqueID), bundleUniqueIDField);
            var mfBaseUnitField = new OfsDataProvider.DataSetInternalField(nameof(MFBaseUnit), ReportStrings.ID.DataSetField_MFBaseUnit, ReportStrings.ID.DataSetFieldDescriptor_MFBaseUnit, typeof(string), string.Empty);
            containedFields.Add(nameof(MFBaseUnit), mfBaseUnitField);
            var mfRefUnitField = new OfsDataProvider.DataSetInternalField(nameof(MFRefUnit), ReportStrings.ID.DataSetField_MFRefUnit, ReportStrings.ID.DataSetFieldDescriptor_MFRefUnit, typeof(string), string.Empty);
            containedFields.Add(nameof(MFRefUnit), mfRefUnitField);
        }

        /// <summary>
        /// Chaining to this() first creates all the field entries; without it each setter below
        /// would look up a key that was never added. rowToCopy must not be null, since every line
        /// reads from it.
        /// </summary>
        public BundleRow(BundleRow rowToCopy) : this()
        {
            // Neither row can later change these values through the other, as strings are
            // immutable and the rest are value types.
            JobName = rowToCopy.JobName;
            BundleLevelName = rowToCopy.BundleLevelName;
            BundleName = rowToCopy.BundleName;
            BundleHeight = rowToCopy.BundleHeight;
            BundleWidth = rowToCopy.BundleWidth;
            BundleDepth= rowToCopy.BundleDepth;
            BundleWeight = rowToCopy.BundleWeight;
            TotalWallLength = rowToCopy.TotalWallLength;
            TotalWallBoardFoot = rowToCopy.TotalWallBoardFoot;
            TotalWallBoardFootageActualLength = rowToCopy.TotalWallBoardFootageActualLength;
            TotalWallBoardFootageSheathing = rowToCopy.TotalWallBoardFootageSheathing;
            PanelCount = rowToCopy.PanelCount;
            // ThisRow is pointed at the new row rather than copied, because copying
            // rowToCopy.ThisRow would leave the copy referring back to the source row. The this()
            // call has already set it, so this line restates that.
            ThisRow = this;
            ShowPlacement = rowToCopy.ShowPlacement;
            ShowSummary = rowToCopy.ShowSummary;
            BundleUniqueID = rowToCopy.BundleUniqueID;
            MFBaseUnit = rowToCopy.MFBaseUnit;
            MFRefUnit = rowToCopy.MFRefUnit;
        }
    }
}

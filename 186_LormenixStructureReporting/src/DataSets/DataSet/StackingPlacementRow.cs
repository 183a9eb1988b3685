/*
 * Holds one row of a stacking placement report as named, typed fields in the inherited
 * containedFields collection, and exposes each field through a strongly typed property. The
 * parameterless constructor registers every field with its key, its label and tooltip string IDs,
 * its declared type and its default value. Each getter reads the field by the same key and casts
 * the stored object back to the property type. The copy constructor runs that registration first
 * and then assigns each property from the source row, because every key must be registered before
 * any property is read or written.
 */
using System;
using System.Windows;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Each property key must match the key used in the constructor character for character,
    /// otherwise the property has no registered field to read or write.
    /// </summary>
    public class StackingPlacementRow : BaseReportingRow
    {
        /// <summary>
        /// String getters cast the stored Value with (String), so a non-string object put into the
        /// field makes the cast throw InvalidCastException. On a fresh row they return
        /// string.Empty, the registered default.
        /// </summary>
        public String JobName
        {
            get
            {
                return (String)this.containedFields["JobName"].Value;
            }
            set
            {
                this.containedFields["JobName"].Value = value;
            }
        }

        public String WallName
        {
            get
            {
                return (String)this.containedFields["WallName"].Value;
            }
            set
            {
                this.containedFields["WallName"].Value = value;
            }
        }

        public String BundleName
        {
            get
            {
                return (String)this.containedFields["BundleName"].Value;
            }
            set
            {
                this.containedFields["BundleName"].Value = value;
            }
        }

        public String MFBaseUnit
        {
            get
            {
                return (String)this.containedFields["MFBaseUnit"].Value;
            }
            set
            {
                this.containedFields["MFBaseUnit"].Value = value;
            }
        }

        public String MFRefUnit
        {
            get
            {
                return (String)this.containedFields["MFRefUnit"].Value;
            }
            set
            {
                this.containedFields["MFRefUnit"].Value = value;
            }
        }

        /// <summary>
        /// CountInBundle and BundleCount are held as strings, not numbers, so any arithmetic on
        /// them needs parsing first.
        /// </summary>
        public String CountInBundle
        {
            get
            {
                return (String)this.containedFields["CountInBundle"].Value;
            }
            set
            {
                this.containedFields["CountInBundle"].Value = value;
            }
        }

        /// <summary>
        /// The (float) cast unboxes, so the stored object must be a boxed float exactly; the
        /// registered default 0.0f meets this, and the float-typed setter keeps it so.
        /// </summary>
        public float WallOffsetFromLast
        {
            get
            {
                return (float)this.containedFields["WallOffsetFromLast"].Value;
            }
            set
            {
                this.containedFields["WallOffsetFromLast"].Value = value;
            }
        }

        /// <summary>
        /// Reads -1 until assigned, the default registered in the constructor, so a stored -1
        /// cannot be told apart from a row number that was never set.
        /// </summary>
        public int BundleRow
        {
            get
            {
                return (int)this.containedFields["BundleRow"].Value;
            }
            set
            {
                this.containedFields["BundleRow"].Value = value;
            }
        }

        public String WallContainedLevel
        {
            get
            {
                return (String)this.containedFields["WallContainedLevel"].Value;
            }
            set
            {
                this.containedFields["WallContainedLevel"].Value = value;
            }
        }

        public String BundleCount
        {
            get
            {
                return (String)this.containedFields["BundleCount"].Value;
            }
            set
            {
                this.containedFields["BundleCount"].Value = value;
            }
        }

        public float WallOffset
        {
            get
            {
                return (float)this.containedFields["WallOffset"].Value;
            }
            set
            {
                this.containedFields["WallOffset"].Value = value;
            }
        }

        public String WallGapType
        {
            get
            {
                return (String)this.containedFields["WallGapType"].Value;
            }
            set
            {
                this.containedFields["WallGapType"].Value = value;
            }
        }

        public String DriverInstructions
        {
            get
            {
                return (String)this.containedFields["DriverInstructions"].Value;
            }
            set
            {
                this.containedFields["DriverInstructions"].Value = value;
            }
        }


        /// <summary>
        /// Registered with the row itself as its value, so reading it on a fresh row returns this
        /// same object; the copy constructor points it at the new row.
        /// </summary>
        public IDataRow ThisRow
        {
            get
            {
                return (IDataRow)this.containedFields["ThisRow"].Value;
            }
            set
            {
                this.containedFields["ThisRow"].Value = value;
            }
        }

        /// <summary>
        /// Declared as object but defaulted to string.Empty, so until assigned the getter returns
        /// an empty string rather than null; code that expects another type needs a type check.
        /// </summary>
        public object Bundle
        {
            get
            {
                return this.containedFields["Bundle"].Value;
            }
            set
            {
                this.containedFields["Bundle"].Value = value;
            }
        }

        /// <summary>
        /// Defaults to a zero-length array, so the getter returns an empty, non-null array until
        /// something else, possibly null, is assigned.
        /// </summary>
        public Point[] WallPlanPoints
        {
            get
            {
                return (Point[])this.containedFields["WallPlanPoints"].Value;
            }
            set
            {
                this.containedFields["WallPlanPoints"].Value = value;
            }
        }

        /// <summary>
        /// IsWallStacked and IsEmptyRow both default to false, and their (bool) casts unbox, so the
        /// stored object must be a boxed bool.
        /// </summary>
        public bool IsWallStacked
        {
            get
            {
                return (bool)this.containedFields["IsWallStacked"].Value;
            }
            set
            {
                this.containedFields["IsWallStacked"].Value = value;
            }
        }

        public bool IsEmptyRow
        {
            get
            {
                return (bool)this.containedFields["IsEmptyRow"].Value;
            }
            set
            {
                this.containedFields["IsEmptyRow"].Value = value;
            }
        }

        public float EmptyRowThickness
        {
            get
            {
                return (float)this.containedFields["EmptyRowThickness"].Value;
            }
            set
            {
                this.containedFields["EmptyRowThickness"].Value = value;
            }
        }

        /// <summary>
        /// The key is BundleUniqueID, while its label and tooltip use the BundleID string IDs.
        /// </summary>
        public string BundleUniqueID
        {
            get
            {
                return (string)this.containedFields["BundleUniqueID"].Value;
            }
            set
            {
                this.containedFields["BundleUniqueID"].Value = value;
            }
        }
        /// <summary>
        /// The defaults passed here are what the getters return on a fresh row: string.Empty for
        /// text, 0.0f for floats, -1 for BundleRow, false for flags, an empty Point array for
        /// WallPlanPoints, and the row itself for ThisRow.
        /// </summary>
        public StackingPlacementRow()
        {
            this.containedFields.Add("JobName", new DataSetInternalField("JobName",
                ReportStrings.ID.JobName,
                ReportStrings.ID.JobName_Tooltip,
                typeof(System.String),
                string.Empty));

            this.containedFields.Add("WallName", new DataSetInternalField("WallName",
                ReportStrings.ID.WallName,
                ReportStrings.ID.WallName_Tooltip,
                typeof(System.String),
                string.Empty));

            this.containedFields.Add("BundleName", new DataSetInternalField("BundleName",
                ReportStrings.ID.BundleName,
                ReportStrings.ID.BundleName_Tooltip,
                typeof(System.String),
                string.Empty));

            this.containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit",
                ReportStrings.ID.MFBaseUnit,
                ReportStrings.ID.MFBaseUnit_Tooltip,
                typeof(System.String),
                string.Empty));

            this.containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit",
                ReportStrings.ID.MFRefUnit,
                ReportStrings.ID.MFRefUnit_Tooltip,
                typeof(System.String),
                string.Empty));

            this.containedFields.Add("CountInBundle", new DataSetInternalField("CountInBundle",
                ReportStrings.ID.CountInBundle,
                ReportStrings.ID.CountInBundle_Tooltip,
                typeof(System.String),
                string.Empty));
            
            // The default is written as 0.0f, not 0, because the float getter unboxes, and a boxed
            // int would throw when unboxed to float.
            this.containedFields.Add("WallOffsetFromLast", new DataSetInternalField("WallOffsetFromLast",
                ReportStrings.ID.WallOffsetFromLast,
                ReportStrings.ID.WallOffsetFromLast_Tooltip,
                typeof(System.Single),
                0.0f));

            // -1 is boxed as an int, which matches both typeof(System.Int32) and the (int) cast in
            // the BundleRow getter.
            this.containedFields.Add("BundleRow", new DataSetInternalField("BundleRow",
                ReportStrings.ID.BundleRow,
                ReportStrings.ID.BundleRow_Tooltip,
                typeof(System.Int32),
                -1));

            this.containedFields.Add("WallContainedLevel", new DataSetInternalField("WallContainedLevel",
                ReportStrings.ID.WallContainedLevel,
                ReportStrings.ID.WallContainedLevel_Tooltip,
                typeof(System.String),
                string.Empty));

            this.containedFields.Add("BundleCount", new DataSetInternalField("BundleCount",
                ReportStrings.ID.BundleCount,
                ReportStrings.ID.BundleCount_Tooltip,
                typeof(System.String),
                string.Empty));
           
            this.containedFields.Add("WallOffset", new DataSetInternalField("WallOffset",
                ReportStrings.ID.WallOffset,
                ReportStrings.ID.WallOffset_Tooltip,
                typeof(System.Single),
                0.0f));

            this.containedFields.Add("WallGapType", new DataSetInternalField("WallGapType",
                ReportStrings.ID.WallGapType,
                ReportStrings.ID.WallGapType_Tooltip,
                typeof(System.String),
                string.Empty));

            this.containedFields.Add("DriverInstructions", new DataSetInternalField("DriverInstructions",
                ReportStrings.ID.DriverInstructions,
                ReportStrings.ID.DriverInstructions_Tooltip,
                typeof(System.String),
                string.Empty));
            
            // ThisRow is the only field whose default is the row object rather than a constant,
            // and its label and tooltip come from the IDataRow string IDs.
            this.containedFields.Add("ThisRow", new DataSetInternalField("ThisRow",
                ReportStrings.ID.IDataRow,
                ReportStrings.ID.IDataRow_Tips,
                typeof(IDataRow), this, false));

            // The default is a string although the declared type is object; a string is an object,
            // so the value still agrees with the declared type.
            this.containedFields.Add("Bundle", new DataSetInternalField("Bundle",
                ReportStrings.ID.Bundle,
                ReportStrings.ID.Bundle_Tooltip,
                typeof(System.Object),
                string.Empty));

            this.containedFields.Add("WallPlanPoints", new DataSetInternalField("WallPlanPoints",
                ReportStrings.ID.WallPlanPoints,
                ReportStrings.ID.WallPlanPoints_Tooltip,
                typeof(System.Windows.Point[]),
                new Point[0]));

            this.containedFields.Add("IsWallStacked", new DataSetInternalField("IsWallStacked",
                ReportStrings.ID.IsWallStacked,
                ReportStrings.ID.IsWallStacked_Tooltip,
                typeof(System.Boolean),
                false));

            this.containedFields.Add("IsEmptyRow", new DataSetInternalField("IsEmptyRow",
                ReportStrings.ID.IsEmptyRow,
                ReportStrings.ID.IsEmptyRow_Tooltip,
                typeof(System.Boolean),
                false));

            this.containedFields.Add("EmptyRowThickness", new DataSetInternalField("EmptyRowThickness",
                ReportStrings.ID.EmptyRowThickness,
                ReportStrings.ID.EmptyRowThickness_Tooltip,
                typeof(System.Single),
                0.0f));

            this.containedFields.Add("BundleUniqueID", new DataSetInternalField("BundleUniqueID",
                ReportStrings.ID.BundleID,
                ReportStrings.ID.BundleID_Tooltip,
                typeof(System.String),
                string.Empty));
        }

        /// <summary>
        /// Calling this() first registers every field, so each setter below finds its key already
        /// present. The fields are then copied one by one in the order they were registered.
        /// </summary>
        public StackingPlacementRow(StackingPlacementRow rowToCopy) : this()
        {
            this.JobName = rowToCopy.JobName;
            this.WallName = rowToCopy.WallName;
            this.BundleName = rowToCopy.BundleName;
            this.MFBaseUnit = rowToCopy.MFBaseUnit;
            this.MFRefUnit = rowToCopy.MFRefUnit;
            this.CountInBundle = rowToCopy.CountInBundle;
            this.WallOffsetFromLast = rowToCopy.WallOffsetFromLast;
            this.BundleRow = rowToCopy.BundleRow;
            this.WallContainedLevel = rowToCopy.WallContainedLevel;
            this.BundleCount = rowToCopy.BundleCount;
            this.WallOffset = rowToCopy.WallOffset;
            this.WallGapType = rowToCopy.WallGapType;
            this.DriverInstructions = rowToCopy.DriverInstructions;
            // ThisRow is not taken from rowToCopy; it is set to the new row, so the copy refers to
            // itself and not to its source.
            this.ThisRow = this;
            this.Bundle = rowToCopy.Bundle;
            // Bundle and WallPlanPoints are assigned from the source's property values as they
            // are; no new bundle object or array is created here.
            this.WallPlanPoints = rowToCopy.WallPlanPoints;
            this.IsWallStacked = rowToCopy.IsWallStacked;
            this.IsEmptyRow = rowToCopy.IsEmptyRow;
            this.EmptyRowThickness = rowToCopy.EmptyRowThickness;
            this.BundleUniqueID = rowToCopy.BundleUniqueID;
        }
    }
}

/*
 * Holds one sheathing row for reporting, storing its values in the inherited containedFields
 * collection instead of in backing fields. The default constructor registers each field under a
 * string key, together with a label string ID, a description string ID, a declared type and a
 * default value. Each property then reads or writes the Value of the entry under the same key,
 * casting that value on the way out. The copy constructor first runs the default constructor so
 * that every entry exists, then copies each value across through the properties.
 */
using System;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Each public property is a typed view over one containedFields entry, so the key string in
    /// the property and the key in the constructor's Add call must be identical; renaming only one
    /// side leaves the property looking up a key that was never registered.
    /// </summary>
    public class SheathingRow : BaseReportingRow
    {
        #region Properties

        public string MaterialName
        {
            get
            {
                // A cast to string also accepts a null Value and returns null, so a null set here
                // reads back as null rather than as the String.Empty default.
                return (string)containedFields["MaterialName"].Value;
            }
            set
            {
                containedFields["MaterialName"].Value = value;
            }
        }

        public string MFBaseUnit
        {
            get
            {
                // The entry starts as String.Empty, so a row that never had this set reports an
                // empty string rather than null.
                return (string)containedFields["MFBaseUnit"].Value;
            }
            set
            {
                containedFields["MFBaseUnit"].Value = value;
            }
        }

        public string MFRefUnit
        {
            get
            {
                return (string)containedFields["MFRefUnit"].Value;
            }
            set
            {
                containedFields["MFRefUnit"].Value = value;
            }
        }

        public string WallName
        {
            get
            {
                // Like the other name fields, this is plain text copied into the row; nothing here
                // links it to a wall object.
                return (string)containedFields["WallName"].Value;
            }
            set
            {
                containedFields["WallName"].Value = value;
            }
        }

        public string JobName
        {
            // The job, level and wall names are stored on every row independently, so rows from
            // one job each carry their own copy of the name.
            get
            {
                return (string)containedFields["JobName"].Value;
            }
            set
            {
                containedFields["JobName"].Value = value;
            }
        }
        public string LevelName
        {
            get
            {
                return (string)containedFields["LevelName"].Value;
            }
            set
            {
                containedFields["LevelName"].Value = value;
            }
        }
        public string BundleName
        {
            get
            {
                // BundleName and BundleUniqueID are separate entries, and nothing in this class
                // keeps them consistent with each other.
                return (string)containedFields["BundleName"].Value;
            }
            set
            {
                containedFields["BundleName"].Value = value;
            }
        }

        public string BundleMemberNumber
        {
            get
            {
                // Stored as a string, not an int, so it keeps whatever text the filler provides,
                // such as leading zeros.
                return (string)containedFields["BundleMemberNumber"].Value;
            }
            set
            {
                containedFields["BundleMemberNumber"].Value = value;
            }
        }

        public int Layer
        {
            get
            {
                // The registered default is -1, which readers see until a layer is set. Unboxing
                // to int succeeds only for a boxed int, so a boxed long or short put into Value by
                // other code would throw InvalidCastException here.
                return (int)containedFields["Layer"].Value;
            }
            set
            {
                containedFields["Layer"].Value = value;
            }
        }

        public float Height
        {
            get
            {
                // Unboxing to float succeeds only for a boxed float. The 0.0f default and this
                // setter supply one, but a double written into Value elsewhere would make this
                // getter throw.
                return (float)containedFields["Height"].Value;
            }
            set
            {
                containedFields["Height"].Value = value;
            }
        }
        public float Width
        {
            get
            {
                return (float)containedFields["Width"].Value;
            }
            set
            {
                containedFields["Width"].Value = value;
            }
        }

        public float Thickness
        {
            get
            {
                return (float)containedFields["Thickness"].Value;
            }
            set
            {
                containedFields["Thickness"].Value = value;
            }
        }

        public float PerCost
        {
            get
            {
                // Registered under the material cost label and description IDs rather than IDs
                // named after PerCost.
                return (float)containedFields["PerCost"].Value;
            }
            set
            {
                containedFields["PerCost"].Value = value;
            }
        }

        public float Area
        {
            get
            {
                // Area is stored, not computed here, and nothing in this class ties it to Height
                // times Width, so whoever fills the row must keep these values consistent.
                return (float)containedFields["Area"].Value;
            }
            set
            {
                containedFields["Area"].Value = value;
            }
        }

        public float AreaOfFullSheet
        {
            get
            {
                // Also stored independently of WidthOfFullSheet and HeightOfFullSheet. For
                // example, setting the width to 4 and the height to 8 leaves this value at 0 until
                // it is set itself.
                return (float)containedFields["AreaOfFullSheet"].Value;
            }
            set
            {
                containedFields["AreaOfFullSheet"].Value = value;
            }
        }

        public int CostMethod
        {
            get
            {
                // Defaults to -1, like Layer, and is read back with the same int unboxing, so it
                // has the same exact-type requirement.
                return (int)containedFields["CostMethod"].Value;
            }
            set
            {
                containedFields["CostMethod"].Value = value;
            }
        }

        public Object LengthRoundingSettings
        {
            get
            {
                // No cast is applied, so any stored object comes back unchanged. The registered
                // default is String.Empty even though the declared type is Object, so a reader
                // casting this to a settings type must handle a row where it was never set.
                return containedFields["LengthRoundingSettings"].Value;
            }
            set
            {
                containedFields["LengthRoundingSettings"].Value = value;
            }
        }

        public string PanelUniqueID
        {
            get
            {
                // A plain string with an empty default; nothing here checks that the value is
                // unique.
                return (string)containedFields["PanelUniqueID"].Value;
            }
            set
            {
                containedFields["PanelUniqueID"].Value = value;
            }
        }

        public string BundleUniqueID
        {
            get
            {
                return (string)containedFields["BundleUniqueID"].Value;
            }
            set
            {
                containedFields["BundleUniqueID"].Value = value;
            }
        }

        public float WidthOfFullSheet
        {
            get
            {
                return (float)containedFields["WidthOfFullSheet"].Value;
            }
            set
            {
                containedFields["WidthOfFullSheet"].Value = value;
            }
        }

        public float HeightOfFullSheet
        {
            get
            {
                return (float)containedFields["HeightOfFullSheet"].Value;
            }
            set
            {
                containedFields["HeightOfFullSheet"].Value = value;
            }
        }

        public string PartLabel
        {
            get
            {
                // Registered with typeof(string) in lower-case form, which is the same type as the
                // String used for the other text fields.
                return (string)containedFields["PartLabel"].Value;
            }
            set
            {
                containedFields["PartLabel"].Value = value;
            }
        }

        #region Variable shape: Custom Materials.

        /// <summary>
        /// The shape entries below default to false and 0.0f, so rows that never set them report
        /// false and zero.
        /// </summary>
        public bool IsRipped
        {
            get
            {
                // Boolean and bool are the same type, so this unboxes a boxed bool and throws if
                // Value holds anything else.
                return (Boolean)containedFields["IsRipped"].Value;
            }
            set
            {
                containedFields["IsRipped"].Value = value;
            }
        }

        public bool IsCrossCut
        {
            get
            {
                return (Boolean)containedFields["IsCrossCut"].Value;
            }
            set
            {
                containedFields["IsCrossCut"].Value = value;
            }
        }

        public bool IsSquare
        {
            get
            {
                return (Boolean)containedFields["IsSquare"].Value;
            }
            set
            {
                containedFields["IsSquare"].Value = value;
            }
        }

        public float LeftHeight
        {
            get
            {
                // Stored separately from Height, so a row may carry both; the copy constructor
                // copies each of them.
                return (float)containedFields["LeftHeight"].Value;
            }
            set
            {
                containedFields["LeftHeight"].Value = value;
            }
        }

        public float RightHeight
        {
            get
            {
                return (float)containedFields["RightHeight"].Value;
            }
            set
            {
                containedFields["RightHeight"].Value = value;
            }
        }

        public float BottomWidth
        {
            get
            {
                return (float)containedFields["BottomWidth"].Value;
            }
            set
            {
                containedFields["BottomWidth"].Value = value;
            }
        }

        public float TopWidth
        {
            get
            {
                // TopWidth and BottomWidth are independent entries, and nothing here compares them
                // with Width.
                return (float)containedFields["TopWidth"].Value;
            }
            set
            {
                containedFields["TopWidth"].Value = value;
            }
        }


        public bool IsVertical
        {
            get
            {
                // Reads the same way as the other flags, with a default of false.
                return (Boolean)containedFields["IsVertical"].Value;
            }
            set
            {
                containedFields["IsVertical"].Value = value;
            }
        }

        #endregion
        #endregion
        #region constructor

        /// <summary>
        /// base() runs first, so the collection set up by the base class is available for the Add
        /// calls below.
        /// </summary>
        public SheathingRow()
            : base()
        {
            // Each call passes the key, the same string again as the field name, the label and
            // description string IDs, the declared type and the default. The default's runtime
            // type matches what the property getter casts to, so reading a fresh row works.
            containedFields.Add("MaterialName", new DataSetInternalField("MaterialName", ReportStrings.ID.ReportingStrings_MFName, ReportStrings.ID.ReportingStrings_MFNameDescription, typeof(String), String.Empty));
            containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportStrings.ID.ReportingStrings_MFBaseUnit, ReportStrings.ID.ReportingStrings_MFBaseUnitDescription, typeof(String), String.Empty));
            containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportStrings.ID.ReportingStrings_MFRefUnit, ReportStrings.ID.ReportingStrings_MFRefUnitDescription, typeof(String), String.Empty));
            containedFields.Add("WallName", new DataSetInternalField("WallName", ReportStrings.ID.ReportingStrings_WallName, ReportStrings.ID.ReportingStrings_WallNameDescription, typeof(String), String.Empty));
            containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.ReportingStrings_JobName, ReportStrings.ID.ReportingStrings_JobNameDescription, typeof(String), String.Empty));
            containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.ReportingStrings_LevelName, ReportStrings.ID.ReportingStrings_LevelNameDescription, typeof(String), String.Empty));
            containedFields.Add("BundleName", new DataSetInternalField("BundleName", ReportStrings.ID.ReportingStrings_BundleName, ReportStrings.ID.ReportingStrings_BundleNameDesc, typeof(String), String.Empty));
            containedFields.Add("BundleMemberNumber", new DataSetInternalField("BundleMemberNumber", ReportStrings.ID.ReportingStrings_BundleMemberNumber, ReportStrings.ID.ReportingStrings_BundleMemberNumberDescription, typeof(String), String.Empty));
            // The two Int32 fields, Layer and CostMethod, start at -1 rather than 0, while every
            // float field starts at 0.0f.
            containedFields.Add("Layer", new DataSetInternalField("Layer", ReportStrings.ID.ReportingStrings_Layer, ReportStrings.ID.ReportingStrings_LayerDescription, typeof(Int32), -1));
            containedFields.Add("Height", new DataSetInternalField("Height", ReportStrings.ID.ReportingStrings_Height, ReportStrings.ID.ReportingStrings_HeightDescription, typeof(float), 0.0f));
            containedFields.Add("Width", new DataSetInternalField("Width", ReportStrings.ID.ReportingStrings_Width, ReportStrings.ID.ReportingStrings_WidthDescription, typeof(float), 0.0f));
            containedFields.Add("Thickness", new DataSetInternalField("Thickness", ReportStrings.ID.ReportingStrings_Thickness, ReportStrings.ID.ReportingStrings_ThicknessDescription, typeof(float), 0.0f));
            containedFields.Add("PerCost", new DataSetInternalField("PerCost", ReportStrings.ID.ReportingStrings_MaterialCost, ReportStrings.ID.ReportingStrings_MaterialCostDesc, typeof(float), 0.0f));
            containedFields.Add("Area", new DataSetInternalField("Area", ReportStrings.ID.ReportingStrings_Area, ReportStrings.ID.ReportingStrings_AreaDescription, typeof(float), 0.0f));
            containedFields.Add("AreaOfFullSheet", new DataSetInternalField("AreaOfFullSheet", ReportStrings.ID.ReportingStrings_AreaOfFullSheet, ReportStrings.ID.ReportingStrings_AreaOfFullSheetDescription, typeof(float), 0.0f));
            containedFields.Add("CostMethod", new DataSetInternalField("CostMethod", ReportStrings.ID.ReportingStrings_CostMethod, ReportStrings.ID.ReportingStrings_CostMethodDescription, typeof(Int32), -1));
            // Declared as typeof(Object), but the default is String.Empty rather than null.
            containedFields.Add("LengthRoundingSettings", new DataSetInternalField("LengthRoundingSettings", ReportStrings.ID.ReportingStrings_LengthRoundingSettings, ReportStrings.ID.ReportingStrings_LengthRoundingSettingsDescription, typeof(Object), String.Empty));
            containedFields.Add("PanelUniqueID", new DataSetInternalField("PanelUniqueID", ReportStrings.ID.ReportingStrings_PanelUniqueID, ReportStrings.ID.ReportingStrings_PanelUniqueIDDescription, typeof(string), String.Empty));
            containedFields.Add("BundleUniqueID", new DataSetInternalField("BundleUniqueID", ReportStrings.ID.ReportingStrings_BundleUniqueID, ReportStrings.ID.ReportingStrings_BundleUniqueIDDescription, typeof(string), String.Empty));
            containedFields.Add("WidthOfFullSheet", new DataSetInternalField("WidthOfFullSheet", ReportStrings.ID.ReportingStrings_WidthOfFullSheetText, ReportStrings.ID.ReportingStrings_WidthOfFullSheetDescription, typeof(float), 0.0f));
            containedFields.Add("HeightOfFullSheet", new DataSetInternalField("HeightOfFullSheet", ReportStrings.ID.ReportingStrings_HeightOfFullSheetText, ReportStrings.ID.ReportingStrings_HeightOfFullSheetDescription, typeof(float), 0.0f));
            containedFields.Add("PartLabel", new DataSetInternalField("PartLabel", ReportStrings.ID.ReportingStrings_PartLabel, ReportStrings.ID.ReportingStrings_PartLabelDescription, typeof(string), String.Empty));


            #region Variable shape: Custom Materials.

            // The boolean shape flags start at false, and the shape dimensions start at 0.0f.
            containedFields.Add("IsRipped", new DataSetInternalField("IsRipped", ReportStrings.ID.ReportingStrings_IsRipped, ReportStrings.ID.ReportingStrings_IsRippedDescription, typeof(Boolean), false));
            containedFields.Add("IsCrossCut", new DataSetInternalField("IsCrossCut", ReportStrings.ID.ReportingStrings_IsCrossCut, ReportStrings.ID.ReportingStrings_IsCrossCutDescription, typeof(Boolean), false));
            containedFields.Add("IsSquare", new DataSetInternalField("IsSquare", ReportStrings.ID.ReportingStrings_IsSquare, ReportStrings.ID.ReportingStrings_IsSquareDescription, typeof(Boolean), false));
            containedFields.Add("LeftHeight", new DataSetInternalField("LeftHeight", ReportStrings.ID.ReportingStrings_LeftHeight, ReportStrings.ID.ReportingStrings_LeftHeightDesc, typeof(float), 0.0f));
            containedFields.Add("RightHeight", new DataSetInternalField("RightHeight", ReportStrings.ID.ReportingStrings_RightHeight, ReportStrings.ID.ReportingStrings_RightHeightDesc, typeof(float), 0.0f));
            containedFields.Add("BottomWidth", new DataSetInternalField("BottomWidth", ReportStrings.ID.ReportingStrings_BottomWidth, ReportStrings.ID.ReportingStrings_BottomWidthDesc, typeof(float), 0.0f));
            containedFields.Add("TopWidth", new DataSetInternalField("TopWidth", ReportStrings.ID.ReportingStrings_TopWidth, ReportStrings.ID.ReportingStrings_TopWidthDesc, typeof(float), 0.0f));
            containedFields.Add("IsVertical", new DataSetInternalField("IsVertical", ReportStrings.ID.ReportingStrings_IsVertical, ReportStrings.ID.ReportingStrings_IsVerticalDescription, typeof(Boolean), false));

            #endregion
        }

        /// <summary>
        /// this() must run first, so that each setter below finds its entry already registered. A
        /// null rowToCopy throws NullReferenceException at the first read.
        /// </summary>
        public SheathingRow(SheathingRow rowToCopy)
            : this()
        {
            // Every value passes through the source row's getter, so a source entry holding a
            // mismatched boxed type throws here during the copy rather than later.
            this.MaterialName = rowToCopy.MaterialName;
            this.MFBaseUnit = rowToCopy.MFBaseUnit;
            this.MFRefUnit = rowToCopy.MFRefUnit;
            this.WallName = rowToCopy.WallName;
            this.JobName = rowToCopy.JobName;
            this.LevelName = rowToCopy.LevelName;
            this.BundleName = rowToCopy.BundleName;
            this.BundleMemberNumber = rowToCopy.BundleMemberNumber;
            this.Layer = rowToCopy.Layer;
            this.Height = rowToCopy.Height;
            this.Width = rowToCopy.Width;
            this.Thickness = rowToCopy.Thickness;
            this.PerCost = rowToCopy.PerCost;
            this.Area = rowToCopy.Area;
            this.AreaOfFullSheet = rowToCopy.AreaOfFullSheet;
            this.CostMethod = rowToCopy.CostMethod;
            // Passed as Object with no cast, so this accepts whatever the source holds, including
            // its String.Empty default.
            this.LengthRoundingSettings = rowToCopy.LengthRoundingSettings;
            this.PanelUniqueID = rowToCopy.PanelUniqueID;
            this.BundleUniqueID = rowToCopy.BundleUniqueID;
            this.WidthOfFullSheet = rowToCopy.WidthOfFullSheet;
            this.HeightOfFullSheet = rowToCopy.HeightOfFullSheet;
            this.PartLabel = rowToCopy.PartLabel;

            #region Variable shape: Custom Materials.

            // The shape fields are copied too, so a copied row keeps the source's shape values as
            // well as its size and cost.
            this.IsRipped = rowToCopy.IsRipped;
            this.IsCrossCut = rowToCopy.IsCrossCut;
            this.IsSquare = rowToCopy.IsSquare;
            this.LeftHeight = rowToCopy.LeftHeight;
            this.RightHeight = rowToCopy.RightHeight;
            this.BottomWidth = rowToCopy.BottomWidth;
            this.TopWidth = rowToCopy.TopWidth;
            this.IsVertical = rowToCopy.IsVertical;

            #endregion
        }
        #endregion
    }
}

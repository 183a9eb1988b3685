/*
 * Holds one raked-wall report record as named, typed fields in the inherited containedFields
 * collection, with one typed property in front of each field. The default constructor registers
 * every field under a string key, together with its label and description string IDs, its declared
 * value type and a default value. Each property then reads or writes its field through that same
 * key. The copy constructor first runs the default constructor so the fields exist, then copies
 * every value across through the properties; the table uses it to duplicate a row.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet;

public class RakedWallRow : BaseReportingRow
{
    /// <summary>
    /// Getters use a plain cast, not a conversion, so the stored object must really be a string (a
    /// null comes back as null). The key used here also has to match the one added in the
    /// constructor exactly.
    /// </summary>
    public string JobName
    {
        get => (string)containedFields["JobName"].Value;
        set => containedFields["JobName"].Value = value;
    }

    public string PanelName
    {
        get => (string)containedFields["PanelName"].Value;
        set => containedFields["PanelName"].Value = value;
    }

    public string MFBaseUnit
    {
        get => (string)containedFields["MFBaseUnit"].Value;
        set => containedFields["MFBaseUnit"].Value = value;
    }

    public string MFRefUnit
    {
        get => (string)containedFields["MFRefUnit"].Value;
        set => containedFields["MFRefUnit"].Value = value;
    }

    public string MemberLabel
    {
        get => (string)containedFields["MemberLabel"].Value;
        set => containedFields["MemberLabel"].Value = value;
    }

    public string MemberName
    {
        get => (string)containedFields["MemberName"].Value;
        set => containedFields["MemberName"].Value = value;
    }

    public string MemberMaterial
    {
        get => (string)containedFields["MemberMaterial"].Value;
        set => containedFields["MemberMaterial"].Value = value;
    }

    /// <summary>
    /// This is an unboxing cast, so the stored value must be a boxed int. A boxed long, a double or
    /// a null makes the getter throw instead of converting, so anything written to this field other
    /// than through the typed setter must be an Int32.
    /// </summary>
    public int MemberQuantity
    {
        get => (int)containedFields["MemberQuantity"].Value;
        set => containedFields["MemberQuantity"].Value = value;
    }

    /// <summary>
    /// The same unboxing rule applies here for float: a value stored as a double, for example 12.5
    /// rather than 12.5f, fails the cast even though the number fits.
    /// </summary>
    public float MemberLength
    {
        get => (float)(containedFields["MemberLength"].Value);
        set => (containedFields["MemberLength"].Value) = value;
    }

    /// <summary>
    /// Bevel and miter values are kept as strings, so the row carries whatever text is assigned,
    /// and no numeric check happens here.
    /// </summary>
    public string MemberLeftBevel
    {
        get => (string)(containedFields["MemberLeftBevel"].Value);
        set => (containedFields["MemberLeftBevel"].Value) = value;
    }

    public string MemberRightBevel
    {
        get => (string)(containedFields["MemberRightBevel"].Value);
        set => (containedFields["MemberRightBevel"].Value) = value;
    }

    public string MemberLeftMiter
    {
        get => (string)(containedFields["MemberLeftMiter"].Value);
        set => (containedFields["MemberLeftMiter"].Value) = value;
    }

    public string MemberRightMiter
    {
        get => (string)(containedFields["MemberRightMiter"].Value);
        set => (containedFields["MemberRightMiter"].Value) = value;
    }

    public string LevelName
    {
        get => (string)(containedFields["LevelName"].Value);
        set => (containedFields["LevelName"].Value) = value;
    }

    public string BundleName
    {
        get => (string)(containedFields["BundleName"].Value);
        set => (containedFields["BundleName"].Value) = value;
    }

    public string BundleMemberNumber
    {
        get => (string)(containedFields["BundleMemberNumber"].Value);
        set => (containedFields["BundleMemberNumber"].Value) = value;
    }

    public string OverallBundleName
    {
        get => (string)(containedFields["OverallBundleName"].Value);
        set => (containedFields["OverallBundleName"].Value) = value;
    }

    public string BundleOverallLevelName
    {
        get => (string)(containedFields["BundleOverallLevelName"].Value);
        set => (containedFields["BundleOverallLevelName"].Value) = value;
    }

    public string OverallLevelName
    {
        get => (string)(containedFields["OverallLevelName"].Value);
        set => (containedFields["OverallLevelName"].Value) = value;
    }

    /// <summary>
    /// Each entry pairs the key the properties look up with a label ID, a description ID, the
    /// declared type and a default. The default must be of that exact type (string.Empty, -1 as
    /// int, 0f as float) because the getters unbox without converting.
    /// </summary>
    public RakedWallRow()
    {
        containedFields.Add("JobName", new DataSetInternalField("JobName", ReportStrings.ID.RakedWall_JobName, ReportStrings.ID.RakedWall_JobNameDescription, typeof(string), string.Empty));
        containedFields.Add("PanelName", new DataSetInternalField("PanelName", ReportStrings.ID.RakedWall_PanelName, ReportStrings.ID.RakedWall_PanelNameDescription, typeof(string), string.Empty));
        containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportStrings.ID.RakedWall_MFBaseUnit, ReportStrings.ID.RakedWall_MFBaseUnitDescription, typeof(string), string.Empty));
        containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportStrings.ID.RakedWall_MFRefUnit, ReportStrings.ID.RakedWall_MFRefUnitDescription, typeof(string), string.Empty));
        containedFields.Add("MemberLabel", new DataSetInternalField("MemberLabel", ReportStrings.ID.RakedWall_MemberLabel, ReportStrings.ID.RakedWall_MemberLabelDescription, typeof(string), string.Empty));
        containedFields.Add("MemberName", new DataSetInternalField("MemberName", ReportStrings.ID.RakedWall_MemberName, ReportStrings.ID.RakedWall_MemberNameDescription, typeof(string), string.Empty));
        containedFields.Add("MemberMaterial", new DataSetInternalField("MemberMaterial", ReportStrings.ID.RakedWall_MemberMaterial, ReportStrings.ID.RakedWall_MemberMaterialDescription, typeof(string), string.Empty));
        // MemberQuantity starts at -1, not 0, so a new row reads back -1 until a quantity is
        // assigned.
        containedFields.Add("MemberQuantity", new DataSetInternalField("MemberQuantity", ReportStrings.ID.RakedWall_MemberQuantity, ReportStrings.ID.RakedWall_MemberQuantityDescription, typeof(int), -1));
        // The literal 0f keeps the default a boxed float. A bare 0 would box an int, and the
        // MemberLength getter's cast would then fail on an untouched row.
        containedFields.Add("MemberLength", new DataSetInternalField("MemberLength", ReportStrings.ID.RakedWall_MemberLength, ReportStrings.ID.RakedWall_MemberLengthDescription, typeof(float), 0f));
        containedFields.Add("MemberLeftBevel", new DataSetInternalField("MemberLeftBevel", ReportStrings.ID.RakedWall_MemberLeftBevel, ReportStrings.ID.RakedWall_MemberLeftBevelDescription, typeof(string), string.Empty));
        containedFields.Add("MemberRightBevel", new DataSetInternalField("MemberRightBevel", ReportStrings.ID.RakedWall_MemberRightBevel, ReportStrings.ID.RakedWall_MemberRightBevelDescription, typeof(string), string.Empty));
        containedFields.Add("MemberLeftMiter", new DataSetInternalField("MemberLeftMiter", ReportStrings.ID.RakedWall_MemberLeftMiter, ReportStrings.ID.RakedWall_MemberLeftMiterDescription, typeof(string), string.Empty));
        containedFields.Add("MemberRightMiter", new DataSetInternalField("MemberRightMiter", ReportStrings.ID.RakedWall_MemberRightMiter, ReportStrings.ID.RakedWall_MemberRightMiterDescription, typeof(string), string.Empty));
        containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.RakedWall_LevelName, ReportStrings.ID.RakedWall_LevelNameDescription, typeof(string), string.Empty));
        containedFields.Add("BundleName", new DataSetInternalField("BundleName", ReportStrings.ID.RakedWall_BundleName, ReportStrings.ID.RakedWall_BundleNameDescription, typeof(string), string.Empty));
        containedFields.Add("BundleMemberNumber", new DataSetInternalField("BundleMemberNumber", ReportStrings.ID.RakedWall_BundleMemberNumber, ReportStrings.ID.RakedWall_BundleMemberNumberDescription, typeof(string), string.Empty));
        containedFields.Add("OverallBundleName", new DataSetInternalField("OverallBundleName", ReportStrings.ID.RakedWall_OverallBundleName, ReportStrings.ID.RakedWall_OverallBundleNameDescription, typeof(string), string.Empty));
        containedFields.Add("BundleOverallLevelName", new DataSetInternalField("BundleOverallLevelName", ReportStrings.ID.RakedWall_BundleOverallLevelName, ReportStrings.ID.RakedWall_BundleOverallLevelNameDescription, typeof(string), string.Empty));
        containedFields.Add("OverallLevelName", new DataSetInternalField("OverallLevelName", ReportStrings.ID.RakedWall_OverallLevelName, ReportStrings.ID.RakedWall_OverallLevelNameDescription, typeof(string), string.Empty));
    }

    /// <summary>
    /// Calling this() first is required, because it adds every field; without it, each setter below
    /// would look up a key that does not exist yet. A null rowToCopy throws NullReferenceException
    /// at the first property read. Every value is either a value type or an immutable string, so
    /// through these fields the new row shares no mutable state with the source.
    /// </summary>
    public RakedWallRow(RakedWallRow rowToCopy) : this()
    {
        JobName = rowToCopy.JobName;
        PanelName = rowToCopy.PanelName;
        MFBaseUnit = rowToCopy.MFBaseUnit;
        MFRefUnit = rowToCopy.MFRefUnit;
        MemberLabel = rowToCopy.MemberLabel;
        MemberName = rowToCopy.MemberName;
        MemberMaterial = rowToCopy.MemberMaterial;
        // Quantity and length pass through the typed properties, so an int and a float are stored,
        // which keeps the runtime types the getters expect.
        MemberQuantity = rowToCopy.MemberQuantity;
        MemberLength = rowToCopy.MemberLength;
        MemberLeftBevel = rowToCopy.MemberLeftBevel;
        MemberRightBevel = rowToCopy.MemberRightBevel;
        MemberLeftMiter = rowToCopy.MemberLeftMiter;
        MemberRightMiter = rowToCopy.MemberRightMiter;
        LevelName = rowToCopy.LevelName;
        BundleName = rowToCopy.BundleName;
        BundleMemberNumber = rowToCopy.BundleMemberNumber;
        OverallBundleName = rowToCopy.OverallBundleName;
        BundleOverallLevelName = rowToCopy.BundleOverallLevelName;
        OverallLevelName = rowToCopy.OverallLevelName;
    }
}

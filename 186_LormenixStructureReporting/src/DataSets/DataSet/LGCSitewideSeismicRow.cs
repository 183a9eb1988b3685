/*
 * Holds one report row of 40 named values, 36 of type Single and 4 strings, inside the inherited
 * containedFields collection. The default constructor registers every key with its name and
 * description string IDs, its declared type and a default value. Each typed property reads or
 * writes the entry under its key and casts the stored object back on read. Because the accessors
 * only look keys up, the default constructor must run before any of them; the copy constructor
 * chains to it and then copies all 40 values through the setters.
 */
using System;

using LormeNix.Structure.Reporting.OfsDataProvider;
using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// A property and its containedFields entry are linked only by the key string, so adding a
    /// value means adding a property here, a matching Add in the default constructor and a line in
    /// the copy constructor.
    /// </summary>
    public class LGCSiteWideSeismicRow : BaseReportingRow
    {
        /// <summary>
        /// Reads and writes the string entry under "JobID"; on a fresh row it returns the default
        /// the constructor stores rather than null.
        /// </summary>
        public string JobID
        {
            // The assigned value is stored as object; the getter below relies on the entry holding
            // a string.
            set
            {
                ((DataSetInternalField)containedFields["JobID"]).Value = value;
            }
            get
            {
                // The string cast passes a stored null through as null, but an entry holding any
                // other type would throw InvalidCastException.
                return (string)((DataSetInternalField)containedFields["JobID"]).Value;
            }
        }

        /// <summary>
        /// Entry "CsMaxX", declared as Single with a default of 0.
        /// </summary>
        public Single CsMaxX
        {
            // Assigning a Single boxes it as a Single, which is the exact type the getter unboxes.
            set
            {
                ((DataSetInternalField)containedFields["CsMaxX"]).Value = value;
            }
            get
            {
                // Unboxing needs the stored object to be a boxed Single; a boxed double or int
                // placed in this entry by other code would throw InvalidCastException rather than
                // convert.
                return (Single)((DataSetInternalField)containedFields["CsMaxX"]).Value;
            }
        }

        /// <summary>
        /// Entry "CsMaxY"; same Single storage and unboxing rule as CsMaxX.
        /// </summary>
        public Single CsMaxY
        {
            set
            {
                ((DataSetInternalField)containedFields["CsMaxY"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["CsMaxY"]).Value;
            }
        }

        /// <summary>
        /// Entry "CsMinX"; reads 0 until set, like every Single entry in this row.
        /// </summary>
        public Single CsMinX
        {
            set
            {
                ((DataSetInternalField)containedFields["CsMinX"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["CsMinX"]).Value;
            }
        }

        /// <summary>
        /// Entry "CsMinY"; same Single storage and unboxing rule as CsMinX.
        /// </summary>
        public Single CsMinY
        {
            set
            {
                ((DataSetInternalField)containedFields["CsMinY"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["CsMinY"]).Value;
            }
        }

        /// <summary>
        /// Entry "CsX", a Single that defaults to 0.
        /// </summary>
        public Single CsX
        {
            set
            {
                ((DataSetInternalField)containedFields["CsX"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["CsX"]).Value;
            }
        }

        /// <summary>
        /// Entry "CsY", the Y-keyed twin of CsX.
        /// </summary>
        public Single CsY
        {
            set
            {
                ((DataSetInternalField)containedFields["CsY"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["CsY"]).Value;
            }
        }

        /// <summary>
        /// Entry "CtX", a Single that defaults to 0.
        /// </summary>
        public Single CtX
        {
            set
            {
                ((DataSetInternalField)containedFields["CtX"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["CtX"]).Value;
            }
        }

        /// <summary>
        /// Entry "CtY", the Y-keyed twin of CtX.
        /// </summary>
        public Single CtY
        {
            set
            {
                ((DataSetInternalField)containedFields["CtY"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["CtY"]).Value;
            }
        }

        /// <summary>
        /// Entry "Cu", a Single that defaults to 0.
        /// </summary>
        public Single Cu
        {
            set
            {
                ((DataSetInternalField)containedFields["Cu"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Cu"]).Value;
            }
        }

        /// <summary>
        /// Entry "Fa", a Single that defaults to 0.
        /// </summary>
        public Single Fa
        {
            set
            {
                ((DataSetInternalField)containedFields["Fa"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Fa"]).Value;
            }
        }

        /// <summary>
        /// Entry "Fv", a Single that defaults to 0.
        /// </summary>
        public Single Fv
        {
            set
            {
                ((DataSetInternalField)containedFields["Fv"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Fv"]).Value;
            }
        }

        /// <summary>
        /// Entry "Hn", a Single that defaults to 0.
        /// </summary>
        public Single Hn
        {
            set
            {
                ((DataSetInternalField)containedFields["Hn"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Hn"]).Value;
            }
        }

        /// <summary>
        /// Entry "Kx", a Single that defaults to 0.
        /// </summary>
        public Single Kx
        {
            set
            {
                ((DataSetInternalField)containedFields["Kx"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Kx"]).Value;
            }
        }

        /// <summary>
        /// Entry "Ky", the Y-keyed twin of Kx.
        /// </summary>
        public Single Ky
        {
            set
            {
                ((DataSetInternalField)containedFields["Ky"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Ky"]).Value;
            }
        }

        /// <summary>
        /// String entry "RiskCategory"; it defaults to String.Empty, so an unset row reads back ""
        /// and not null.
        /// </summary>
        public string RiskCategory
        {
            set
            {
                ((DataSetInternalField)containedFields["RiskCategory"]).Value = value;
            }
            get
            {
                // As with JobID, the string cast returns null only if null was assigned.
                return (string)((DataSetInternalField)containedFields["RiskCategory"]).Value;
            }
        }

        /// <summary>
        /// Entry "Rx", a Single that defaults to 0.
        /// </summary>
        public Single Rx
        {
            set
            {
                ((DataSetInternalField)containedFields["Rx"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Rx"]).Value;
            }
        }

        /// <summary>
        /// Entry "Ry", the Y-keyed twin of Rx.
        /// </summary>
        public Single Ry
        {
            set
            {
                ((DataSetInternalField)containedFields["Ry"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Ry"]).Value;
            }
        }

        /// <summary>
        /// Entry "Sa", a Single that defaults to 0.
        /// </summary>
        public Single Sa
        {
            set
            {
                ((DataSetInternalField)containedFields["Sa"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Sa"]).Value;
            }
        }

        /// <summary>
        /// Entry "Sd1", a Single that defaults to 0.
        /// </summary>
        public Single Sd1
        {
            set
            {
                ((DataSetInternalField)containedFields["Sd1"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Sd1"]).Value;
            }
        }

        /// <summary>
        /// Entry "SdsUsedX", a Single that defaults to 0.
        /// </summary>
        public Single SdsUsedX
        {
            set
            {
                ((DataSetInternalField)containedFields["SdsUsedX"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["SdsUsedX"]).Value;
            }
        }

        /// <summary>
        /// Entry "SdsUsedY", the Y-keyed twin of SdsUsedX.
        /// </summary>
        public Single SdsUsedY
        {
            set
            {
                ((DataSetInternalField)containedFields["SdsUsedY"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["SdsUsedY"]).Value;
            }
        }

        /// <summary>
        /// String entry "SiteClass"; it defaults to String.Empty, so an unset row reads back "".
        /// </summary>
        public string SiteClass
        {
            set
            {
                ((DataSetInternalField)containedFields["SiteClass"]).Value = value;
            }
            get
            {
                return (string)((DataSetInternalField)containedFields["SiteClass"]).Value;
            }
        }

        /// <summary>
        /// Entry "Sm1", a Single that defaults to 0.
        /// </summary>
        public Single Sm1
        {
            set
            {
                ((DataSetInternalField)containedFields["Sm1"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Sm1"]).Value;
            }
        }

        /// <summary>
        /// Entry "Sms", a Single that defaults to 0.
        /// </summary>
        public Single Sms
        {
            set
            {
                ((DataSetInternalField)containedFields["Sms"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Sms"]).Value;
            }
        }

        /// <summary>
        /// String entry "SpectrumType"; it defaults to String.Empty, so an unset row reads back "".
        /// </summary>
        public string SpectrumType
        {
            set
            {
                ((DataSetInternalField)containedFields["SpectrumType"]).Value = value;
            }
            get
            {
                return (string)((DataSetInternalField)containedFields["SpectrumType"]).Value;
            }
        }

        /// <summary>
        /// Entry "Ss", a Single that defaults to 0.
        /// </summary>
        public Single Ss
        {
            set
            {
                ((DataSetInternalField)containedFields["Ss"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Ss"]).Value;
            }
        }

        /// <summary>
        /// Entry "TaX", a Single that defaults to 0.
        /// </summary>
        public Single TaX
        {
            set
            {
                ((DataSetInternalField)containedFields["TaX"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["TaX"]).Value;
            }
        }

        /// <summary>
        /// Entry "TaY", the Y-keyed twin of TaX.
        /// </summary>
        public Single TaY
        {
            set
            {
                ((DataSetInternalField)containedFields["TaY"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["TaY"]).Value;
            }
        }

        /// <summary>
        /// Entry "TMaxX", a Single that defaults to 0.
        /// </summary>
        public Single TMaxX
        {
            set
            {
                ((DataSetInternalField)containedFields["TMaxX"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["TMaxX"]).Value;
            }
        }

        /// <summary>
        /// Entry "TMaxY", the Y-keyed twin of TMaxX.
        /// </summary>
        public Single TMaxY
        {
            set
            {
                ((DataSetInternalField)containedFields["TMaxY"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["TMaxY"]).Value;
            }
        }

        /// <summary>
        /// Entry "TUsedX", a Single that defaults to 0.
        /// </summary>
        public Single TUsedX
        {
            set
            {
                ((DataSetInternalField)containedFields["TUsedX"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["TUsedX"]).Value;
            }
        }

        /// <summary>
        /// Entry "TUsedY", the Y-keyed twin of TUsedX.
        /// </summary>
        public Single TUsedY
        {
            set
            {
                ((DataSetInternalField)containedFields["TUsedY"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["TUsedY"]).Value;
            }
        }

        /// <summary>
        /// Entry "Tx", a Single that defaults to 0.
        /// </summary>
        public Single Tx
        {
            set
            {
                ((DataSetInternalField)containedFields["Tx"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Tx"]).Value;
            }
        }

        /// <summary>
        /// Entry "Ty", the Y-keyed twin of Tx.
        /// </summary>
        public Single Ty
        {
            set
            {
                ((DataSetInternalField)containedFields["Ty"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Ty"]).Value;
            }
        }

        /// <summary>
        /// Entry "Vx", a Single that defaults to 0.
        /// </summary>
        public Single Vx
        {
            set
            {
                ((DataSetInternalField)containedFields["Vx"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Vx"]).Value;
            }
        }

        /// <summary>
        /// Entry "Vy", the Y-keyed twin of Vx.
        /// </summary>
        public Single Vy
        {
            set
            {
                ((DataSetInternalField)containedFields["Vy"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Vy"]).Value;
            }
        }

        /// <summary>
        /// Entry "Xx", a Single that defaults to 0.
        /// </summary>
        public Single Xx
        {
            set
            {
                ((DataSetInternalField)containedFields["Xx"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Xx"]).Value;
            }
        }

        /// <summary>
        /// Entry "Xy", the second of the X-prefixed pair.
        /// </summary>
        public Single Xy
        {
            set
            {
                ((DataSetInternalField)containedFields["Xy"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["Xy"]).Value;
            }
        }

        /// <summary>
        /// Entry "TotalWeight", a Single that defaults to 0; it is the last entry registered and
        /// the last one copied.
        /// </summary>
        public Single TotalWeight
        {
            set
            {
                ((DataSetInternalField)containedFields["TotalWeight"]).Value = value;
            }
            get
            {
                return (Single)((DataSetInternalField)containedFields["TotalWeight"]).Value;
            }
        }

        /// <summary>
        /// Registers all 40 entries, each with its key, a name ID, a description ID, a declared
        /// type and a default value. Every property accessor depends on its key being added here,
        /// so a fresh row reads 0 from each Single property, "" from RiskCategory, SiteClass and
        /// SpectrumType, and the Guid.Empty text from JobID.
        /// </summary>
        public LGCSiteWideSeismicRow() : base()
        {
            // This field is declared as typeof(string), and its default is Guid.Empty in string form.
            containedFields.Add("JobID", new DataSetInternalField("JobID", ReportingStrings.ReportStrings.ID.Dataset_JobID_Name, ReportingStrings.ReportStrings.ID.Dataset_JobID_Description, typeof(string), Guid.Empty.ToString()));
            // Convert.ToSingle(0) yields 0f, so the stored default is a boxed Single that the
            // getter can unbox; a bare literal 0 would box as int, and the first read of an unset
            // property would throw InvalidCastException.
            containedFields.Add("CsMaxX", new DataSetInternalField("CsMaxX", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsMaxX_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsMaxX_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("CsMaxY", new DataSetInternalField("CsMaxY", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsMaxY_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsMaxY_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("CsMinX", new DataSetInternalField("CsMinX", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsMinX_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsMinX_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("CsMinY", new DataSetInternalField("CsMinY", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsMinY_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsMinY_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("CsX", new DataSetInternalField("CsX", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsX_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsX_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("CsY", new DataSetInternalField("CsY", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsY_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CsY_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("CtX", new DataSetInternalField("CtX", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CtX_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CtX_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("CtY", new DataSetInternalField("CtY", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CtY_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_CtY_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Cu", new DataSetInternalField("Cu", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Cu_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Cu_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Fa", new DataSetInternalField("Fa", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Fa_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Fa_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Fv", new DataSetInternalField("Fv", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Fv_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Fv_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Hn", new DataSetInternalField("Hn", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Hn_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Hn_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Kx", new DataSetInternalField("Kx", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Kx_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Kx_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Ky", new DataSetInternalField("Ky", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Ky_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Ky_Description, typeof(Single), Convert.ToSingle(0)));
            // The string entries are declared with typeof(String) and default to String.Empty, so
            // their getters return "" on a fresh row.
            containedFields.Add("RiskCategory", new DataSetInternalField("RiskCategory", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_RiskCategory_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_RiskCategory_Description, typeof(String), String.Empty));
            containedFields.Add("Rx", new DataSetInternalField("Rx", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Rx_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Rx_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Ry", new DataSetInternalField("Ry", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Ry_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Ry_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Sa", new DataSetInternalField("Sa", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Sa_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Sa_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Sd1", new DataSetInternalField("Sd1", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Sd1_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Sd1_Description, typeof(Single), Convert.ToSingle(0)));
            // Name and type follow the same pattern as the entries above; the getter cast only
            // needs the boxed Single default.
            containedFields.Add("SdsUsedX", new DataSetInternalField("SdsUsedX", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_SdsUsedX_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_SdsUsedX_Name, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("SdsUsedY", new DataSetInternalField("SdsUsedY", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_SdsUsedY_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_SdsUsedY_Name, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("SiteClass", new DataSetInternalField("SiteClass", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_SiteClass_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_SiteClass_Description, typeof(String), String.Empty));
            containedFields.Add("Sm1", new DataSetInternalField("Sm1", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Sm1_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Sm1_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Sms", new DataSetInternalField("Sms", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Sms_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Sms_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("SpectrumType", new DataSetInternalField("SpectrumType", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_SpectrumType_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_SpectrumType_Name, typeof(String), String.Empty));
            containedFields.Add("Ss", new DataSetInternalField("Ss", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Ss_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Ss_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("TaX", new DataSetInternalField("TaX", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TaX_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TaX_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("TaY", new DataSetInternalField("TaY", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TaY_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TaY_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("TMaxX", new DataSetInternalField("TMaxX", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TMaxX_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TMaxX_Name, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("TMaxY", new DataSetInternalField("TMaxY", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TMaxY_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TMaxY_Name, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("TUsedX", new DataSetInternalField("TUsedX", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TUsedX_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TUsedX_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("TUsedY", new DataSetInternalField("TUsedY", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TUsedY_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TUsedY_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Tx", new DataSetInternalField("Tx", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Tx_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Tx_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Ty", new DataSetInternalField("Ty", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Ty_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Ty_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Vx", new DataSetInternalField("Vx", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Vx_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Vx_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Vy", new DataSetInternalField("Vy", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Vy_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Vy_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Xx", new DataSetInternalField("Xx", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Xx_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Xx_Description, typeof(Single), Convert.ToSingle(0)));
            containedFields.Add("Xy", new DataSetInternalField("Xy", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Xy_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_Xy_Description, typeof(Single), Convert.ToSingle(0)));
            // TotalWeight is added last; the order of the Add calls matches the order of the
            // assignments in the copy constructor.
            containedFields.Add("TotalWeight", new DataSetInternalField("TotalWeight", ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TotalWeight_Name, ReportingStrings.ReportStrings.ID.Dataset_LGCSiteWideSeismic_TotalWeight_Description, typeof(Single), Convert.ToSingle(0)));
        }

        /// <summary>
        /// Chaining to this() comes first because every setter below indexes containedFields by
        /// key, and those entries exist only after the default constructor has added them. A null
        /// rowToCopy throws NullReferenceException at the first property read.
        /// </summary>
        public LGCSiteWideSeismicRow(LGCSiteWideSeismicRow rowToCopy) : this()
        {
            // A string copy shares the reference, but strings are immutable, so later changes to
            // either row do not affect the other.
            JobID = rowToCopy.JobID;
            // Single values are copied by value and boxed again by the setter, so the two rows
            // hold independent entries.
            CsMaxX = rowToCopy.CsMaxX;
            CsMaxY = rowToCopy.CsMaxY;
            CsMinX = rowToCopy.CsMinX;
            CsMinY = rowToCopy.CsMinY;
            CsX = rowToCopy.CsX;
            CsY = rowToCopy.CsY;
            CtX = rowToCopy.CtX;
            CtY = rowToCopy.CtY;
            Cu = rowToCopy.Cu;
            Fa = rowToCopy.Fa;
            Fv = rowToCopy.Fv;
            Hn = rowToCopy.Hn;
            Kx = rowToCopy.Kx;
            Ky = rowToCopy.Ky;
            // The three remaining string entries are copied the same way as JobID, including a
            // null if the source holds one.
            RiskCategory = rowToCopy.RiskCategory;
            Rx = rowToCopy.Rx;
            Ry = rowToCopy.Ry;
            Sa = rowToCopy.Sa;
            Sd1 = rowToCopy.Sd1;
            SdsUsedX = rowToCopy.SdsUsedX;
            SdsUsedY = rowToCopy.SdsUsedY;
            SiteClass = rowToCopy.SiteClass;
            Sm1 = rowToCopy.Sm1;
            Sms = rowToCopy.Sms;
            SpectrumType = rowToCopy.SpectrumType;
            Ss = rowToCopy.Ss;
            TaX = rowToCopy.TaX;
            TaY = rowToCopy.TaY;
            TMaxX = rowToCopy.TMaxX;
            TMaxY = rowToCopy.TMaxY;
            TUsedX = rowToCopy.TUsedX;
            TUsedY = rowToCopy.TUsedY;
            Tx = rowToCopy.Tx;
            Ty = rowToCopy.Ty;
            Vx = rowToCopy.Vx;
            Vy = rowToCopy.Vy;
            Xx = rowToCopy.Xx;
            Xy = rowToCopy.Xy;
            // With this line all 40 properties are copied, one per entry registered in the default
            // constructor.
            TotalWeight = rowToCopy.TotalWeight;
        }
    }
}

/*
 * Defines the "Plate" reporting dataset as a table type that describes the dataset to the report
 * engine, plus a row type whose values live in a keyed field collection. The table returns fixed
 * metadata, localized display text, a license check and two query parameters. It creates rows
 * either empty through NewRow or as copies through GetNewCopiedRow, and only the copy path adds
 * the new row to the table. Each row's constructor registers every field with its key, heading and
 * description string IDs, declared type and default, and each property reads or writes the Value
 * stored under its own key. The copy constructor first runs the default constructor so that all
 * entries exist, then copies each value except ThisRow, which it points at the new row.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.Structure.Reporting.OfsDataProvider;
using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Reporting.ReportEngine.DataProvider;
using System.Windows;

namespace LormeNix.Structure.Reporting.DataSets
{
    namespace DataSet
    {
        /// <summary>
        /// Report engine table for the "Plate" dataset. It keeps no state of its own, so every
        /// property below recomputes its value on each read; within this class, rows are added to
        /// the table only in GetNewCopiedRow.
        /// </summary>
        public class PlateTable : BaseReportingTable
        {

            /// <summary>
            /// A fixed literal identifier, not localized, unlike the display name, description and
            /// category, which are looked up by string ID each time they are read.
            /// </summary>
            public override string DataSetName
            {
                get
                {
                    return "Plate";
                }
            }

            /// <summary>
            ///     Readonly Display name presented to the user in the gui.
            /// </summary>
            public override string DataSetDisplayName
            {
                get
                {
                    // Resolved through the string table every time the property is read, so the
                    // text is whatever that lookup returns at the moment of the call rather than a
                    // value captured at construction.
                    return ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.STR_PlateTable_DataSetDisplayName);
                }
            }

            /// <summary>
            ///     Readonly description of what an end user will utilize this dataset's data for.
            /// </summary>
            public override string DataSetDescription
            {
                get
                {
                    // Follows the same lookup pattern as the display name, with its own string ID;
                    // a wrong ID is not noticed at construction, because nothing is looked up
                    // until this getter runs.
                    return ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.STR_PlateTable_DataSetDescription);

                }
            }

            /// <summary>
            ///     Readonly Category for this dataset
            /// </summary>
            public override string DataSetCategory
            {
                get
                {
                    // Category text is also looked up on each read rather than stored, so this
                    // dataset's grouping text tracks the string table.
                    return ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.STR_PlateTable_DataSetCategory);

                }
            }

            /// <summary>
            ///     Readonly  Flag indicating wether or not all necessary licencing options are installed to use this dataset.
            /// </summary>
            public override bool ValidLicensing
            {
                get
                {
                    // Builds a one-element array holding the OPTION_WALL_CAD category and returns
                    // whatever the security checker reports for it. The check is repeated on every
                    // read, so the result can change while the table exists; requiring more
                    // options means adding categories to this array.
                    return Daldaren.Security.SecurityChecker.IsOptionSelected(new Daldaren.Security.LicenseCategory[] { Daldaren.Security.LicenseCategory.OPTION_WALL_CAD });
                }
            }

            public override bool IsVisible
            {
                get
                {
                    // Unconditionally visible; visibility here does not depend on ValidLicensing.
                    return true;
                }
            }

            /// <summary>
            /// List of Query parameters that can be set for the table.
            /// </summary>
            public override List<QueryParameterDescriptor> QueryParameters
            {
                get
                {
                    // A new list is built on every read, so a caller that edits the returned list
                    // changes only its own list. Each descriptor takes a key string
                    // ("IncludeWalls", "SortOrder"), then the document text, then the heading; the
                    // row fields below take their string IDs in the opposite order, heading before
                    // document.
                    return new List<QueryParameterDescriptor>()
                    {
                        new QueryParameterDescriptor("IncludeWalls", ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.STR_QueryParameter_IncludeWalls_Document), ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.STR_QueryParameter_IncludeWalls_Heading)),
                        new QueryParameterDescriptor("SortOrder", ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.STR_QueryParameter_SortOrder_Document), ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.STR_QueryParameter_SortOrder_Heading)),
                    };
                }
            }


            /// <summary>
            ///     Constructor
            /// </summary>
            public PlateTable()
            {
            }

            /// <summary>
            ///     Create a new row with unspecified data.
            /// </summary>
            /// <returns>A new PlateRow</returns>
            public override IDataRow NewRow()
            {
                // Returns a row with every field at its constructor default. Unlike
                // GetNewCopiedRow, it does not add the row to this table, so adding it is up to
                // the caller.
                return new PlateRow();
            }

            /// <summary>
            ///     Create a new row with data based on the rowToCopy parameter.
            ///     If the row was not created from the correct IDataRow  type return a null.
            /// </summary>
            /// <param name="rowToCopy"></param>
            /// <returns></returns>
            public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
            {
                // The is test is false both for rows of another type and for null, so either case
                // falls through to the null return without touching the table.
                if (rowToCopy is PlateRow)
                {
                    // The as cast cannot yield null here because the is test has just passed; the
                    // copy constructor then reads every property of the source row.
                    var row = new PlateRow(rowToCopy as PlateRow);
                    // The copy is added to this table before it is returned, so calling this twice
                    // with the same source leaves two separate rows in the table.
                    this.Add(row);
                    return row;
                }
                // Callers must handle null, which signals a source row that is not a PlateRow, or
                // a null source.
                return null;
            }
        }


        /// <summary>
        /// Row for the Plate dataset that also implements the bottom plate view row interface, so
        /// the same object can be passed to code expecting that interface. All values live in the
        /// base class's containedFields collection, under string keys registered in the
        /// constructor.
        /// </summary>
        public class PlateRow : BaseReportingRow, Panel.Elevation.IBottomPlateViewDataRow
        {

            #region Gauranteed Table Data

            /// <summary>
            /// Every property below follows one pattern: the getter casts
            /// containedFields[key].Value to the property type and the setter stores into the same
            /// key. The key string must match the constructor entry exactly, so renaming a field
            /// means changing the getter, the setter and the constructor entry together.
            /// </summary>
            public string JobName
            {
                get
                {
                    // Casting a null Value to string yields null rather than throwing, so string
                    // properties return null if null was stored; the registered default for this
                    // key is string.Empty.
                    return (string)containedFields["JobName"].Value;
                }
                set
                {
                    containedFields["JobName"].Value = value;
                }
            }


            /// <summary>
            /// Empty string by default; set from the source row by the copy constructor like every
            /// other string field.
            /// </summary>
            public string WallName
            {
                get
                {
                    return (string)containedFields["WallName"].Value;
                }
                set
                {
                    containedFields["WallName"].Value = value;
                }
            }

            #endregion Gauranteed Data

            #region IBottomPlateView Members

            /// <summary>
            /// Stored as a plain string; no unit conversion or validation happens anywhere in this
            /// class.
            /// </summary>
            public string MFBaseUnit
            {
                get
                {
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

            /// <summary>
            /// Defaults to an empty array rather than null, so code can enumerate the points of a
            /// fresh row without a null check.
            /// </summary>
            public Point[] BottomPoints
            {
                get
                {
                    return (Point[])containedFields["BottomPoints"].Value;
                }
                set
                {
                    containedFields["BottomPoints"].Value = value;
                }
            }

            /// <summary>
            /// Bool getters unbox the stored object, so it must be a boxed bool: a null Value
            /// throws NullReferenceException and any other type throws InvalidCastException. The
            /// typed setter and the false default satisfy this.
            /// </summary>
            public bool IsTopPlateConnected
            {
                get
                {
                    return (bool)containedFields["IsTopPlateConnected"].Value;
                }
                set
                {
                    containedFields["IsTopPlateConnected"].Value = value;
                }
            }

            public bool IsBottomPlateConnected
            {
                get
                {
                    return (bool)containedFields["IsBottomPlateConnected"].Value;
                }
                set
                {
                    containedFields["IsBottomPlateConnected"].Value = value;
                }
            }

            /// <summary>
            /// Typed as object so the row does not pin a member type enum; the constructor default
            /// is Daldaren.Member.MemberType.MTReserved12.
            /// </summary>
            public object PartTypeEnum
            {
                get
                {
                    return containedFields["PartTypeEnum"].Value;
                }
                set
                {
                    containedFields["PartTypeEnum"].Value = value;
                }
            }

            /// <summary>
            /// Label text and its location are two independent fields; setting one does not change
            /// the other.
            /// </summary>
            public string BottomPlateWallLabel
            {
                get
                {
                    return (string)containedFields["BottomPlateWallLabel"].Value;
                }
                set
                {
                    containedFields["BottomPlateWallLabel"].Value = value;
                }
            }

            /// <summary>
            /// Point is a value type, so the getter unboxes a separate Point on each read; changing
            /// X or Y on the returned value does not alter the stored field, and a new value has to
            /// be assigned through the setter.
            /// </summary>
            public Point BottomPlateWallLabelLocation
            {
                get
                {
                    return (Point)containedFields["BottomPlateWallLabelLocation"].Value;
                }
                set
                {
                    containedFields["BottomPlateWallLabelLocation"].Value = value;
                }
            }

            /// <summary>
            /// Empty string by default; nothing in this class checks it against any list of levels.
            /// </summary>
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
                    return (string)containedFields["BundleName"].Value;
                }
                set
                {
                    containedFields["BundleName"].Value = value;
                }
            }

            /// <summary>
            /// Held as a string, not a number, so bundle member numbers are not parsed, validated
            /// or ordered numerically in this class.
            /// </summary>
            public string BundleMemberNumber
            {
                get
                {
                    return (string)containedFields["BundleMemberNumber"].Value;
                }
                set
                {
                    containedFields["BundleMemberNumber"].Value = value;
                }
            }

            /// <summary>
            /// Self-reference field: the constructor registers this row as its value, so on a fresh
            /// row ThisRow returns the row itself.
            /// </summary>
            public IDataRow ThisRow
            {
                get
                {
                    return (IDataRow)containedFields["ThisRow"].Value;
                }
                set
                {
                    containedFields["ThisRow"].Value = value;
                }
            }

            #endregion // IBottomPlateView

            #region IBottomPlateViewData Members

            public string WallTypeName
            {
                get
                {
                    return (string)containedFields["WallTypeName"].Value;
                }
                set
                {
                    containedFields["WallTypeName"].Value = value;
                }
            }

            /// <summary>
            /// The key and the property are both spelled WallIslRaked; keep that spelling identical
            /// in the getter, setter and constructor entry, or lookups under the key will not
            /// match.
            /// </summary>
            public bool WallIslRaked
            {
                get
                {
                    return (bool)containedFields["WallIslRaked"].Value;
                }
                set
                {
                    containedFields["WallIslRaked"].Value = value;
                }
            }

            /// <summary>
            /// Float getters unbox, so the stored object must be exactly a boxed float. The 0.0f
            /// defaults satisfy this, while a default written as 0 or 0.0 would box an int or a
            /// double and the first read would throw InvalidCastException.
            /// </summary>
            public float WallFirstStudLoc
            {
                get
                {
                    return (float)containedFields["WallFirstStudLoc"].Value;
                }
                set
                {
                    containedFields["WallFirstStudLoc"].Value = value;
                }
            }

            public float WallStudSpacing
            {
                get
                {
                    return (float)containedFields["WallStudSpacing"].Value;
                }
                set
                {
                    containedFields["WallStudSpacing"].Value = value;
                }
            }

            public float WallStudHeight
            {
                get
                {
                    return (float)containedFields["WallStudHeight"].Value;
                }
                set
                {
                    containedFields["WallStudHeight"].Value = value;
                }
            }

            public string WallPrimarySheathingMaterial
            {
                get
                {
                    return (string)containedFields["WallPrimarySheathingMaterial"].Value;
                }
                set
                {
                    containedFields["WallPrimarySheathingMaterial"].Value = value;
                }
            }

            /// <summary>
            /// The four sheathing holdback fields, top, bottom, left and right, are separate
            /// entries that each default to 0.0f; nothing here relates them to each other or to the
            /// stud height.
            /// </summary>
            public float WallSheathingTopHoldback
            {
                get
                {
                    return (float)containedFields["WallSheathingTopHoldback"].Value;
                }
                set
                {
                    containedFields["WallSheathingTopHoldback"].Value = value;
                }
            }

            public float WallSheathingBottomHoldback
            {
                get
                {
                    return (float)containedFields["WallSheathingBottomHoldback"].Value;
                }
                set
                {
                    containedFields["WallSheathingBottomHoldback"].Value = value;
                }
            }

            public float WallSheathingLeftHoldback
            {
                get
                {
                    return (float)containedFields["WallSheathingLeftHoldback"].Value;
                }
                set
                {
                    containedFields["WallSheathingLeftHoldback"].Value = value;
                }
            }

            public float WallSheathingRightHoldback
            {
                get
                {
                    return (float)containedFields["WallSheathingRightHoldback"].Value;
                }
                set
                {
                    containedFields["WallSheathingRightHoldback"].Value = value;
                }
            }

            public string MemberMaterial
            {
                get
                {
                    return (string)containedFields["MemberMaterial"].Value;
                }
                set
                {
                    containedFields["MemberMaterial"].Value = value;
                }
            }

            /// <summary>
            /// Stored as a float with no unit recorded in the row itself.
            /// </summary>
            public float MemberLength
            {
                get
                {
                    return (float)containedFields["MemberLength"].Value;
                }
                set
                {
                    containedFields["MemberLength"].Value = value;
                }
            }

            /// <summary>
            /// Bevel and miter values are strings, so this class does not range-check or parse
            /// them.
            /// </summary>
            public string MemberLeftBevel
            {
                get
                {
                    return (string)containedFields["MemberLeftBevel"].Value;
                }
                set
                {
                    containedFields["MemberLeftBevel"].Value = value;
                }
            }

            public string MemberRightBevel
            {
                get
                {
                    return (string)containedFields["MemberRightBevel"].Value;
                }
                set
                {
                    containedFields["MemberRightBevel"].Value = value;
                }
            }

            public string MemberLeftMiter
            {
                get
                {
                    return (string)containedFields["MemberLeftMiter"].Value;
                }
                set
                {
                    containedFields["MemberLeftMiter"].Value = value;
                }
            }

            public string MemberRightMiter
            {
                get
                {
                    return (string)containedFields["MemberRightMiter"].Value;
                }
                set
                {
                    containedFields["MemberRightMiter"].Value = value;
                }
            }

            public float MemberHoldback
            {
                get
                {
                    return (float)containedFields["MemberHoldback"].Value;
                }
                set
                {
                    containedFields["MemberHoldback"].Value = value;
                }
            }

            /// <summary>
            /// Plain bool flag defaulting to false; it is not derived from MemberTypeName or
            /// PartTypeEnum in this class.
            /// </summary>
            public bool MemberIsPlate
            {
                get
                {
                    return (bool)containedFields["MemberIsPlate"].Value;
                }
                set
                {
                    containedFields["MemberIsPlate"].Value = value;
                }
            }

            public string MemberTypeName
            {
                get
                {
                    return (string)containedFields["MemberTypeName"].Value;
                }
                set
                {
                    containedFields["MemberTypeName"].Value = value;
                }
            }

            /// <summary>
            /// Defaults to string.Empty, like the primary sheathing material, and is copied
            /// independently of it.
            /// </summary>
            public string WallSecondarySheathingMaterial
            {
                get
                {
                    return (string)containedFields["WallSecondarySheathingMaterial"].Value;
                }

                set
                {
                    containedFields["WallSecondarySheathingMaterial"].Value = value;
                }
            }

            /// <summary>
            /// Returned uncast as object, so callers must check its runtime type before casting.
            /// </summary>
            public object WallObj
            {
                get
                {
                    return containedFields["WallObj"].Value;
                }

                set
                {
                    containedFields["WallObj"].Value = value;
                }
            }

            /// <summary>
            /// Defaults to false; like MemberIsPlate it is a stored flag, not a value computed from
            /// other fields.
            /// </summary>
            public bool MemberIsVertical
            {
                get
                {
                    return (bool)containedFields["MemberIsVertical"].Value;
                }

                set
                {
                    containedFields["MemberIsVertical"].Value = value;
                }
            }

            #endregion // IBottomPlateViewData

            /// <summary>
            ///     Panel Design unique identifier
            /// </summary>
            public string PanelUniqueID
            {
                // Lies outside the interface regions but is stored the same way; a row that is
                // never filled in has an empty identifier rather than null.
                get
                {
                    return (string)containedFields["PanelUniqueID"].Value;
                }
                set
                {
                    containedFields["PanelUniqueID"].Value = value;
                }
            }

            /// <summary>
            ///     Bundle unique identifier
            /// </summary>
            public string BundleUniqueID
            {
                // Empty by default, and independent of BundleName; the two are separate fields and
                // neither is derived from the other.
                get
                {
                    return (string)containedFields["BundleUniqueID"].Value;
                }
                set
                {
                    containedFields["BundleUniqueID"].Value = value;
                }
            }

            /// <summary>
            /// table should call this as part of the NewRow function to add the set of fields this dataset supports.
            /// </summary>
            public PlateRow()
            {
                // Each entry passes the key, heading string ID, description string ID, declared
                // type and default. The key appears twice, as the collection key and as the
                // field's first argument, and the two are identical in every entry. JobName takes
                // its text from the STR_JobID_Label IDs.
                containedFields.Add("JobName", new DataSetInternalField("JobName", ReportingStrings.ReportStrings.ID.STR_JobID_Label_Heading, ReportingStrings.ReportStrings.ID.STR_JobID_Label_Document, typeof(string), string.Empty));
                containedFields.Add("WallName", new DataSetInternalField("WallName", ReportingStrings.ReportStrings.ID.STR_WallName_Label_Heading, ReportingStrings.ReportStrings.ID.STR_WallName_Label_Document, typeof(string), string.Empty));

                containedFields.Add("MFBaseUnit", new DataSetInternalField("MFBaseUnit", ReportingStrings.ReportStrings.ID.STR_MFBaseUnit_Heading, ReportingStrings.ReportStrings.ID.STR_MFBaseUnit_Document, typeof(string), string.Empty));
                containedFields.Add("MFRefUnit", new DataSetInternalField("MFRefUnit", ReportingStrings.ReportStrings.ID.STR_MFRefUnit_Heading, ReportingStrings.ReportStrings.ID.STR_MFRefUnit_Document, typeof(string), string.Empty));
                // The runtime type of each default must match its getter's cast: an empty Point[]
                // here, new Point(0, 0) for the label location, false for bools and 0.0f for
                // floats.
                containedFields.Add("BottomPoints", new DataSetInternalField("BottomPoints", ReportingStrings.ReportStrings.ID.STR_BottomPoints_Heading, ReportingStrings.ReportStrings.ID.STR_BottomPoints_Document, typeof(Point[]), new Point[] { }));
                containedFields.Add("IsTopPlateConnected", new DataSetInternalField("IsTopPlateConnected", ReportingStrings.ReportStrings.ID.STR_IsTopPlateConnected_Heading, ReportingStrings.ReportStrings.ID.STR_IsTopPlateConnected_Document, typeof(bool), false));
                containedFields.Add("IsBottomPlateConnected", new DataSetInternalField("IsBottomPlateConnected", ReportingStrings.ReportStrings.ID.STR_IsBottomPlateConnected_Heading, ReportingStrings.ReportStrings.ID.STR_IsBottomPlateConnected_Document, typeof(bool), false));
                containedFields.Add("PartTypeEnum", new DataSetInternalField("PartTypeEnum", ReportingStrings.ReportStrings.ID.STR_PartTypeEnum_Heading, ReportingStrings.ReportStrings.ID.STR_PartTypeEnum_Document, typeof(object), Daldaren.Member.MemberType.MTReserved12));
                containedFields.Add("BottomPlateWallLabel", new DataSetInternalField("BottomPlateWallLabel", ReportingStrings.ReportStrings.ID.STR_BottomPlateWallLabel_Heading, ReportingStrings.ReportStrings.ID.STR_BottomPlateWallLabel_Document, typeof(string), string.Empty));
                containedFields.Add("BottomPlateWallLabelLocation", new DataSetInternalField("BottomPlateWallLabelLocation", ReportingStrings.ReportStrings.ID.STR_BottomPlateWallLabelLocation_Heading, ReportingStrings.ReportStrings.ID.STR_BottomPlateWallLabelLocation_Document, typeof(Point), new Point(0, 0)));
                containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportingStrings.ReportStrings.ID.STR_LevelName_Heading, ReportingStrings.ReportStrings.ID.STR_LevelName_Document, typeof(string), string.Empty));
                containedFields.Add("BundleName", new DataSetInternalField("BundleName", ReportingStrings.ReportStrings.ID.STR_BundleName_Heading, ReportingStrings.ReportStrings.ID.STR_BundleName_Document, typeof(string), string.Empty));
                containedFields.Add("BundleMemberNumber", new DataSetInternalField("BundleMemberNumber", ReportingStrings.ReportStrings.ID.STR_BundleMemberNumber_Heading, ReportingStrings.ReportStrings.ID.STR_BundleMemberNumber_Document, typeof(string), string.Empty));
                // Registers the row itself as the ThisRow value, so every new row starts out
                // referring to itself; this is the only entry that takes the extra false argument.
                containedFields.Add("ThisRow", new DataSetInternalField("ThisRow", ReportingStrings.ReportStrings.ID.STR_ThisRow_Heading, ReportingStrings.ReportStrings.ID.STR_ThisRow_Document, typeof(IDataRow), this, false));
                containedFields.Add("WallTypeName", new DataSetInternalField("WallTypeName", ReportingStrings.ReportStrings.ID.STR_WallTypeName_Heading, ReportingStrings.ReportStrings.ID.STR_WallTypeName_Document, typeof(string), string.Empty));
                containedFields.Add("WallIslRaked", new DataSetInternalField("WallIslRaked", ReportingStrings.ReportStrings.ID.STR_WallIslRaked_Heading, ReportingStrings.ReportStrings.ID.STR_WallIslRaked_Document, typeof(bool), false));
                containedFields.Add("WallFirstStudLoc", new DataSetInternalField("WallFirstStudLoc", ReportingStrings.ReportStrings.ID.STR_WallFirstStudLoc_Heading, ReportingStrings.ReportStrings.ID.STR_WallFirstStudLoc_Document, typeof(float), 0.0f));
                containedFields.Add("WallStudSpacing", new DataSetInternalField("WallStudSpacing", ReportingStrings.ReportStrings.ID.STR_WallStudSpacing_Heading, ReportingStrings.ReportStrings.ID.STR_WallStudSpacing_Document, typeof(float), 0.0f));
                containedFields.Add("WallStudHeight", new DataSetInternalField("WallStudHeight", ReportingStrings.ReportStrings.ID.STR_WallStudHeight_Heading, ReportingStrings.ReportStrings.ID.STR_WallStudHeight_Document, typeof(float), 0.0f));
                containedFields.Add("WallPrimarySheathingMaterial", new DataSetInternalField("WallPrimarySheathingMaterial", ReportingStrings.ReportStrings.ID.STR_WallPrimarySheathingMaterial_Heading, ReportingStrings.ReportStrings.ID.STR_WallPrimarySheathingMaterial_Document, typeof(string), string.Empty));
                containedFields.Add("WallSheathingTopHoldback", new DataSetInternalField("WallSheathingTopHoldback", ReportingStrings.ReportStrings.ID.STR_WallSheathingTopHoldback_Heading, ReportingStrings.ReportStrings.ID.STR_WallSheathingTopHoldback_Document, typeof(float), 0.0f));
                containedFields.Add("WallSheathingBottomHoldback", new DataSetInternalField("WallSheathingBottomHoldback", ReportingStrings.ReportStrings.ID.STR_WallSheathingBottomHoldback_Heading, ReportingStrings.ReportStrings.ID.STR_WallSheathingBottomHoldback_Document, typeof(float), 0.0f));
                containedFields.Add("WallSheathingLeftHoldback", new DataSetInternalField("WallSheathingLeftHoldback", ReportingStrings.ReportStrings.ID.STR_WallSheathingLeftHoldback_Heading, ReportingStrings.ReportStrings.ID.STR_WallSheathingLeftHoldback_Document, typeof(float), 0.0f));
                containedFields.Add("WallSheathingRightHoldback", new DataSetInternalField("WallSheathingRightHoldback", ReportingStrings.ReportStrings.ID.STR_WallSheathingRightHoldback_Heading, ReportingStrings.ReportStrings.ID.STR_WallSheathingRightHoldback_Document, typeof(float), 0.0f));
                containedFields.Add("MemberMaterial", new DataSetInternalField("MemberMaterial", ReportingStrings.ReportStrings.ID.STR_MemberMaterial_Heading, ReportingStrings.ReportStrings.ID.STR_MemberMaterial_Document, typeof(string), string.Empty));
                containedFields.Add("MemberLength", new DataSetInternalField("MemberLength", ReportingStrings.ReportStrings.ID.STR_MemberLength_Heading, ReportingStrings.ReportStrings.ID.STR_MemberLength_Document, typeof(float), 0.0f));
                containedFields.Add("MemberLeftBevel", new DataSetInternalField("MemberLeftBevel", ReportingStrings.ReportStrings.ID.STR_MemberLeftBevel_Heading, ReportingStrings.ReportStrings.ID.STR_MemberLeftBevel_Document, typeof(string), string.Empty));
                containedFields.Add("MemberRightBevel", new DataSetInternalField("MemberRightBevel", ReportingStrings.ReportStrings.ID.STR_MemberRightBevel_Heading, ReportingStrings.ReportStrings.ID.STR_MemberRightBevel_Document, typeof(string), string.Empty));
                containedFields.Add("MemberLeftMiter", new DataSetInternalField("MemberLeftMiter", ReportingStrings.ReportStrings.ID.STR_MemberLeftMiter_Heading, ReportingStrings.ReportStrings.ID.STR_MemberLeftMiter_Document, typeof(string), string.Empty));
                containedFields.Add("MemberRightMiter", new DataSetInternalField("MemberRightMiter", ReportingStrings.ReportStrings.ID.STR_MemberRightMiter_Heading, ReportingStrings.ReportStrings.ID.STR_MemberRightMiter_Document, typeof(string), string.Empty));
                containedFields.Add("MemberHoldback", new DataSetInternalField("MemberHoldback", ReportingStrings.ReportStrings.ID.STR_MemberHoldback_Heading, ReportingStrings.ReportStrings.ID.STR_MemberHoldback_Document, typeof(float), 0.0f));
                containedFields.Add("MemberIsPlate", new DataSetInternalField("MemberIsPlate", ReportingStrings.ReportStrings.ID.STR_MemberIsPlate_Heading, ReportingStrings.ReportStrings.ID.STR_MemberIsPlate_Document, typeof(bool), false));
                containedFields.Add("MemberTypeName", new DataSetInternalField("MemberTypeName", ReportingStrings.ReportStrings.ID.STR_MemberTypeName_Heading, ReportingStrings.ReportStrings.ID.STR_MemberTypeName_Document, typeof(string), string.Empty));
                containedFields.Add("WallSecondarySheathingMaterial", new DataSetInternalField("WallSecondarySheathingMaterial", ReportingStrings.ReportStrings.ID.STR_WallSecondarySheathingMaterial_Heading, ReportingStrings.ReportStrings.ID.STR_WallSecondarySheathingMaterial_Document, typeof(string), string.Empty));
                // Although declared as object, WallObj defaults to string.Empty, so its getter on
                // a fresh row returns an empty string rather than null.
                containedFields.Add("WallObj", new DataSetInternalField("WallObj", ReportingStrings.ReportStrings.ID.STR_WallObj_Heading, ReportingStrings.ReportStrings.ID.STR_WallObj_Document, typeof(object), string.Empty));
                containedFields.Add("MemberIsVertical", new DataSetInternalField("MemberIsVertical", ReportingStrings.ReportStrings.ID.STR_MemberIsVertical_Heading, ReportingStrings.ReportStrings.ID.STR_MemberIsVertical_Document, typeof(bool), false));
                containedFields.Add("PanelUniqueID", new DataSetInternalField("PanelUniqueID", ReportingStrings.ReportStrings.ID.STR_PanelUniqueID_Heading, ReportingStrings.ReportStrings.ID.STR_PanelUniqueID_Document, typeof(string), string.Empty));
                // Every key used by a property must be added here; the copy constructor calls
                // this() and then assigns through the property setters, which look up these
                // entries by key.
                containedFields.Add("BundleUniqueID", new DataSetInternalField("BundleUniqueID", ReportingStrings.ReportStrings.ID.STR_BundleUniqueID_Heading, ReportingStrings.ReportStrings.ID.STR_BundleUniqueID_Document, typeof(string), string.Empty));
            }


            /// <summary>
            /// The : this() call runs first, so every entry exists with its default before any
            /// setter runs; each property is then assigned from the source. A null rowToCopy throws
            /// NullReferenceException at the first read, but GetNewCopiedRow never passes null.
            /// </summary>
            public PlateRow(PlateRow rowToCopy)
                : this()
            {
                JobName = rowToCopy.JobName;
                WallName = rowToCopy.WallName;
                MFBaseUnit = rowToCopy.MFBaseUnit;
                MFRefUnit = rowToCopy.MFRefUnit;
                BottomPoints = rowToCopy.BottomPoints;
                IsTopPlateConnected = rowToCopy.IsTopPlateConnected;
                IsBottomPlateConnected = rowToCopy.IsBottomPlateConnected;
                PartTypeEnum = rowToCopy.PartTypeEnum;
                BottomPlateWallLabel = rowToCopy.BottomPlateWallLabel;
                BottomPlateWallLabelLocation = rowToCopy.BottomPlateWallLabelLocation;
                LevelName = rowToCopy.LevelName;
                BundleName = rowToCopy.BundleName;
                BundleMemberNumber = rowToCopy.BundleMemberNumber;
                // ThisRow is not taken from the source; it is set to the new row so the copy
                // refers to itself, not to the row it was copied from.
                ThisRow = this;
                WallTypeName = rowToCopy.WallTypeName;
                WallIslRaked = rowToCopy.WallIslRaked;
                WallFirstStudLoc = rowToCopy.WallFirstStudLoc;
                WallStudSpacing = rowToCopy.WallStudSpacing;
                WallStudHeight = rowToCopy.WallStudHeight;
                WallPrimarySheathingMaterial = rowToCopy.WallPrimarySheathingMaterial;
                WallSheathingTopHoldback = rowToCopy.WallSheathingTopHoldback;
                WallSheathingBottomHoldback = rowToCopy.WallSheathingBottomHoldback;
                WallSheathingLeftHoldback = rowToCopy.WallSheathingLeftHoldback;
                WallSheathingRightHoldback = rowToCopy.WallSheathingRightHoldback;
                MemberMaterial = rowToCopy.MemberMaterial;
                MemberLength = rowToCopy.MemberLength;
                MemberLeftBevel = rowToCopy.MemberLeftBevel;
                MemberRightBevel = rowToCopy.MemberRightBevel;
                MemberLeftMiter = rowToCopy.MemberLeftMiter;
                MemberRightMiter = rowToCopy.MemberRightMiter;
                MemberHoldback = rowToCopy.MemberHoldback;
                MemberIsPlate = rowToCopy.MemberIsPlate;
                MemberTypeName = rowToCopy.MemberTypeName;
                WallSecondarySheathingMaterial = rowToCopy.WallSecondarySheathingMaterial;
                WallObj = rowToCopy.WallObj;
                MemberIsVertical = rowToCopy.MemberIsVertical;
                PanelUniqueID = rowToCopy.PanelUniqueID;
                // A field added to the constructor and given a property must also be assigned
                // here, or copies keep its constructor default instead of the source row's value.
                BundleUniqueID = rowToCopy.BundleUniqueID;
            }

        }
    }
}

/*
 * Defines the HoleMaster report data set and its row type. The table exposes a fixed data-set
 * name, and looks up its display name, description and category through ReportStrings on each
 * read. It always reports itself as licensed and visible and offers no query parameters. It can
 * build a blank row, or copy an existing hole row and add that copy to itself. The row keeps ten
 * columns in the inherited containedFields collection, registered in its parameterless constructor
 * and accessed through typed properties.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Interface;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utility;
using DaldaRen.MSLibrary.Wrappers;
using System;
using System.Collections.Generic;
using Daldaren;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Table descriptor and row factory for hole records.
    /// </summary>
    public class HoleMasterTable : BaseReportingTable
    {
        public override string DataSetName
        {
            // A fixed, non-localized identifier, unlike the display name, description and
            // category, which are looked up through ReportStrings on each read.
            get { return "HoleMaster"; }
        }

        public override string DataSetDisplayName
        {
            get { return ReportStrings.Text(ReportStrings.ID.DocID_Report_G2_HoleMasterTable); }
        }

        public override string DataSetDescription
        {
            get { return ReportStrings.Text(ReportStrings.ID.DocID_Report_G2_HoleMasterTable_Desc); }
        }

        public override string DataSetCategory
        {
            get { return ReportStrings.Text(ReportStrings.ID.DocID_Report_G2_Category_Members); }
        }

        /// <summary>
        /// Always true: this data set applies no licensing condition, and IsVisible below likewise
        /// never hides it.
        /// </summary>
        public override bool ValidLicensing
        {
            get { return true; }
        }

        public override bool IsVisible
        {
            get 
            {
                return true;
            }
        }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            get
            {
                // A new empty list is built on each read, so anything a caller adds to it is not
                // kept by the table.
                return new List<QueryParameterDescriptor>();
            }
        }

        public HoleMasterTable()
        {

        }

        /// <summary>
        /// Returns a blank row with every column at its default, but does not add it to the table,
        /// unlike GetNewCopiedRow.
        /// </summary>
        public override IDataRow NewRow()
        {
            return new HoleMasterRow();
        }

        /// <summary>
        /// Copies only HoleMasterRow instances. For any other row type, or for null (where the is
        /// test is false), it returns null and adds nothing. A successful copy is added to this
        /// table before it is returned.
        /// </summary>
        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            if (rowToCopy is HoleMasterRow)
            {
                var newRow = new HoleMasterRow(rowToCopy as HoleMasterRow);
                Add(newRow);
                return newRow;
            }

            return null;
        }
    }

    /// <summary>
    /// One hole record: its size, its position from the left and bottom, its name and type text,
    /// consolidation counters, and the IDs of its parent and reference unit.
    /// </summary>
    public class HoleMasterRow : BaseReportingRow
    {
        #region Column Properties
        /// <summary>
        /// The unboxing cast needs exactly a boxed int; the seeded (int)0 and the int setter keep
        /// that true.
        /// </summary>
        public int HoleConsolidation
        {
            get { return (int)containedFields["HoleConsolidation"].Value; }
            set { containedFields["HoleConsolidation"].Value = value; }
        }

        public float Height
        {
            get { return (float)containedFields["Height"].Value; }
            set { containedFields["Height"].Value = value; }
        }

        public float LocationFromBottom
        {
            get { return (float)containedFields["LocationFromBottom"].Value; }
            set { containedFields["LocationFromBottom"].Value = value; }
        }

        public float LocationFromLeft
        {
            get { return (float)containedFields["LocationFromLeft"].Value; }
            set { containedFields["LocationFromLeft"].Value = value; }
        }

        public string Name
        {
            get { return (string)containedFields["Name"].Value; }
            set { containedFields["Name"].Value = value; }
        }

        /// <summary>
        /// Stored as plain text, not as an enum, so no enum unboxing is involved.
        /// </summary>
        public string Type
        {
            get { return (string)containedFields["Type"].Value; }
            set { containedFields["Type"].Value = value; }
        }        

        public float Width
        {
            get { return (float)containedFields["Width"].Value; }
            set { containedFields["Width"].Value = value; }
        }        

        /// <summary>
        /// ParentID and MFRefUnitID are seeded with Guid values, so reading them on a fresh row
        /// never unboxes null.
        /// </summary>
        public Guid ParentID
        {
            get { return (Guid)containedFields["ParentID"].Value; }
            set { containedFields["ParentID"].Value = value; }
        }

        public int MemberHoleConsolidation
        {
            get { return (int)containedFields["MemberHoleConsolidation"].Value; }
            set { containedFields["MemberHoleConsolidation"].Value = value; }
        }

        public Guid MFRefUnitID
        {
            get { return (Guid)containedFields["MFRefUnitID"].Value; }
            set { containedFields["MFRefUnitID"].Value = value; }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Keys match the property names, but the string IDs use hole-specific names; for example,
        /// the Height key is shown through the HoleHeight name and description IDs. Every default
        /// is already of its declared type, so no getter fails on a fresh row.
        /// </summary>
        public HoleMasterRow()
        {
            containedFields.Add("HoleConsolidation", new DataSetInternalField("HoleConsolidation", ReportStrings.ID.DocID_Reporting_Fields_HoleConsolidation, ReportStrings.ID.DocID_Reporting_Fields_HoleConsolidation_desc, typeof(int), (int)0));
            containedFields.Add("Height", new DataSetInternalField("Height", ReportStrings.ID.DocID_Reporting_Fields_HoleHeight, ReportStrings.ID.DocID_Reporting_Fields_HoleHeight_desc, typeof(float), (float)0));
            containedFields.Add("LocationFromBottom", new DataSetInternalField("LocationFromBottom", ReportStrings.ID.DocID_Reporting_Fields_HoleLocationBottom, ReportStrings.ID.DocID_Reporting_Fields_HoleLocationBottom_desc, typeof(float), (float)0));
            containedFields.Add("LocationFromLeft", new DataSetInternalField("LocationFromLeft", ReportStrings.ID.DocID_Reporting_Fields_HoleLocationLeft, ReportStrings.ID.DocID_Reporting_Fields_HoleLocationLeft_desc, typeof(float), (float)0));
            containedFields.Add("Name", new DataSetInternalField("Name", ReportStrings.ID.DocID_Reporting_Fields_HoleName, ReportStrings.ID.DocID_Reporting_Fields_HoleName_desc, typeof(string), string.Empty));
            containedFields.Add("Type", new DataSetInternalField("Type", ReportStrings.ID.DocID_Reporting_Fields_HoleType, ReportStrings.ID.DocID_Reporting_Fields_HoleType_desc, typeof(string), string.Empty));            
            containedFields.Add("Width", new DataSetInternalField("Width", ReportStrings.ID.DocID_Reporting_Fields_HoleWidth, ReportStrings.ID.DocID_Reporting_Fields_HoleWidth_desc, typeof(float), (float)0));            
            containedFields.Add("ParentID", new DataSetInternalField("ParentID", ReportStrings.ID.DocID_Reporting_Fields_HoleParentID, ReportStrings.ID.DocID_Reporting_Fields_HoleParentID_desc, typeof(Guid), Guid.Empty));
            containedFields.Add("MemberHoleConsolidation", new DataSetInternalField("MemberHoleConsolidation", ReportStrings.ID.DocID_Reporting_Fields_MemberHoleConsolidation, ReportStrings.ID.DocID_Reporting_Fields_MemberHoleConsolidation_desc, typeof(int), (int)0));
            containedFields.Add("MFRefUnitID", new DataSetInternalField("MFRefUnitID", ReportStrings.ID.DocID_Reporting_Fields_HoleMFRefUnitId, ReportStrings.ID.DocID_Reporting_Fields_HoleMFRefUnitId_desc, typeof(Guid), Guid.Empty));
        }

        /// <summary>
        /// Runs this() so that all ten entries exist, then copies each column through the
        /// properties. Every column is a value type or a string, so the copy shares no mutable
        /// state with the source. A null rowToCopy throws NullReferenceException on the first read.
        /// A column added to the parameterless constructor must also be copied here, or it keeps
        /// its default in the copy.
        /// </summary>
        public HoleMasterRow(HoleMasterRow rowToCopy) : this()
        {
            this.HoleConsolidation = rowToCopy.HoleConsolidation;
            this.Height = rowToCopy.Height;
            this.LocationFromBottom = rowToCopy.LocationFromBottom;
            this.LocationFromLeft = rowToCopy.LocationFromLeft;
            this.Name = rowToCopy.Name;
            this.Type = rowToCopy.Type;            
            this.Width = rowToCopy.Width;
            this.ParentID = rowToCopy.ParentID;
            this.MemberHoleConsolidation = rowToCopy.MemberHoleConsolidation;
            this.MFRefUnitID = rowToCopy.MFRefUnitID;
        }

        #endregion
    }
}

/*
 * Builds the BearingInfo report data set, whose rows carry a truss GUID, an order number,
 * location, width, support member text, reaction and uplift. The table creates blank rows through
 * NewRow and clones rows through GetNewCopiedRow, and it supplies its name, text, licensing check
 * and visibility as overridden properties. Each row keeps its values in the inherited
 * containedFields collection, which the parameterless row constructor fills with typed defaults,
 * and the typed properties read and write those entries by name.
 */
using System;
using System.Collections.Generic;

using Daldaren.Security;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;


namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class BearingInfoTable : BaseReportingTable
    {
        // Constructors -------------------------------------------------------

        public BearingInfoTable() { }


        // Public access ------------------------------------------------------
        public override IDataRow NewRow()
        {
            // Returns a blank row with every field at its default; unlike GetNewCopiedRow, it does
            // not call Add, so putting the row into the table is left to the caller.
            return new BearingInfoRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Any other row type yields null and adds nothing; a null argument also lands there,
            // because the is test is false for null.
            if (rowToCopy is BearingInfoRow)
            {
                BearingInfoRow newRow = new BearingInfoRow(rowToCopy as BearingInfoRow);
                // The copy goes to the inherited Add before it is returned, so each successful
                // call both builds the row and adds it.
                Add(newRow);
                return newRow;
            }
            return null;
        }

        public override String DataSetName
        {
            get
            {
                // A fixed identifier, unlike the display name, description and category below,
                // which are looked up by ID through ReportStrings.Text.
                return "BearingInfo";
            }
        }


        public override String DataSetDisplayName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.BearingInfo_Title);
            }
        }

        public override String DataSetDescription
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.BearingInfo_Description);
            }
        }

        public override String DataSetCategory
        {
            get
            {                
                return ReportStrings.Text(ReportStrings.ID.BearingInfo_Category);
            }
        }

        public override Boolean ValidLicensing
        {
            get
            {
                return SecurityChecker.IsStructure;
            }
        }

        public override Boolean IsVisible
        {
            get { return true; }
        }

        public override List<QueryParameterDescriptor> QueryParameters
        {
            // A new empty list on every read: this data set offers no query parameters, and a
            // caller changing the list does not affect later reads.
            get { return new List<QueryParameterDescriptor>(); }
        }
    }

    public class BearingInfoRow : BaseReportingRow
    {
        // Constructors -------------------------------------------------------

        public BearingInfoRow()
        {
            // Each key matches the name the properties below index with, and the default's runtime
            // type must match the property's cast (for example 0.0f for the float fields), since
            // unboxing a boxed double as float throws InvalidCastException.
            containedFields.Add("TrussID", new DataSetInternalField("TrussID", ReportStrings.ID.BearingInfo_TrussID, ReportStrings.ID.BearingInfo_TrussID_Description, typeof(System.Guid), System.Guid.Empty));
            containedFields.Add("Order", new DataSetInternalField("Order", ReportStrings.ID.BearingInfo_Order, ReportStrings.ID.BearingInfo_Order_Description, typeof(Int32), -1));
            containedFields.Add("Location", new DataSetInternalField("Location", ReportStrings.ID.BearingInfo_Location, ReportStrings.ID.BearingInfo_Location_Description, typeof(float), 0.0f));
            containedFields.Add("Width", new DataSetInternalField("Width", ReportStrings.ID.BearingInfo_Width, ReportStrings.ID.BearingInfo_Width_Description, typeof(float), 0.0f));
            containedFields.Add("SupportMember", new DataSetInternalField("SupportMember", ReportStrings.ID.BearingInfo_SupportMember, ReportStrings.ID.BearingInfo_SupportMember_Description, typeof(String), String.Empty));
            containedFields.Add("Reaction", new DataSetInternalField("Reaction", ReportStrings.ID.BearingInfo_Reaction, ReportStrings.ID.BearingInfo_Reaction_Description, typeof(float), 0.0f));
            containedFields.Add("Uplift", new DataSetInternalField("Uplift", ReportStrings.ID.BearingInfo_Uplift, ReportStrings.ID.BearingInfo_Uplift_Description, typeof(float), 0.0f));
        }

        // The "copy constructor"
        public BearingInfoRow(BearingInfoRow rowToCopy)
            : this()
        {
            // Runs after this(), which creates every entry the setters look up by name; without
            // that chaining there would be nothing to assign to. A null rowToCopy throws
            // NullReferenceException here.
            TrussID = rowToCopy.TrussID;
            Order = rowToCopy.Order;
            Location = rowToCopy.Location;
            Width = rowToCopy.Width;
            // SupportMember is a string, so both rows end up sharing the same immutable string
            // object.
            SupportMember = rowToCopy.SupportMember;
            Reaction = rowToCopy.Reaction;
            Uplift = rowToCopy.Uplift;
        }

        // Public access ------------------------------------------------------

        public System.Guid TrussID
        {
            // Unboxes the stored object; if some other type was written into this entry directly
            // rather than through the setter, the cast throws.
            get { return (System.Guid)containedFields["TrussID"].Value; }
            set { containedFields["TrussID"].Value = value; }
        }

        public Int32 Order
        {
            get { return (Int32)containedFields["Order"].Value; }
            set { containedFields["Order"].Value = value; }
        }

        public float Location
        {
            get { return (float)containedFields["Location"].Value; }
            set { containedFields["Location"].Value = value; }
        }

        public float Width
        {
            get { return (float)containedFields["Width"].Value; }
            set { containedFields["Width"].Value = value; }
        }

        public String SupportMember
        {
            get { return (String)containedFields["SupportMember"].Value; }
            set { containedFields["SupportMember"].Value = value; }
        }

        public float Reaction
        {
            get { return (float)containedFields["Reaction"].Value; }
            set { containedFields["Reaction"].Value = value; }
        }

        public float Uplift
        {
            get { return (float)containedFields["Uplift"].Value; }
            set { containedFields["Uplift"].Value = value; }
        }
    }
}

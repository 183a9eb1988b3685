/*
 * Builds the TrussChord report data set, whose rows carry a truss GUID, an order number, a type
 * string, a pitch angle and a length. The table creates blank rows through NewRow, clones and adds
 * rows through GetNewCopiedRow, and reports a fixed name plus looked-up display text. Row values
 * live in the inherited containedFields collection, which the parameterless constructor fills with
 * typed defaults. The typed properties cast those entries back by name, so the constructor must
 * run before any property is used.
 */
using System;
using System.Collections.Generic;

using Daldaren.Security;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;


namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class TrussChordTable : BaseReportingTable
    {
        // Constructors -------------------------------------------------------

        public TrussChordTable() { }


        // Public access ------------------------------------------------------
        public override IDataRow NewRow()
        {
            // Returns an unadded row; adding it to the table is left to the caller.
            return new TrussChordRow();
        }

        public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
        {
            // Null or a row of another data set fails this test and yields null, so nothing is
            // added.
            if (rowToCopy is TrussChordRow)
            {
                TrussChordRow newRow = new TrussChordRow(rowToCopy as TrussChordRow);
                // Add runs before the return, so the caller receives a row that this table already
                // holds.
                Add(newRow);
                return newRow;
            }
            return null;
        }

        public override String DataSetName
        {
            get
            {
                // Fixed identifier, independent of ReportStrings.Text, unlike the display name,
                // description and category.
                return "TrussChord";
            }
        }


        public override String DataSetDisplayName
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.TrussChord_Title);
            }
        }

        public override String DataSetDescription
        {
            get
            {
                return ReportStrings.Text(ReportStrings.ID.TrussChord_Description);
            }
        }

        public override String DataSetCategory
        {
            get
            {                
                return ReportStrings.Text(ReportStrings.ID.TrussChord_Category);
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
            // Returns a fresh empty list each time, since this data set takes no query parameters.
            get { return new List<QueryParameterDescriptor>(); }
        }
    }

    public class TrussChordRow : BaseReportingRow
    {
        // Constructors -------------------------------------------------------

        public TrussChordRow()
        {
            // TrussID defaults to Guid.Empty and Order to -1, so a row whose fields were never set
            // still unboxes without error in every getter.
            containedFields.Add("TrussID", new DataSetInternalField("TrussID", ReportStrings.ID.TrussChord_TrussID, ReportStrings.ID.TrussChord_TrussID_Description, typeof(System.Guid), System.Guid.Empty));
            containedFields.Add("Order", new DataSetInternalField("Order", ReportStrings.ID.TrussChord_Order, ReportStrings.ID.TrussChord_Order_Description, typeof(Int32), -1));
            // Type is stored as text with an empty-string default; PitchAng and Length are floats
            // defaulting to 0.0f, a float literal so that the float unboxing in their getters
            // succeeds.
            containedFields.Add("Type", new DataSetInternalField("Type", ReportStrings.ID.TrussChord_Type, ReportStrings.ID.TrussChord_Type_Description, typeof(String), String.Empty));
            containedFields.Add("PitchAng", new DataSetInternalField("PitchAng", ReportStrings.ID.TrussChord_PitchAng, ReportStrings.ID.TrussChord_PitchAng_Description, typeof(float), 0.0f));
            containedFields.Add("Length", new DataSetInternalField("Length", ReportStrings.ID.TrussChord_Length, ReportStrings.ID.TrussChord_Length_Description, typeof(float), 0.0f));
        }

        // The "copy constructor"
        public TrussChordRow(TrussChordRow rowToCopy)
            : this()
        {
            // Depends on this() having created every entry the setters index by name. A null
            // rowToCopy throws NullReferenceException here.
            TrussID = rowToCopy.TrussID;
            Order = rowToCopy.Order;
            Type = rowToCopy.Type;
            PitchAng = rowToCopy.PitchAng;
            Length = rowToCopy.Length;
        }

        // Public access ------------------------------------------------------

        public System.Guid TrussID
        {
            // Unboxes to Guid; a value of any other type written into this entry directly would
            // make the cast throw.
            get { return (System.Guid)containedFields["TrussID"].Value; }
            set { containedFields["TrussID"].Value = value; }
        }

        public Int32 Order
        {
            get { return (Int32)containedFields["Order"].Value; }
            set { containedFields["Order"].Value = value; }
        }

        public String Type
        {
            get { return (String)containedFields["Type"].Value; }
            set { containedFields["Type"].Value = value; }
        }

        public float PitchAng
        {
            get { return (float)containedFields["PitchAng"].Value; }
            set { containedFields["PitchAng"].Value = value; }
        }

        public float Length
        {
            get { return (float)containedFields["Length"].Value; }
            set { containedFields["Length"].Value = value; }
        }
    }
}

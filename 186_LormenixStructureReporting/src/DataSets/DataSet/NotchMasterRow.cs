/*
 * Defines one row of the NotchMaster data set as ten named fields kept in the inherited
 * containedFields collection. The parameterless constructor registers each field with its
 * localized name and description IDs, its type and a default value. Each typed property then reads
 * or writes the matching entry by the same string key. The copy constructor first runs that
 * registration and then copies each property across, and NotchMasterTable uses it to duplicate
 * rows.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    public class NotchMasterRow : BaseReportingRow
    {
        /// <summary>
        /// Every getter unboxes the stored Value with a cast to the exact declared type, so it
        /// works only while the entry holds that type. The typed setters and the constructor
        /// defaults both keep it that way.
        /// </summary>
        public float BottomOfNotch
        {
            get
            {
                return (float)containedFields["BottomOfNotch"].Value;
            }
            set
            {
                containedFields["BottomOfNotch"].Value = value;
            }
        }

        public Guid ComponentID
        {
            get
            {
                return (Guid)containedFields["ComponentID"].Value;
            }
            set
            {
                containedFields["ComponentID"].Value = value;
            }
        }

        public Guid MFRefUnitID
        {
            get
            {
                return (Guid)containedFields["MFRefUnitID"].Value;
            }
            set
            {
                containedFields["MFRefUnitID"].Value = value;
            }
        }

        public float Angle
        {
            get
            {
                return (float)containedFields["Angle"].Value;
            }
            set
            {
                containedFields["Angle"].Value = value;
            }
        }

        public float Depth
        {
            get
            {
                return (float)containedFields["Depth"].Value;
            }
            set
            {
                containedFields["Depth"].Value = value;
            }
        }

        public Guid NotchedMemberID
        {
            get
            {
                return (Guid)containedFields["NotchedMemberID"].Value;
            }
            set
            {
                containedFields["NotchedMemberID"].Value = value;
            }
        }

        public string Side
        {
            get
            {
                return (string)containedFields["Side"].Value;
            }
            set
            {
                containedFields["Side"].Value = value;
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

        /// <summary>
        /// The default registered for this field is the int literal 0. A default of 0f would be
        /// boxed as a float, and the (int) unboxing cast here would throw InvalidCastException.
        /// </summary>
        public int UniqueNotchNumber
        {
            get
            {
                return (int)containedFields["UniqueNotchNumber"].Value;
            }
            set
            {
                containedFields["UniqueNotchNumber"].Value = value;
            }
        }

        public Guid WallID
        {
            get
            {
                return (Guid)containedFields["WallID"].Value;
            }
            set
            {
                containedFields["WallID"].Value = value;
            }
        }

        public NotchMasterRow()
        {
            // Each key string is used both as the collection key here and in the matching property
            // accessors. If one is renamed without the other, the property looks up a key that is
            // not there.
            containedFields.Add("BottomOfNotch", new DataSetInternalField("BottomOfNotch", ReportStrings.ID.NotchMaster_BaoNotch_Name, ReportStrings.ID.NotchMaster_BaoNotch_Descr, typeof(float), 0f));

            containedFields.Add("ComponentID", new DataSetInternalField("ComponentID", ReportStrings.ID.NotchMaster_ComponentID_Name, ReportStrings.ID.NotchMaster_ComponentID_Descr, typeof(Guid), Guid.Empty));

            containedFields.Add("MFRefUnitID", new DataSetInternalField("MFRefUnitID", ReportStrings.ID.NotchMaster_MMRUNID_Name, ReportStrings.ID.NotchMaster_MMRUNID_Descr, typeof(Guid), Guid.Empty));

            containedFields.Add("Angle", new DataSetInternalField("Angle", ReportStrings.ID.NotchMaster_Angle_Name, ReportStrings.ID.NotchMaster_Angle_Descr, typeof(float), 0f));

            containedFields.Add("Depth", new DataSetInternalField("Depth", ReportStrings.ID.NotchMaster_Depth_Name, ReportStrings.ID.NotchMaster_Depth_Descr, typeof(float), 0f));

            containedFields.Add("NotchedMemberID", new DataSetInternalField("NotchedMemberID", ReportStrings.ID.NotchMaster_NotchedMemberID_Name, ReportStrings.ID.NotchMaster_NotchedMemberID_Descr, typeof(Guid), Guid.Empty));

            // Side defaults to string.Empty rather than null, so the Side of a new row reads back
            // as an empty string.
            containedFields.Add("Side", new DataSetInternalField("Side", ReportStrings.ID.NotchMaster_Side_Name, ReportStrings.ID.NotchMaster_Side_Descr, typeof(string), string.Empty));

            containedFields.Add("Width", new DataSetInternalField("Width", ReportStrings.ID.NotchMaster_Width_Name, ReportStrings.ID.NotchMaster_Width_Descr, typeof(float), 0f));

            containedFields.Add("UniqueNotchNumber", new DataSetInternalField("UniqueNotchNumber", ReportStrings.ID.NotchMaster_UniqueNotchNumber_Name, ReportStrings.ID.NotchMaster_UniqueNotchNumber_Descr, typeof(int), 0));

            containedFields.Add("WallID", new DataSetInternalField("WallID", ReportStrings.ID.NotchMaster_WallID_Name, ReportStrings.ID.NotchMaster_WallID_Descr, typeof(Guid), Guid.Empty));

        }

        /// <summary>
        /// Chaining to this() creates all ten entries before the assignments below write into them
        /// through the indexer. Without it the setters would find no entries. A null rowToCopy
        /// throws NullReferenceException on the first read.
        /// </summary>
        public NotchMasterRow(NotchMasterRow rowToCopy)
            : this()
        {
            // Values are copied one by one into the new field objects that this() created. The
            // Guid and numeric fields are value types and the string is immutable, so the new row
            // shares no mutable state with rowToCopy.
            this.BottomOfNotch = rowToCopy.BottomOfNotch;
            this.ComponentID = rowToCopy.ComponentID;
            this.MFRefUnitID = rowToCopy.MFRefUnitID;
            this.Angle = rowToCopy.Angle;
            this.Depth = rowToCopy.Depth;
            this.NotchedMemberID = rowToCopy.NotchedMemberID;
            this.Side = rowToCopy.Side;
            this.Width = rowToCopy.Width;
            this.UniqueNotchNumber = rowToCopy.UniqueNotchNumber;
            this.WallID = rowToCopy.WallID;

        }
    }
}

namespace LormeNix.Common.Resources {
    
    
    public partial class Resource {
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string Dashboard_Module_OpenCommand_Label {
            get {
                return ResourceManager.GetString("Dashboard_Module_OpenCommand_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boolean.
        /// </summary>
        public static string DataType_Boolean {
            get {
                return ResourceManager.GetString("DataType_Boolean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Currency.
        /// </summary>
        public static string DataType_Currency {
            get {
                return ResourceManager.GetString("DataType_Currency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string DataType_Date {
            get {
                return ResourceManager.GetString("DataType_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Employee.
        /// </summary>
        public static string DataType_Employee {
            get {
                return ResourceManager.GetString("DataType_Employee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force.
        /// </summary>
        public static string DataType_Force {
            get {
                return ResourceManager.GetString("DataType_Force", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formula.
        /// </summary>
        public static string DataType_Formula {
            get {
                return ResourceManager.GetString("DataType_Formula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string DataType_Length {
            get {
                return ResourceManager.GetString("DataType_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numeric.
        /// </summary>
        public static string DataType_Numeric {
            get {
                return ResourceManager.GetString("DataType_Numeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percentage.
        /// </summary>
        public static string DataType_Percentage {
            get {
                return ResourceManager.GetString("DataType_Percentage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection List.
        /// </summary>
        public static string DataType_SelectionList {
            get {
                return ResourceManager.GetString("DataType_SelectionList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string DataType_Text {
            get {
                return ResourceManager.GetString("DataType_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string DataType_Time {
            get {
                return ResourceManager.GetString("DataType_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume.
        /// </summary>
        public static string DataType_Volume {
            get {
                return ResourceManager.GetString("DataType_Volume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string Date_TrackingPoint_bo {
            get {
                return ResourceManager.GetString("Date_TrackingPoint_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The date of the Tracking Point.
        ///Example date components are year, month, day, DDD, week number, etc...
        ///Please see the following url for more examples and documentation on the possible options:
        ///http://www.w3.org/QA/Tips/iso-date.
        /// </summary>
        public static string Date_TrackingPoint_bo_Description {
            get {
                return ResourceManager.GetString("Date_TrackingPoint_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DayOfWeek.
        /// </summary>
        public static string DayOfWeek_TrackingPoint_bo {
            get {
                return ResourceManager.GetString("DayOfWeek_TrackingPoint_bo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Day of the Week.
        /// </summary>
        public static string DayOfWeek_TrackingPoint_bo_Description {
            get {
                return ResourceManager.GetString("DayOfWeek_TrackingPoint_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Friday.
        /// </summary>
        public static string DaysOfWeekEnum_Friday {
            get {
                return ResourceManager.GetString("DaysOfWeekEnum_Friday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monday.
        /// </summary>
        public static string DaysOfWeekEnum_Monday {
            get {
                return ResourceManager.GetString("DaysOfWeekEnum_Monday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string DaysOfWeekEnum_None {
            get {
                return ResourceManager.GetString("DaysOfWeekEnum_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saturday.
        /// </summary>
        public static string DaysOfWeekEnum_Saturday {
            get {
                return ResourceManager.GetString("DaysOfWeekEnum_Saturday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sunday.
        /// </summary>
        public static string DaysOfWeekEnum_Sunday {
            get {
                return ResourceManager.GetString("DaysOfWeekEnum_Sunday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thursday.
        /// </summary>
        public static string DaysOfWeekEnum_Thursday {
            get {
                return ResourceManager.GetString("DaysOfWeekEnum_Thursday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tuesday.
        /// </summary>
        public static string DaysOfWeekEnum_Tuesday {
            get {
                return ResourceManager.GetString("DaysOfWeekEnum_Tuesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wednesday.
        /// </summary>
        public static string DaysOfWeekEnum_Wednesday {
            get {
                return ResourceManager.GetString("DaysOfWeekEnum_Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string DeliveryApplicationGroupType_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("DeliveryApplicationGroupType_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The type of this delivery group.
        /// </summary>
        public static string DeliveryApplicationGroupType_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryApplicationGroupType_DeliveryGroup_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Actual Delivery.
        /// </summary>
        public static string DeliveryDate_DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("DeliveryDate_DynamicTripByCalendar_bo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The actual delivery time formatted in: MMMM dd h:mm.
        /// </summary>
        public static string DeliveryDate_DynamicTripByCalendar_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryDate_DynamicTripByCalendar_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Actual Delivery.
        /// </summary>
        public static string DeliveryDate_Trip_bo {
            get {
                return ResourceManager.GetString("DeliveryDate_Trip_bo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The actual delivery time formatted in: MMMM dd h:mm.
        /// </summary>
        public static string DeliveryDate_Trip_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryDate_Trip_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delivery Group.
        /// </summary>
        public static string DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("DeliveryGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string DeliveryGroupDescription_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("DeliveryGroupDescription_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description of this delivery group.
        /// </summary>
        public static string DeliveryGroupDescription_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryGroupDescription_DeliveryGroup_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string DeliveryGroupDescription_Item_bo {
            get {
                return ResourceManager.GetString("DeliveryGroupDescription_Item_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description of this delivery group.
        /// </summary>
        public static string DeliveryGroupDescription_Item_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryGroupDescription_Item_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formatted Notes.
        /// </summary>
        public static string DeliveryGroupFormattedNotes_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("DeliveryGroupFormattedNotes_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes of this delivery group including its members.
        /// </summary>
        public static string DeliveryGroupFormattedNotes_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryGroupFormattedNotes_DeliveryGroup_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Notes.
        /// </summary>
        public static string DeliveryGroupNotes_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("DeliveryGroupNotes_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes of this delivery group.
        /// </summary>
        public static string DeliveryGroupNotes_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryGroupNotes_DeliveryGroup_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reference.
        /// </summary>
        public static string DeliveryGroupReference_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("DeliveryGroupReference_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The reference of this delivery group.
        /// </summary>
        public static string DeliveryGroupReference_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryGroupReference_DeliveryGroup_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reference.
        /// </summary>
        public static string DeliveryGroupReference_Item_bo {
            get {
                return ResourceManager.GetString("DeliveryGroupReference_Item_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user reference of this delivery group.
        /// </summary>
        public static string DeliveryGroupReference_Item_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryGroupReference_Item_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Group Type.
        /// </summary>
        public static string DeliveryGroupType_DeliveryGroup_bo {
            get {
                return ResourceManager.GetString("DeliveryGroupType_DeliveryGroup_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List containing all types specified for this delivery group and all members.
        /// </summary>
        public static string DeliveryGroupType_DeliveryGroup_bo_Description {
            get {
                return ResourceManager.GetString("DeliveryGroupType_DeliveryGroup_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Depth.
        /// </summary>
        public static string Depth_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("Depth_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component Depth.
        /// </summary>
        public static string Depth_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("Depth_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alias.
        /// </summary>
        public static string Designer_Alias_Structure_bo {
            get {
                return ResourceManager.GetString("Designer_Alias_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Address.
        /// </summary>
        public static string Designer_Email_Address_Structure_bo {
            get {
                return ResourceManager.GetString("Designer_Email_Address_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Number.
        /// </summary>
        public static string Designer_Phone_Number_Structure_bo {
            get {
                return ResourceManager.GetString("Designer_Phone_Number_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designer.
        /// </summary>
        public static string Designer_Structure_bo {
            get {
                return ResourceManager.GetString("Designer_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The designer assigned to this project.
        /// </summary>
        public static string Designer_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Designer_Structure_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} directory.
        /// </summary>
        public static string DesignProgramPath_Primary {
            get {
                return ResourceManager.GetString("DesignProgramPath_Primary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} list directory.
        /// </summary>
        public static string DesignProgramPath_Secondary {
            get {
                return ResourceManager.GetString("DesignProgramPath_Secondary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Design Status.
        /// </summary>
        public static string DesignStatus_ComponentItem_bo {
            get {
                return ResourceManager.GetString("DesignStatus_ComponentItem_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Design Status of this component.
        /// </summary>
        public static string DesignStatus_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("DesignStatus_ComponentItem_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Design Status.
        /// </summary>
        public static string DesignStatus_Item_bo {
            get {
                return ResourceManager.GetString("DesignStatus_Item_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Design Status of this item.
        /// </summary>
        public static string DesignStatus_Item_bo_Description {
            get {
                return ResourceManager.GetString("DesignStatus_Item_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detail Notes.
        /// </summary>
        public static string DetailNotes_WorkAssignment_bo {
            get {
                return ResourceManager.GetString("DetailNotes_WorkAssignment_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The transaction's detail notes with only the Date and Type properties populated. This property is intended to be used in conjunction with FormattedDetailNotes..
        /// </summary>
        public static string DetailNotes_WorkAssignment_bo_Description {
            get {
                return ResourceManager.GetString("DetailNotes_WorkAssignment_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Facility.
        /// </summary>
        public static string Display_Facility {
            get {
                return ResourceManager.GetString("Display_Facility", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Active Directory Groups.
        /// </summary>
        public static string DisplayType_ActiveDirectoryGroups {
            get {
                return ResourceManager.GetString("DisplayType_ActiveDirectoryGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permission.
        /// </summary>
        public static string DisplayType_Permission {
            get {
                return ResourceManager.GetString("DisplayType_Permission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Role.
        /// </summary>
        public static string DisplayType_Role {
            get {
                return ResourceManager.GetString("DisplayType_Role", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Users.
        /// </summary>
        public static string DisplayType_Users {
            get {
                return ResourceManager.GetString("DisplayType_Users", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Bevel.
        /// </summary>
        public static string DoubleBevel_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("DoubleBevel_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Double Bevel.
        /// </summary>
        public static string DoubleBevel_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("DoubleBevel_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Ply Critical Studs.
        /// </summary>
        public static string DoublePlyCriticalStudsQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("DoublePlyCriticalStudsQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity of Double Ply Critical Studs.
        /// </summary>
        public static string DoublePlyCriticalStudsQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("DoublePlyCriticalStudsQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Ply Filler Bottom Nailers.
        /// </summary>
        public static string DoublePlyFillerBottomNailersQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("DoublePlyFillerBottomNailersQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity of Double Ply Filler Bottom Nailers.
        /// </summary>
        public static string DoublePlyFillerBottomNailersQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("DoublePlyFillerBottomNailersQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Ply Headers.
        /// </summary>
        public static string DoublePlyHeadersQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("DoublePlyHeadersQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity of Double Ply Headers.
        /// </summary>
        public static string DoublePlyHeadersQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("DoublePlyHeadersQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Ply King Studs.
        /// </summary>
        public static string DoublePlyKingStudsQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("DoublePlyKingStudsQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity of Double Ply King Studs.
        /// </summary>
        public static string DoublePlyKingStudsQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("DoublePlyKingStudsQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Ply Nailing Studs.
        /// </summary>
        public static string DoublePlyNailingStudsQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("DoublePlyNailingStudsQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity of Double Ply Nailing Studs.
        /// </summary>
        public static string DoublePlyNailingStudsQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("DoublePlyNailingStudsQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Ply Trimmers.
        /// </summary>
        public static string DoublePlyTrimmersQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("DoublePlyTrimmersQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity of Double Ply Trimmers.
        /// </summary>
        public static string DoublePlyTrimmersQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("DoublePlyTrimmersQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double Ply Window Sills.
        /// </summary>
        public static string DoublePlyWindowSillsQty_ComponentAttributes_bo {
            get {
                return ResourceManager.GetString("DoublePlyWindowSillsQty_ComponentAttributes_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity of Double Ply Window Sills.
        /// </summary>
        public static string DoublePlyWindowSillsQty_ComponentAttributes_bo_Description {
            get {
                return ResourceManager.GetString("DoublePlyWindowSillsQty_ComponentAttributes_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver Name.
        /// </summary>
        public static string DriverName_DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("DriverName_DynamicTripByCalendar_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver Name.
        /// </summary>
        public static string DriverName_DynamicTripByCalendar_bo_Description {
            get {
                return ResourceManager.GetString("DriverName_DynamicTripByCalendar_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver Name.
        /// </summary>
        public static string DriverName_Trip_bo {
            get {
                return ResourceManager.GetString("DriverName_Trip_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Driver Name.
        /// </summary>
        public static string DriverName_Trip_bo_Description {
            get {
                return ResourceManager.GetString("DriverName_Trip_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop Order.
        /// </summary>
        public static string DropOrder_CalendarUnit_bo {
            get {
                return ResourceManager.GetString("DropOrder_CalendarUnit_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop Order.
        /// </summary>
        public static string DropOrder_CalendarUnit_bo_Description {
            get {
                return ResourceManager.GetString("DropOrder_CalendarUnit_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow Dual-Mode Configuration.
        /// </summary>
        public static string DualModePermission_AllowDualModeConfiguration {
            get {
                return ResourceManager.GetString("DualModePermission_AllowDualModeConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Determines if dual-mode configurations are supported.
        /// </summary>
        public static string DualModePermission_AllowDualModeConfiguration_Description {
            get {
                return ResourceManager.GetString("DualModePermission_AllowDualModeConfiguration_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary.
        /// </summary>
        public static string DualModeValue_Primary {
            get {
                return ResourceManager.GetString("DualModeValue_Primary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Secondary.
        /// </summary>
        public static string DualModeValue_Secondary {
            get {
                return ResourceManager.GetString("DualModeValue_Secondary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Due.
        /// </summary>
        public static string Due_WorkAssignment_bo {
            get {
                return ResourceManager.GetString("Due_WorkAssignment_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The due date of the work assignment formatted using the calendar format.
        /// </summary>
        public static string Due_WorkAssignment_bo_Description {
            get {
                return ResourceManager.GetString("Due_WorkAssignment_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dynamic Trip By Calendar.
        /// </summary>
        public static string DynamicTripByCalendar_bo {
            get {
                return ResourceManager.GetString("DynamicTripByCalendar_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation.
        /// </summary>
        public static string Elevation_Structure_bo {
            get {
                return ResourceManager.GetString("Elevation_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The elevation of the project.
        /// </summary>
        public static string Elevation_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Elevation_Structure_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Email Address(es).
        /// </summary>
        public static string EmailAddress_AssignedContacts_bo {
            get {
                return ResourceManager.GetString("EmailAddress_AssignedContacts_bo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Email Address(es) of the contact assigned to this work assignment..
        /// </summary>
        public static string EmailAddress_AssignedContacts_bo_Description {
            get {
                return ResourceManager.GetString("EmailAddress_AssignedContacts_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Email this order transaction..
        /// </summary>
        public static string EmailAddress_ToolTip {
            get {
                return ResourceManager.GetString("EmailAddress_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity Type.
        /// </summary>
        public static string EntityType_ComponentItem_bo {
            get {
                return ResourceManager.GetString("EntityType_ComponentItem_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity Type of this component.
        /// </summary>
        public static string EntityType_ComponentItem_bo_Description {
            get {
                return ResourceManager.GetString("EntityType_ComponentItem_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity Types.
        /// </summary>
        public static string EntityTypes {
            get {
                return ResourceManager.GetString("EntityTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entities Types.
        /// </summary>
        public static string EntityTypes_Default {
            get {
                return ResourceManager.GetString("EntityTypes_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity Type Definitions.
        /// </summary>
        public static string EntityTypes_DefinitionsSubset {
            get {
                return ResourceManager.GetString("EntityTypes_DefinitionsSubset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more entity types are not contained in any of the groups defined in the configuration file. Click OK to continue, but the changes will not be applied to the following entity types:
        ///
        ///{0}.
        /// </summary>
        public static string EntityTypes_Error_Importing_GroupReferencesNonExistentType {
            get {
                return ResourceManager.GetString("EntityTypes_Error_Importing_GroupReferencesNonExistentType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Entity Groups.
        /// </summary>
        public static string EntityTypes_GroupsSubset {
            get {
                return ResourceManager.GetString("EntityTypes_GroupsSubset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item Classes.
        /// </summary>
        public static string EntityTypes_MembersSubset {
            get {
                return ResourceManager.GetString("EntityTypes_MembersSubset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more entity types are not defined in any of the groups defined in the configuration file. Click OK to continue, but the entity types changes will not be applied to the following entity types:
        ///
        ///{0}.
        /// </summary>
        public static string EntityTypes_Warning_Importing_EntityTypeNotInAnySubGroup {
            get {
                return ResourceManager.GetString("EntityTypes_Warning_Importing_EntityTypeNotInAnySubGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more new entity types are not specified in the configuration file. Click OK to continue, but the new entity types will not be applied to the following entity types:
        ///
        ///{0}.
        /// </summary>
        public static string EntityTypes_Warning_Importing_MissingEntityTypeForNewMembersData {
            get {
                return ResourceManager.GetString("EntityTypes_Warning_Importing_MissingEntityTypeForNewMembersData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more new entity types could not be added to their respective groups because information about those groups was not specified in the configuration file. Click OK to continue, but the new entity types will not be added to the following entity type groups:
        ///
        ///{0}.
        /// </summary>
        public static string EntityTypes_Warning_Importing_MissingNewMembersDataForEntityType {
            get {
                return ResourceManager.GetString("EntityTypes_Warning_Importing_MissingNewMembersDataForEntityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more new entity types are not specified in the configuration file. Click OK to continue, but the new entity types will not be added to the following entity type groups:
        ///
        ///{0}.
        /// </summary>
        public static string EntityTypes_Warning_Importing_NewEntityTypeToBeAddedToAllGroups {
            get {
                return ResourceManager.GetString("EntityTypes_Warning_Importing_NewEntityTypeToBeAddedToAllGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Estimated Area.
        /// </summary>
        public static string EstimatedArea_Structure_bo {
            get {
                return ResourceManager.GetString("EstimatedArea_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The sum of the estimated area of the top and bottom surface of the structure.
        /// </summary>
        public static string EstimatedArea_Structure_bo_Description {
            get {
                return ResourceManager.GetString("EstimatedArea_Structure_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Estimated Lineal Length.
        /// </summary>
        public static string EstimatedLinealLength_Structure_bo {
            get {
                return ResourceManager.GetString("EstimatedLinealLength_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The sum of the lengths of all the components assigned to the structure, where said component entity types are defined with length lineal metric.
        /// </summary>
        public static string EstimatedLinealLength_Structure_bo_Description {
            get {
                return ResourceManager.GetString("EstimatedLinealLength_Structure_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Estimated Nominal Volume.
        /// </summary>
        public static string EstimatedNominalVolume_Structure_bo {
            get {
                return ResourceManager.GetString("EstimatedNominalVolume_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The sum of the products of the cross-sectional area of each of the components and its respective length.
        /// </summary>
        public static string EstimatedNominalVolume_Structure_bo_Description {
            get {
                return ResourceManager.GetString("EstimatedNominalVolume_Structure_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alias.
        /// </summary>
        public static string Estimator_Alias_Structure_bo {
            get {
                return ResourceManager.GetString("Estimator_Alias_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Address.
        /// </summary>
        public static string Estimator_Email_Address_Structure_bo {
            get {
                return ResourceManager.GetString("Estimator_Email_Address_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Number.
        /// </summary>
        public static string Estimator_Phone_Number_Structure_bo {
            get {
                return ResourceManager.GetString("Estimator_Phone_Number_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Estimator.
        /// </summary>
        public static string Estimator_Structure_bo {
            get {
                return ResourceManager.GetString("Estimator_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The estimator assigned to this project.
        /// </summary>
        public static string Estimator_Structure_bo_Description {
            get {
                return ResourceManager.GetString("Estimator_Structure_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unhandled Exception.
        /// </summary>
        public static string Exception_Unhandled {
            get {
                return ResourceManager.GetString("Exception_Unhandled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Facility.
        /// </summary>
        public static string Facility_bo {
            get {
                return ResourceManager.GetString("Facility_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Global Facility Settings.
        /// </summary>
        public static string Facility_bo_Description {
            get {
                return ResourceManager.GetString("Facility_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cost and &amp; Price Settings.
        /// </summary>
        public static string FacilityCostAndPriceSettingsDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("FacilityCostAndPriceSettingsDataTransferProvider_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cost Schemes.
        /// </summary>
        public static string FacilityCostSchemesDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("FacilityCostSchemesDataTransferProvider_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Address.
        /// </summary>
        public static string FacilityEmailAddress_Facility_bo {
            get {
                return ResourceManager.GetString("FacilityEmailAddress_Facility_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The global email address used when email is specified as a payment method.
        /// </summary>
        public static string FacilityEmailAddress_Facility_bo_Description {
            get {
                return ResourceManager.GetString("FacilityEmailAddress_Facility_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Facility ID.
        /// </summary>
        public static string FacilityID_Facility_bo {
            get {
                return ResourceManager.GetString("FacilityID_Facility_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The unique facility ID of the facility.
        /// </summary>
        public static string FacilityID_Facility_bo_Description {
            get {
                return ResourceManager.GetString("FacilityID_Facility_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Item Lists.
        /// </summary>
        public static string FacilityItemListsDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("FacilityItemListsDataTransferProvider_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Material Cost Categories.
        /// </summary>
        public static string FacilityMaterialCostCategoriesDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("FacilityMaterialCostCategoriesDataTransferProvider_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Facility Name.
        /// </summary>
        public static string FacilityName_Project_bo {
            get {
                return ResourceManager.GetString("FacilityName_Project_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name of the facility in which this project was created.
        /// </summary>
        public static string FacilityName_Project_bo_Description {
            get {
                return ResourceManager.GetString("FacilityName_Project_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to *Differs.
        /// </summary>
        public static string FacilityNameValue_Differs {
            get {
                return ResourceManager.GetString("FacilityNameValue_Differs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Number.
        /// </summary>
        public static string FacilityPhoneNumber_Facility_bo {
            get {
                return ResourceManager.GetString("FacilityPhoneNumber_Facility_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The phone number used when Fax is specified as a payment method.
        /// </summary>
        public static string FacilityPhoneNumber_Facility_bo_Description {
            get {
                return ResourceManager.GetString("FacilityPhoneNumber_Facility_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Facility.
        /// </summary>
        public static string FacilitySettingsDataTransferProvider_Name {
            get {
                return ResourceManager.GetString("FacilitySettingsDataTransferProvider_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Constant.
        /// </summary>
        public static string FactorType_Constant {
            get {
                return ResourceManager.GetString("FactorType_Constant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formula.
        /// </summary>
        public static string FactorType_Formula {
            get {
                return ResourceManager.GetString("FactorType_Formula", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Input Value.
        /// </summary>
        public static string FactorType_InputValue {
            get {
                return ResourceManager.GetString("FactorType_InputValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matrix.
        /// </summary>
        public static string FactorType_Matrix {
            get {
                return ResourceManager.GetString("FactorType_Matrix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable.
        /// </summary>
        public static string FactorType_Variable {
            get {
                return ResourceManager.GetString("FactorType_Variable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select All.
        /// </summary>
        public static string Filter_SelectAll {
            get {
                return ResourceManager.GetString("Filter_SelectAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Gadget.
        /// </summary>
        public static string FilterType_Gadget {
            get {
                return ResourceManager.GetString("FilterType_Gadget", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mobile.
        /// </summary>
        public static string FilterType_Mobile {
            get {
                return ResourceManager.GetString("FilterType_Mobile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Navigational.
        /// </summary>
        public static string FilterType_Navigational {
            get {
                return ResourceManager.GetString("FilterType_Navigational", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Portal.
        /// </summary>
        public static string FilterType_Portal {
            get {
                return ResourceManager.GetString("FilterType_Portal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Query.
        /// </summary>
        public static string FilterType_Query {
            get {
                return ResourceManager.GetString("FilterType_Query", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reporting.
        /// </summary>
        public static string FilterType_Reporting {
            get {
                return ResourceManager.GetString("FilterType_Reporting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formatted Delivery Notes.
        /// </summary>
        public static string FormattedDeliveryNotes_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("FormattedDeliveryNotes_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The formatted delivery notes of the unit assignment transaction.
        /// </summary>
        public static string FormattedDeliveryNotes_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("FormattedDeliveryNotes_OrderTransaction_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formatted Delivery Notes.
        /// </summary>
        public static string FormattedDeliveryNotes_Structure_bo {
            get {
                return ResourceManager.GetString("FormattedDeliveryNotes_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formatted delivery Notes of the structure.
        /// </summary>
        public static string FormattedDeliveryNotes_Structure_bo_Description {
            get {
                return ResourceManager.GetString("FormattedDeliveryNotes_Structure_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formatted Detail Notes.
        /// </summary>
        public static string FormattedDetailNotes_WorkAssignment_bo {
            get {
                return ResourceManager.GetString("FormattedDetailNotes_WorkAssignment_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The transaction's detail notes formatted with the Transaction text..
        /// </summary>
        public static string FormattedDetailNotes_WorkAssignment_bo_Description {
            get {
                return ResourceManager.GetString("FormattedDetailNotes_WorkAssignment_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formatted Notes.
        /// </summary>
        public static string FormattedNotes_WorkAssignment_bo {
            get {
                return ResourceManager.GetString("FormattedNotes_WorkAssignment_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work assignment notes, including detail notes if the process is referencing them.
        /// </summary>
        public static string FormattedNotes_WorkAssignment_bo_Description {
            get {
                return ResourceManager.GetString("FormattedNotes_WorkAssignment_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formatted Notes.
        /// </summary>
        public static string FormattedProjectNotes_Project_bo {
            get {
                return ResourceManager.GetString("FormattedProjectNotes_Project_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes of this project.
        /// </summary>
        public static string FormattedProjectNotes_Project_bo_Description {
            get {
                return ResourceManager.GetString("FormattedProjectNotes_Project_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formatted Summary Notes.
        /// </summary>
        public static string FormattedSummaryNotes_Item_bo {
            get {
                return ResourceManager.GetString("FormattedSummaryNotes_Item_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The formatted summary notes of the item.
        /// </summary>
        public static string FormattedSummaryNotes_Item_bo_Description {
            get {
                return ResourceManager.GetString("FormattedSummaryNotes_Item_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formatted Summary Notes.
        /// </summary>
        public static string FormattedSummaryNotes_OrderTransaction_bo {
            get {
                return ResourceManager.GetString("FormattedSummaryNotes_OrderTransaction_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The formatted summary notes of the unit assignment transaction.
        /// </summary>
        public static string FormattedSummaryNotes_OrderTransaction_bo_Description {
            get {
                return ResourceManager.GetString("FormattedSummaryNotes_OrderTransaction_bo_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Formatted Summary Notes.
        /// </summary>
        public static string FormattedSummaryNotes_Structure_bo {
            get {
                return ResourceManager.GetString("FormattedSummaryNotes_Structure_bo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formatted Summary Notes of the structure.
        /// </summary>
        public static string FormattedSummaryNotes_Structure_bo_Description {
            get {
                return ResourceManager.GetString("FormattedSummaryNotes_Structure_bo_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Declared data type mismatch..
        /// </summary>
        public static string Formula_DeclaredDataTypeMismatch {
            get {
                return ResourceManager.GetString("Formula_DeclaredDataTypeMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The formula name must be unique..
        /// </summary>
        public static string Formula_DuplicateFormulaName {
            get {
                return ResourceManager.GetString("Formula_DuplicateFormulaName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The formula is invalid..
        /// </summary>
        public static string Formula_InvalidMessage {
            get {
                return ResourceManager.GetString("Formula_InvalidMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The formula is currently locked for editing. Check the lock in this process to have access to edit this formula..
        /// </summary>
        public static string Formula_SoftLocked {
            get {
                return ResourceManager.GetString("Formula_SoftLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Formula.
        /// </summary>
        public static string Formula_TypeName {
            get {
                return ResourceManager.GetString("Formula_TypeName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string FormulaCategory_Uncategorized {
            get {
                return ResourceManager.GetString("FormulaCategory_Uncategorized", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retrieves a value indicating whether both arguments evaluate to a value of the boolean true value..
        /// </summary>
        public static string FormulaCompiler_Function_And {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_And", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieves the average result of all provided items..
        /// </summary>
        public static string FormulaCompiler_Function_Average {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Average", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieves the result of placing the values provided as texts in the order given..
        /// </summary>
        public static string FormulaCompiler_Function_Concatenate {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Concatenate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieves the result of subtraction the second result from the first..
        /// </summary>
        public static string FormulaCompiler_Function_Difference {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Difference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieves a value indicating whether the result of both arguments are equal..
        /// </summary>
        public static string FormulaCompiler_Function_Equals {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_Equals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieves a value indicating whether the first numerical result is greater than the second numerical result..
        /// </summary>
        public static string FormulaCompiler_Function_GreaterThan {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_GreaterThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieves a value indicating whether the first numerical result is greater than or equal to the second result..
        /// </summary>
        public static string FormulaCompiler_Function_GreaterThanOrEqual {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_GreaterThanOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If the first result evalutes to true, the result of the &quot;Then&quot; is returned, or if it evaluates to false the &quot;Else&quot; or empty string is returned..
        /// </summary>
        public static string FormulaCompiler_Function_If {
            get {
                return ResourceManager.GetString("FormulaCompiler_Function_If", resourceCulture);
            }
        }
    }
}

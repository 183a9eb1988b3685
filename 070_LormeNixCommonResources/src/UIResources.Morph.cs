/*
 * Exposes localized text as static, read-only string properties on the partial Resource class, one
 * property per resource key. Each getter passes two things to ResourceManager.GetString: its key,
 * a string literal spelled exactly like the property name, and the class's resourceCulture. It
 * returns the result directly. Nothing is cached in these properties, so every read performs a new
 * lookup under the resourceCulture value at that moment. The properties share no state beyond
 * ResourceManager and resourceCulture and need no call order among themselves, but both must be
 * usable before the first read of any of them.
 */
namespace LormeNix.Common.Resources
{
	public partial class Resource
    {
		/// <summary>
		/// Five QueryFilterCriterion_ keys follow: LessThan, LessThanOrEqual, Like, Next and Start.
		/// Each is a separate key and no getter derives one key from another, so adding a criterion
		/// means adding both a new property and a resource entry with the identical name.
		/// </summary>
		public static string QueryFilterCriterion_LessThan
		{
			// The literal handed to GetString must match the resource entry name exactly. Renaming
			// the property alone keeps reading the old key, while editing only the literal makes
			// this one lookup miss for every culture at once, with no compile-time check because
			// the key is a plain string.
			get => ResourceManager.GetString("QueryFilterCriterion_LessThan", resourceCulture);
		}
		
		public static string QueryFilterCriterion_LessThanOrEqual
		{
			get => ResourceManager.GetString("QueryFilterCriterion_LessThanOrEqual", resourceCulture);
		}
		
		public static string QueryFilterCriterion_Like
		{
			// The getter neither interprets nor escapes the returned text, so whatever the entry
			// holds for the active culture reaches the caller as is.
			get => ResourceManager.GetString("QueryFilterCriterion_Like", resourceCulture);
		}
		
		public static string QueryFilterCriterion_Next
		{
			get => ResourceManager.GetString("QueryFilterCriterion_Next", resourceCulture);
		}
		
		public static string QueryFilterCriterion_Start
		{
			get => ResourceManager.GetString("QueryFilterCriterion_Start", resourceCulture);
		}
		
		/// <summary>
		/// Six QueryFilterOpenParenthesis_ keys follow: Double, None, Quadruple, Quintuple, Single
		/// and Triple. The word in the key picks the entry, and no getter takes an argument. A
		/// caller holding the count 3 must therefore choose QueryFilterOpenParenthesis_Triple
		/// itself, and there is no property for a count above five.
		/// </summary>
		public static string QueryFilterOpenParenthesis_Double
		{
			get => ResourceManager.GetString("QueryFilterOpenParenthesis_Double", resourceCulture);
		}
		
		/// <summary>
		/// None is a resource entry of its own, not a value produced in code, so its text comes
		/// from the resources like every other entry and can differ per culture.
		/// </summary>
		public static string QueryFilterOpenParenthesis_None
		{
			get => ResourceManager.GetString("QueryFilterOpenParenthesis_None", resourceCulture);
		}
		
		public static string QueryFilterOpenParenthesis_Quadruple
		{
			get => ResourceManager.GetString("QueryFilterOpenParenthesis_Quadruple", resourceCulture);
		}
		
		public static string QueryFilterOpenParenthesis_Quintuple
		{
			get => ResourceManager.GetString("QueryFilterOpenParenthesis_Quintuple", resourceCulture);
		}
		
		public static string QueryFilterOpenParenthesis_Single
		{
			get => ResourceManager.GetString("QueryFilterOpenParenthesis_Single", resourceCulture);
		}
		
		public static string QueryFilterOpenParenthesis_Triple
		{
			get => ResourceManager.GetString("QueryFilterOpenParenthesis_Triple", resourceCulture);
		}
		
		/// <summary>
		/// Three QueryFilterOperand_ keys follow: And, None and Or. Every access reads the
		/// resources again, so a caller that fills a list once keeps the strings of the culture in
		/// effect at that time. It must read the properties again to pick up a later change of
		/// resourceCulture.
		/// </summary>
		public static string QueryFilterOperand_And
		{
			get => ResourceManager.GetString("QueryFilterOperand_And", resourceCulture);
		}
		
		public static string QueryFilterOperand_None
		{
			get => ResourceManager.GetString("QueryFilterOperand_None", resourceCulture);
		}
		
		public static string QueryFilterOperand_Or
		{
			// Worked case: read QueryFilterOperand_Or once, switch resourceCulture, and read it
			// again. Two separate GetString calls run under two cultures and can return two
			// different strings, because nothing from the first read is kept.
			get => ResourceManager.GetString("QueryFilterOperand_Or", resourceCulture);
		}
		
		/// <summary>
		/// Thirteen QueryFilterValueToken_ keys run from here through Year. They return text only.
		/// No getter resolves a token such as the current date or the current user to an actual
		/// value, so reading these properties never produces such a value.
		/// </summary>
		public static string QueryFilterValueToken_CurrentDate
		{
			get => ResourceManager.GetString("QueryFilterValueToken_CurrentDate", resourceCulture);
		}
		
		public static string QueryFilterValueToken_CurrentMarket
		{
			get => ResourceManager.GetString("QueryFilterValueToken_CurrentMarket", resourceCulture);
		}
		
		public static string QueryFilterValueToken_CurrentProject
		{
			get => ResourceManager.GetString("QueryFilterValueToken_CurrentProject", resourceCulture);
		}
		
		public static string QueryFilterValueToken_CurrentRegion
		{
			get => ResourceManager.GetString("QueryFilterValueToken_CurrentRegion", resourceCulture);
		}
		
		public static string QueryFilterValueToken_CurrentUser
		{
			get => ResourceManager.GetString("QueryFilterValueToken_CurrentUser", resourceCulture);
		}
		
		public static string QueryFilterValueToken_Day
		{
			get => ResourceManager.GetString("QueryFilterValueToken_Day", resourceCulture);
		}
		
		public static string QueryFilterValueToken_FiscalYear
		{
			get => ResourceManager.GetString("QueryFilterValueToken_FiscalYear", resourceCulture);
		}
		
		public static string QueryFilterValueToken_HomeFacility
		{
			get => ResourceManager.GetString("QueryFilterValueToken_HomeFacility", resourceCulture);
		}
		
		public static string QueryFilterValueToken_Month
		{
			get => ResourceManager.GetString("QueryFilterValueToken_Month", resourceCulture);
		}
		
		/// <summary>
		/// Week and WorkWeek, like Day and WorkDay, are distinct keys with separate entries.
		/// Rewording one leaves the other untouched, even though the names overlap.
		/// </summary>
		public static string QueryFilterValueToken_Week
		{
			get => ResourceManager.GetString("QueryFilterValueToken_Week", resourceCulture);
		}
		
		public static string QueryFilterValueToken_WorkDay
		{
			get => ResourceManager.GetString("QueryFilterValueToken_WorkDay", resourceCulture);
		}
		
		public static string QueryFilterValueToken_WorkWeek
		{
			get => ResourceManager.GetString("QueryFilterValueToken_WorkWeek", resourceCulture);
		}
		
		public static string QueryFilterValueToken_Year
		{
			get => ResourceManager.GetString("QueryFilterValueToken_Year", resourceCulture);
		}
		
		/// <summary>
		/// QueryModel_DeleteUse and QueryModelsDataTransferProvider_Name differ in prefix by one
		/// letter. The prefix is part of each literal key, so they cannot be renamed to a shared
		/// prefix without renaming the resource entries to match.
		/// </summary>
		public static string QueryModel_DeleteUse
		{
			get => ResourceManager.GetString("QueryModel_DeleteUse", resourceCulture);
		}
		
		public static string QueryModelsDataTransferProvider_Name
		{
			get => ResourceManager.GetString("QueryModelsDataTransferProvider_Name", resourceCulture);
		}
		
		/// <summary>
		/// QuickSearch is a bare key, and the five keys after it extend that name with an
		/// underscore suffix. A key is matched as a whole string, so QuickSearch never stands in
		/// for a missing QuickSearch_ entry.
		/// </summary>
		public static string QuickSearch
		{
			get => ResourceManager.GetString("QuickSearch", resourceCulture);
		}
		
		public static string QuickSearch_InvalidSearch
		{
			get => ResourceManager.GetString("QuickSearch_InvalidSearch", resourceCulture);
		}
		
		public static string QuickSearch_KeepSearchResultsOpen
		{
			get => ResourceManager.GetString("QuickSearch_KeepSearchResultsOpen", resourceCulture);
		}
		
		public static string QuickSearch_LockMessage
		{
			get => ResourceManager.GetString("QuickSearch_LockMessage", resourceCulture);
		}
		
		public static string QuickSearch_OpenInNewWindowText
		{
			get => ResourceManager.GetString("QuickSearch_OpenInNewWindowText", resourceCulture);
		}
		
		public static string QuickSearch_WindowTitle
		{
			get => ResourceManager.GetString("QuickSearch_WindowTitle", resourceCulture);
		}
		
		/// <summary>
		/// From here on many keys come in pairs ending _bo and _bo_Description. Each half is its
		/// own GetString call, so reading a label never loads its description. Either entry can
		/// exist in the resources without the other.
		/// </summary>
		public static string Reference_ReferenceNumber_bo
		{
			get => ResourceManager.GetString("Reference_ReferenceNumber_bo", resourceCulture);
		}
		
		public static string Reference_ReferenceNumber_bo_Description
		{
			get => ResourceManager.GetString("Reference_ReferenceNumber_bo_Description", resourceCulture);
		}
		
		public static string Reference_WorkAssignment_bo
		{
			get => ResourceManager.GetString("Reference_WorkAssignment_bo", resourceCulture);
		}
		
		public static string Reference_WorkAssignment_bo_Description
		{
			get => ResourceManager.GetString("Reference_WorkAssignment_bo_Description", resourceCulture);
		}
		
		public static string ReferenceNumber_bo
		{
			get => ResourceManager.GetString("ReferenceNumber_bo", resourceCulture);
		}
		
		public static string ReferenceNumber_bo_Description
		{
			get => ResourceManager.GetString("ReferenceNumber_bo_Description", resourceCulture);
		}
		
		public static string ReferenceNumber_DynamicTripByCalendar_bo
		{
			get => ResourceManager.GetString("ReferenceNumber_DynamicTripByCalendar_bo", resourceCulture);
		}
		
		public static string ReferenceNumber_DynamicTripByCalendar_bo_Description
		{
			get => ResourceManager.GetString("ReferenceNumber_DynamicTripByCalendar_bo_Description", resourceCulture);
		}
		
		public static string ReferenceNumber_ReferenceNumber_bo_Description
		{
			get => ResourceManager.GetString("ReferenceNumber_ReferenceNumber_bo_Description", resourceCulture);
		}
		
		public static string ReferenceNumber_Trip_bo
		{
			get => ResourceManager.GetString("ReferenceNumber_Trip_bo", resourceCulture);
		}
		
		public static string ReferenceNumber_Trip_bo_Description
		{
			get => ResourceManager.GetString("ReferenceNumber_Trip_bo_Description", resourceCulture);
		}
		
		/// <summary>
		/// Eight ReferenceNumberSearchLevelType_ keys follow. They are listed by key name and carry
		/// no index or rank. Any ordering of these levels as a hierarchy has to come from the
		/// caller, not from these properties.
		/// </summary>
		public static string ReferenceNumberSearchLevelType_InvoiceGroupLevel
		{
			get => ResourceManager.GetString("ReferenceNumberSearchLevelType_InvoiceGroupLevel", resourceCulture);
		}
		
		public static string ReferenceNumberSearchLevelType_OrderTransactionLevel
		{
			get => ResourceManager.GetString("ReferenceNumberSearchLevelType_OrderTransactionLevel", resourceCulture);
		}
		
		public static string ReferenceNumberSearchLevelType_ProjectDeliveryGroupLevel
		{
			get => ResourceManager.GetString("ReferenceNumberSearchLevelType_ProjectDeliveryGroupLevel", resourceCulture);
		}
		
		public static string ReferenceNumberSearchLevelType_ProjectLevel
		{
			get => ResourceManager.GetString("ReferenceNumberSearchLevelType_ProjectLevel", resourceCulture);
		}
		
		public static string ReferenceNumberSearchLevelType_ProjectProductionGroupLevel
		{
			get => ResourceManager.GetString("ReferenceNumberSearchLevelType_ProjectProductionGroupLevel", resourceCulture);
		}
		
		public static string ReferenceNumberSearchLevelType_StructureDeliveryGroupLevel
		{
			get => ResourceManager.GetString("ReferenceNumberSearchLevelType_StructureDeliveryGroupLevel", resourceCulture);
		}
		
		public static string ReferenceNumberSearchLevelType_StructureLevel
		{
			get => ResourceManager.GetString("ReferenceNumberSearchLevelType_StructureLevel", resourceCulture);
		}
		
		public static string ReferenceNumberSearchLevelType_StructureProductionGroupLevel
		{
			get => ResourceManager.GetString("ReferenceNumberSearchLevelType_StructureProductionGroupLevel", resourceCulture);
		}
		
		/// <summary>
		/// Eight RefreshRate_ keys follow. Each supplies text only and none yields a duration.
		/// Rewording RefreshRate_FifteenMinutes, for example, changes only the displayed string and
		/// not any interval.
		/// </summary>
		public static string RefreshRate_FifteenMinutes
		{
			get => ResourceManager.GetString("RefreshRate_FifteenMinutes", resourceCulture);
		}
		
		public static string RefreshRate_FiveMinutes
		{
			get => ResourceManager.GetString("RefreshRate_FiveMinutes", resourceCulture);
		}
		
		public static string RefreshRate_NoRefresh
		{
			get => ResourceManager.GetString("RefreshRate_NoRefresh", resourceCulture);
		}
		
		public static string RefreshRate_OneHour
		{
			get => ResourceManager.GetString("RefreshRate_OneHour", resourceCulture);
		}
		
		public static string RefreshRate_TenMinutes
		{
			get => ResourceManager.GetString("RefreshRate_TenMinutes", resourceCulture);
		}
		
		public static string RefreshRate_ThirtyMinutes
		{
			get => ResourceManager.GetString("RefreshRate_ThirtyMinutes", resourceCulture);
		}
		
		public static string RefreshRate_ThreeHours
		{
			get => ResourceManager.GetString("RefreshRate_ThreeHours", resourceCulture);
		}
		
		public static string RefreshRate_TwoHours
		{
			get => ResourceManager.GetString("RefreshRate_TwoHours", resourceCulture);
		}
		
		public static string Region_Facility_bo
		{
			get => ResourceManager.GetString("Region_Facility_bo", resourceCulture);
		}
		
		public static string Region_Facility_bo_Description
		{
			get => ResourceManager.GetString("Region_Facility_bo_Description", resourceCulture);
		}
		
		/// <summary>
		/// ReportingSync_Error and ResetUserRefreshRates_Warning are fetched exactly like labels.
		/// Neither getter raises or logs anything, so reading them reports no error by itself.
		/// </summary>
		public static string ReportingSync_Error
		{
			get => ResourceManager.GetString("ReportingSync_Error", resourceCulture);
		}
		
		public static string ResetUserRefreshRates_Warning
		{
			get => ResourceManager.GetString("ResetUserRefreshRates_Warning", resourceCulture);
		}
		
		/// <summary>
		/// Resources_All and SchedulingItem_All further down are different keys. The shared suffix
		/// does not link them, so each is translated and looked up on its own.
		/// </summary>
		public static string Resources_All
		{
			get => ResourceManager.GetString("Resources_All", resourceCulture);
		}
		
		/// <summary>
		/// The ComponentAttributes_bo entries in this stretch return only resource text. No unit,
		/// measurement or number is appended by the getter.
		/// </summary>
		public static string RightBottomChordPitch_ComponentAttributes_bo
		{
			get => ResourceManager.GetString("RightBottomChordPitch_ComponentAttributes_bo", resourceCulture);
		}
		
		public static string RightBottomChordPitch_Roof_bo_Description
		{
			get => ResourceManager.GetString("RightBottomChordPitch_Roof_bo_Description", resourceCulture);
		}
		
		public static string RightHeelHeight_ComponentAttributes_bo
		{
			get => ResourceManager.GetString("RightHeelHeight_ComponentAttributes_bo", resourceCulture);
		}
		
		public static string RightHeelHeight_ComponentAttributes_bo_Description
		{
			get => ResourceManager.GetString("RightHeelHeight_ComponentAttributes_bo_Description", resourceCulture);
		}
		
		public static string RightTopChordPitch_ComponentAttributes_bo
		{
			get => ResourceManager.GetString("RightTopChordPitch_ComponentAttributes_bo", resourceCulture);
		}
		
		public static string RightTopChordPitch_ComponentAttributes_bo_Description
		{
			get => ResourceManager.GetString("RightTopChordPitch_ComponentAttributes_bo_Description", resourceCulture);
		}
		
		public static string RippedBevel_ComponentAttributes_bo
		{
			get => ResourceManager.GetString("RippedBevel_ComponentAttributes_bo", resourceCulture);
		}
		
		public static string RippedBevel_ComponentAttributes_bo_Description
		{
			get => ResourceManager.GetString("RippedBevel_ComponentAttributes_bo_Description", resourceCulture);
		}
		
		/// <summary>
		/// Role_AssignedContacts and Role_ConsolidatedStructureAssignedContacts each have a label
		/// key and a description key. These four are independent lookups, even though the longer
		/// key contains the shorter key's words.
		/// </summary>
		public static string Role_AssignedContacts_bo
		{
			get => ResourceManager.GetString("Role_AssignedContacts_bo", resourceCulture);
		}
		
		public static string Role_AssignedContacts_bo_Description
		{
			get => ResourceManager.GetString("Role_AssignedContacts_bo_Description", resourceCulture);
		}
		
		public static string Role_ConsolidatedStructureAssignedContacts_bo
		{
			get => ResourceManager.GetString("Role_ConsolidatedStructureAssignedContacts_bo", resourceCulture);
		}
		
		public static string Role_ConsolidatedStructureAssignedContacts_bo_Description
		{
			get => ResourceManager.GetString("Role_ConsolidatedStructureAssignedContacts_bo_Description", resourceCulture);
		}
		
		/// <summary>
		/// RotationAngle appears under two owner segments, ComponentItem and Item. The owner is
		/// part of the key, so the same attribute name under different owners can carry different
		/// text in the same culture.
		/// </summary>
		public static string RotationAngle_ComponentItem_bo
		{
			get => ResourceManager.GetString("RotationAngle_ComponentItem_bo", resourceCulture);
		}
		
		public static string RotationAngle_ComponentItem_bo_Description
		{
			get => ResourceManager.GetString("RotationAngle_ComponentItem_bo_Description", resourceCulture);
		}
		
		public static string RotationAngle_Item_bo
		{
			get => ResourceManager.GetString("RotationAngle_Item_bo", resourceCulture);
		}
		
		public static string RotationAngle_Item_bo_Description
		{
			get => ResourceManager.GetString("RotationAngle_Item_bo_Description", resourceCulture);
		}
		
		/// <summary>
		/// Four RoundingFactor_ keys follow: HalfHour, None, OneHour and QuarterHour. As with the
		/// refresh rates, the text holds no rounding step, so editing an entry's wording cannot
		/// change any rounding.
		/// </summary>
		public static string RoundingFactor_HalfHour
		{
			get => ResourceManager.GetString("RoundingFactor_HalfHour", resourceCulture);
		}
		
		public static string RoundingFactor_None
		{
			get => ResourceManager.GetString("RoundingFactor_None", resourceCulture);
		}
		
		public static string RoundingFactor_OneHour
		{
			get => ResourceManager.GetString("RoundingFactor_OneHour", resourceCulture);
		}
		
		public static string RoundingFactor_QuarterHour
		{
			get => ResourceManager.GetString("RoundingFactor_QuarterHour", resourceCulture);
		}
		
		/// <summary>
		/// SalesArea opens the OrderTransaction_bo block, and like each field that follows it has a
		/// label key and a description key fetched separately.
		/// </summary>
		public static string SalesArea_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesArea_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesArea_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesArea_OrderTransaction_bo_Description", resourceCulture);
		}
		
		/// <summary>
		/// The SalesPerson fields each have one label and one description. The fields are Alias,
		/// EmailAddress, FirstName, JobTitle, LastName, MiddleName, Name, Notes, PhoneNumber,
		/// PostalAddress, Suffix and Title. Adding a field means adding two properties and two
		/// entries, because neither key is built from the other.
		/// </summary>
		public static string SalesPersonAlias_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonAlias_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonAlias_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonAlias_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonEmailAddress_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonEmailAddress_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonEmailAddress_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonEmailAddress_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonFirstName_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonFirstName_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonFirstName_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonFirstName_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonJobTitle_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonJobTitle_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonJobTitle_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonJobTitle_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonLastName_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonLastName_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonLastName_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonLastName_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonMiddleName_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonMiddleName_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonMiddleName_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonMiddleName_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonName_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonName_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonName_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonName_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonNotes_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonNotes_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonNotes_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonNotes_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonPhoneNumber_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonPhoneNumber_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonPhoneNumber_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonPhoneNumber_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonPostalAddress_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonPostalAddress_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonPostalAddress_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonPostalAddress_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonSuffix_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonSuffix_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonSuffix_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonSuffix_OrderTransaction_bo_Description", resourceCulture);
		}
		
		public static string SalesPersonTitle_OrderTransaction_bo
		{
			get => ResourceManager.GetString("SalesPersonTitle_OrderTransaction_bo", resourceCulture);
		}
		
		public static string SalesPersonTitle_OrderTransaction_bo_Description
		{
			get => ResourceManager.GetString("SalesPersonTitle_OrderTransaction_bo_Description", resourceCulture);
		}
		
		/// <summary>
		/// Save_Header and Save_Message are two separate reads. A caller that shows both reads two
		/// keys under whatever resourceCulture holds at each read. If the culture changes between
		/// the two reads, the header and the message can come from different languages.
		/// </summary>
		public static string Save_Header
		{
			get => ResourceManager.GetString("Save_Header", resourceCulture);
		}
		
		public static string Save_Message
		{
			get => ResourceManager.GetString("Save_Message", resourceCulture);
		}
		
		/// <summary>
		/// SaveTextFile_DefaultExtension and SaveTextFile_FileTypeFilter take their exact
		/// characters from the entry for the active culture. The getters pass the text through
		/// unchecked, so a culture entry that alters the syntax of either string changes what the
		/// consumer receives.
		/// </summary>
		public static string SaveTextFile_DefaultExtension
		{
			get => ResourceManager.GetString("SaveTextFile_DefaultExtension", resourceCulture);
		}
		
		public static string SaveTextFile_FileTypeFilter
		{
			get => ResourceManager.GetString("SaveTextFile_FileTypeFilter", resourceCulture);
		}
		
		/// <summary>
		/// ScheduledDate, ScheduledPriority and ScheduledUnitSize each have a CalendarUnit key. The
		/// first two also have a ServicingPeriod label and description, and each of these is its
		/// own literal and lookup.
		/// </summary>
		public static string ScheduledDate_CalendarUnit_bo
		{
			get => ResourceManager.GetString("ScheduledDate_CalendarUnit_bo", resourceCulture);
		}
		
		public static string ScheduledDate_ServicingPeriod_bo
		{
			get => ResourceManager.GetString("ScheduledDate_ServicingPeriod_bo", resourceCulture);
		}
		
		public static string ScheduledDate_ServicingPeriod_bo_Description
		{
			get => ResourceManager.GetString("ScheduledDate_ServicingPeriod_bo_Description", resourceCulture);
		}
		
		public static string ScheduledPriority_CalendarUnit_bo
		{
			get => ResourceManager.GetString("ScheduledPriority_CalendarUnit_bo", resourceCulture);
		}
		
		public static string ScheduledPriority_ServicingPeriod_bo
		{
			get => ResourceManager.GetString("ScheduledPriority_ServicingPeriod_bo", resourceCulture);
		}
		
		public static string ScheduledPriority_ServicingPeriod_bo_Description
		{
			get => ResourceManager.GetString("ScheduledPriority_ServicingPeriod_bo_Description", resourceCulture);
		}
		
		public static string ScheduledUnitSize_CalendarUnit_bo
		{
			get => ResourceManager.GetString("ScheduledUnitSize_CalendarUnit_bo", resourceCulture);
		}
		
		public static string Scheduling_CannotPerformOperationWorkstationNotAssociatedWithCalendar
		{
			// A long key is still one literal compared as a whole. A typo anywhere in it makes
			// only this property miss, and the compiler cannot catch it because the key is a plain
			// string.
			get => ResourceManager.GetString("Scheduling_CannotPerformOperationWorkstationNotAssociatedWithCalendar", resourceCulture);
		}
		
		public static string Scheduling_Module_OpenCommand_Label
		{
			get => ResourceManager.GetString("Scheduling_Module_OpenCommand_Label", resourceCulture);
		}
		
		public static string SchedulingItem_All
		{
			get => ResourceManager.GetString("SchedulingItem_All", resourceCulture);
		}
		
		public static string SchedulingItem_Floor
		{
			get => ResourceManager.GetString("SchedulingItem_Floor", resourceCulture);
		}
		
		public static string SchedulingItem_Roof
		{
			get => ResourceManager.GetString("SchedulingItem_Roof", resourceCulture);
		}
		
		public static string SchedulingItem_Wall
		{
			get => ResourceManager.GetString("SchedulingItem_Wall", resourceCulture);
		}
		
		/// <summary>
		/// SchedulingUnit_Exception, SchedulingUnit_InsertFailed and SchedulingUnit_UpdateFailed
		/// are message texts. The getters throw nothing themselves, so a failure is reported only
		/// by the code that reads and uses these strings.
		/// </summary>
		public static string SchedulingUnit_Exception
		{
			get => ResourceManager.GetString("SchedulingUnit_Exception", resourceCulture);
		}
		
		public static string SchedulingUnit_InsertFailed
		{
			get => ResourceManager.GetString("SchedulingUnit_InsertFailed", resourceCulture);
		}
		
		public static string SchedulingUnit_UpdateFailed
		{
			get => ResourceManager.GetString("SchedulingUnit_UpdateFailed", resourceCulture);
		}
		
		/// <summary>
		/// Thirteen SchedulingUnitType_ keys follow, running from BoardFoot to WorkUnits. None of
		/// them carries a numeric value, so their text can be reworded per culture without
		/// affecting how any unit is computed.
		/// </summary>
		public static string SchedulingUnitType_BoardFoot
		{
			get => ResourceManager.GetString("SchedulingUnitType_BoardFoot", resourceCulture);
		}
		
		public static string SchedulingUnitType_ContractPrice
		{
			get => ResourceManager.GetString("SchedulingUnitType_ContractPrice", resourceCulture);
		}
		
		public static string SchedulingUnitType_Custom
		{
			get => ResourceManager.GetString("SchedulingUnitType_Custom", resourceCulture);
		}
		
		public static string SchedulingUnitType_Formula
		{
			get => ResourceManager.GetString("SchedulingUnitType_Formula", resourceCulture);
		}
		
		public static string SchedulingUnitType_LinearFoot
		{
			get => ResourceManager.GetString("SchedulingUnitType_LinearFoot", resourceCulture);
		}
		
		public static string SchedulingUnitType_LumberPieces
		{
			get => ResourceManager.GetString("SchedulingUnitType_LumberPieces", resourceCulture);
		}
		
		public static string SchedulingUnitType_None
		{
			get => ResourceManager.GetString("SchedulingUnitType_None", resourceCulture);
		}
		
		public static string SchedulingUnitType_PlateWeight
		{
			get => ResourceManager.GetString("SchedulingUnitType_PlateWeight", resourceCulture);
		}
		
		public static string SchedulingUnitType_PretaxSubtotal
		{
			get => ResourceManager.GetString("SchedulingUnitType_PretaxSubtotal", resourceCulture);
		}
		
		public static string SchedulingUnitType_Price
		{
			get => ResourceManager.GetString("SchedulingUnitType_Price", resourceCulture);
		}
		
		public static string SchedulingUnitType_SellPrice
		{
			get => ResourceManager.GetString("SchedulingUnitType_SellPrice", resourceCulture);
		}
		
		public static string SchedulingUnitType_TotalPrice
		{
			get => ResourceManager.GetString("SchedulingUnitType_TotalPrice", resourceCulture);
		}
		
		public static string SchedulingUnitType_WorkUnits
		{
			get => ResourceManager.GetString("SchedulingUnitType_WorkUnits", resourceCulture);
		}
		
		public static string SearchGroup_ListItem_SavedSearches
		{
			get => ResourceManager.GetString("SearchGroup_ListItem_SavedSearches", resourceCulture);
		}
		
		/// <summary>
		/// SelectionList_Delete_InUse and SelectionList_Name_Unique contain two underscores each.
		/// The whole string, underscores included, is the key, so normalising the separators would
		/// break these lookups.
		/// </summary>
		public static string SelectionList_Delete_InUse
		{
			get => ResourceManager.GetString("SelectionList_Delete_InUse", resourceCulture);
		}
		
		public static string SelectionList_Name_Unique
		{
			get => ResourceManager.GetString("SelectionList_Name_Unique", resourceCulture);
		}
		
		public static string SelectionList_TrackingPoint_bo
		{
			get => ResourceManager.GetString("SelectionList_TrackingPoint_bo", resourceCulture);
		}
		
		public static string SelectionList_TrackingPoint_bo_Description
		{
			get => ResourceManager.GetString("SelectionList_TrackingPoint_bo_Description", resourceCulture);
		}
		
		/// <summary>
		/// SelectionListBooleanCollection_No and SelectionListBooleanCollection_Yes are localized
		/// entries. Their text changes with resourceCulture, so comparing stored or typed data
		/// against them gives culture-dependent results. The getters return display text, not a
		/// culture-neutral value.
		/// </summary>
		public static string SelectionListBooleanCollection_No
		{
			get => ResourceManager.GetString("SelectionListBooleanCollection_No", resourceCulture);
		}
		
		public static string SelectionListBooleanCollection_Yes
		{
			get => ResourceManager.GetString("SelectionListBooleanCollection_Yes", resourceCulture);
		}
		
		public static string SelectionListDefinitionLevel_System
		{
			get => ResourceManager.GetString("SelectionListDefinitionLevel_System", resourceCulture);
		}
		
		public static string SelectionListDefinitionLevel_User
		{
			get => ResourceManager.GetString("SelectionListDefinitionLevel_User", resourceCulture);
		}
		
		public static string SelectionLists_CannotMakeAllInactiveWarning
		{
			get => ResourceManager.GetString("SelectionLists_CannotMakeAllInactiveWarning", resourceCulture);
		}
		
		/// <summary>
		/// If a caller passes this or the other SelectionLists_ messages to string.Format, the
		/// placeholders live in the resource entries. Every culture's entry then needs placeholders
		/// that the supplied arguments can fill, or the formatting call throws.
		/// </summary>
		public static string SelectionLists_ChangePrecisionScaleConfirmMsg
		{
			get => ResourceManager.GetString("SelectionLists_ChangePrecisionScaleConfirmMsg", resourceCulture);
		}
		
		public static string SelectionLists_DeleteCategoryWarning
		{
			get => ResourceManager.GetString("SelectionLists_DeleteCategoryWarning", resourceCulture);
		}
		
		public static string SelectionLists_DeleteConfirmMsg
		{
			get => ResourceManager.GetString("SelectionLists_DeleteConfirmMsg", resourceCulture);
		}
		
		public static string SelectionLists_DeleteItemsConfirmMsg
		{
			get => ResourceManager.GetString("SelectionLists_DeleteItemsConfirmMsg", resourceCulture);
		}
		
		public static string SelectionLists_SaveError
		{
			get => ResourceManager.GetString("SelectionLists_SaveError", resourceCulture);
		}
		
		public static string SelectionListsDataTransferProvider_Name
		{
			get => ResourceManager.GetString("SelectionListsDataTransferProvider_Name", resourceCulture);
		}
		
		/// <summary>
		/// ServiceName, ServiceTotalCost, ServiceTotalPrice and ServiceUnitPrice under
		/// TransactionService_bo have no _Description properties among those listed here. Code that
		/// builds a description key from a label key cannot rely on one existing for these four.
		/// </summary>
		public static string ServiceName_TransactionService_bo
		{
			get => ResourceManager.GetString("ServiceName_TransactionService_bo", resourceCulture);
		}
		
		public static string ServiceTotalCost_TransactionService_bo
		{
			get => ResourceManager.GetString("ServiceTotalCost_TransactionService_bo", resourceCulture);
		}
		
		public static string ServiceTotalPrice_TransactionService_bo
		{
			get => ResourceManager.GetString("ServiceTotalPrice_TransactionService_bo", resourceCulture);
		}
		
		public static string ServiceUnitPrice_TransactionService_bo
		{
			get => ResourceManager.GetString("ServiceUnitPrice_TransactionService_bo", resourceCulture);
		}
		
		public static string ServicingPeriod_bo
		{
			get => ResourceManager.GetString("ServicingPeriod_bo", resourceCulture);
		}
		
		public static string SetupJoints_ComponentAttributes_bo
		{
			get => ResourceManager.GetString("SetupJoints_ComponentAttributes_bo", resourceCulture);
		}
		
		public static string SetupJoints_ComponentAttributes_bo_Description
		{
			get => ResourceManager.GetString("SetupJoints_ComponentAttributes_bo_Description", resourceCulture);
		}
		
		/// <summary>
		/// ShapeString0 through ShapeString3 carry their digit in the key, not in an argument. A
		/// caller holding a number must map it to one of the four properties itself, and a number
		/// outside 0 to 3 has no property here.
		/// </summary>
		public static string ShapeString0
		{
			get => ResourceManager.GetString("ShapeString0", resourceCulture);
		}
		
		public static string ShapeString1
		{
			get => ResourceManager.GetString("ShapeString1", resourceCulture);
		}
		
		public static string ShapeString2
		{
			get => ResourceManager.GetString("ShapeString2", resourceCulture);
		}
		
		public static string ShapeString3
		{
			get => ResourceManager.GetString("ShapeString3", resourceCulture);
		}
		
		/// <summary>
		/// ShearPanelBearingConditionString_NONE and ShearPanelUseTypeString_NONE spell NONE in
		/// capitals, while other groups use None. The literal is what gets looked up, so keep its
		/// case exactly as written in both the property and the resource entry.
		/// </summary>
		public static string ShearPanelBearingConditionString_Foundation
		{
			get => ResourceManager.GetString("ShearPanelBearingConditionString_Foundation", resourceCulture);
		}
		
		public static string ShearPanelBearingConditionString_NONE
		{
			get => ResourceManager.GetString("ShearPanelBearingConditionString_NONE", resourceCulture);
		}
		
		/// <summary>
		/// Five ShearPanelUseTypeString_ keys follow. ShearPanelAndPortal has its own entry rather
		/// than being joined from ShearPanels and PortalColumns, so its wording is set
		/// independently of the other two.
		/// </summary>
		public static string ShearPanelUseTypeString_BraceFrame
		{
			get => ResourceManager.GetString("ShearPanelUseTypeString_BraceFrame", resourceCulture);
		}
		
		public static string ShearPanelUseTypeString_NONE
		{
			get => ResourceManager.GetString("ShearPanelUseTypeString_NONE", resourceCulture);
		}
		
		public static string ShearPanelUseTypeString_PortalColumns
		{
			get => ResourceManager.GetString("ShearPanelUseTypeString_PortalColumns", resourceCulture);
		}
		
		public static string ShearPanelUseTypeString_ShearPanelAndPortal
		{
			get => ResourceManager.GetString("ShearPanelUseTypeString_ShearPanelAndPortal", resourceCulture);
		}
		
		public static string ShearPanelUseTypeString_ShearPanels
		{
			get => ResourceManager.GetString("ShearPanelUseTypeString_ShearPanels", resourceCulture);
		}
		
		/// <summary>
		/// This last key is read like every other property here: it is static, has no setter, and
		/// makes one GetString call with resourceCulture per read. It returns whatever that lookup
		/// yields, with no default text of its own.
		/// </summary>
		public static string SheathingPliesBack_ComponentAttributes_bo
		{
			get => ResourceManager.GetString("SheathingPliesBack_ComponentAttributes_bo", resourceCulture);
		}
	}
}

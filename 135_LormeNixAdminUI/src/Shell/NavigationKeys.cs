/*
 * Holds the string keys that name the administration views, loosely grouped by area: facility,
 * business and operating company, materials, personnel, companies, labor, rule book, cost and
 * price setup, numbering schemes and security. Each value is a plain string, so two keys with the
 * same text could not be told apart, and spelling and spaces must match exactly wherever a key is
 * used. Because the members are const, their values are copied into every assembly that uses them,
 * so changing a value needs those assemblies rebuilt.
 */
namespace LormeNix.Admin.UI.Shell
{
    /// <summary>
    /// Keys used to navigate between the administration views.
    /// </summary>
    public static class NavigationKeys
    {
        /// <summary>
        /// The facility area key sits apart from the other facility keys, which follow the
        /// operating company keys below.
        /// </summary>
        public const string FacilityNavigationKey = "Facility";
        public const string BusinessNavigationKey = "Business";
        public const string BusinessOverviewNavigationKey = "BusinessOverview";
        public const string OperatingCompanyNavigationKey = "OperatingCompany";
        public const string OperatingCompanyOverviewNavigationKey = "OperatingCompanyOverview";
        public const string OperatingCompanyGlobalSettingsNavigationKey = "OperatingCompanyGlobalSettings";
        public const string OperatingCompanyCalculationsNavigationKey = "OperatingCompanyCalculations";
        public const string OperatingCompanyTrackingPointsNavigationKey = "OperatingCompanyTrackingPoints";
        public const string OperatingCompanyStandardNotesNavigationKey = "OperatingCompanyStandardNotes";
        /// <summary>
        /// The value ends in the plural "SelectionLists" while the constant name is singular; the
        /// value is what counts.
        /// </summary>
        public const string OperatingCompanySelectionListNavigationKey = "OperatingCompanySelectionLists";
        /// <summary>
        /// Unlike its neighbours, this value has no OperatingCompany prefix and contains a space.
        /// </summary>
        public const string OperatingCompanyHierarchyNavigationKey = "Business Hierarchy";
        public const string FacilityOverviewNavigationKey = "FacilityOverview";
        public const string FacilityDeliveryNavigationKey = "FacilityDelivery";
        public const string FacilityCostSettingsNavigationKey = "FacilityCostSettings";
        public const string FacilityServicesNavigationKey = "FacilityServices";
        public const string FacilitySetValuesNavigationKey = "FacilitySetValues";
        public const string FacilityTrackingPointsNavigationKey = "FacilityTrackingPoints";
        public const string FacilityResourceManagementNavigationKey = "FacilityResourceManagement";
        /// <summary>
        /// The value does not repeat the constant's name; the key text is "MaterialsManagement".
        /// </summary>
        public const string MMSNavigationKey = "MaterialsManagement";
        public const string PersonnelNavigationKey = "Personnel";
        public const string PersonnelEmployeeInformationNavigationKey = "PersonnelEmployeeInformation";
        public const string CompaniesNavigationKey = "Companies";
        /// <summary>
        /// Named without the NavigationKey suffix, yet it is declared in this class beside the
        /// other navigation keys.
        /// </summary>
        public const string CompanyListKey = "CompanyList";
        public const string LaborNavigationKey = "Labor";
        public const string LaborCostSchemesNavigationKey = "LaborCostSchemes";
        public const string LaborWorkTypesNavigationKey = "LaborWorkTypes";
        public const string RuleBookNavigationKey = "RuleBook";
        /// <summary>
        /// The value carries a RuleBook prefix that the constant name leaves out.
        /// </summary>
        public const string UnitBaseNavigationKey = "RuleBookUnitBase";
        public const string CostAndPriceSetupNavigationKey = "CostAndPriceSetup";
        public const string TaxGroupsNavigationKey = "TaxGroups";
        public const string DiscountGroupsNavigationKey = "DiscountGroups";
        public const string MarkupGroupsNavigationKey = "MarkupGroups";
        public const string PaymentTermsNavigationKey = "PaymentTerms";
        public const string SalesDeliveryAreaNavigationKey = "SalesDeliveryArea";
        public const string NumberingSchemesNavigationKey = "NumberingSchemes";
        public const string SecurityNavigationKey = "Security";
        /// <summary>
        /// Several security keys contain spaces ("Logon Users", "User Account", "Security
        /// Settings", "User Settings") while ActiveUsers does not, so copy the text exactly.
        /// </summary>
        public const string LogonUsersNavigationKey = "Logon Users";
        public const string RolesNavigationKey = "Roles";
        public const string UserAccountNavigationKey = "User Account";
        public const string SecuritySettingsNavigationKey = "Security Settings";
        public const string GroupsNavigationKey = "Groups";
        public const string ActiveUsersNavigationKey = "ActiveUsers";
        public const string UserSettingsNavigationKey = "User Settings";
        /// <summary>
        /// A new view needs its own constant with a value that no other key here already uses.
        /// </summary>
        public const string EntityLocksNavigationKey = "EntityLocks";
    }
}

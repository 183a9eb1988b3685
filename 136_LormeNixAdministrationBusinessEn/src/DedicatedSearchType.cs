namespace LormeNix.Administration.BusinessEntities
{
    /// <summary>
    /// Represents an dedicated search enum type.
    /// </summary>
    public enum DedicatedSearchType
    {
        /// <summary>
        /// Represents an active customer type companies.
        /// 
        /// Must be active and have a configuration block with the Company/Customer type.
        /// </summary>
        ActiveCustomerTypeCompanies,

        /// <summary>
        /// Represents an active not customer type companies.
        /// 
        /// Must be active but NOT have a configuration block with the Company/Customer type.
        /// </summary>
        ActiveNotCustomerTypeCompanies,

        /// <summary>
        /// Represents active not other type companies.
        /// 
        /// Must be active but NOT have a configuration block with the Company/Other type.
        /// </summary>
        ActiveNotOtherTypeCompanies,

        /// <summary>
        /// Represents active sales people.
        /// 
        /// Must be active and be marked at a sales person.
        /// </summary>
        ActiveSalesPeople,

        /// <summary>
        /// Represents an active employee, but does not have to be a sales person.
        /// </summary>
        ActiveEmployee,

        /// <summary>
        /// Represents a sales area, which has block relationships.  The searcher supports multiple configuration blocks.
        /// </summary>
        SalesAreaByBlocksInHierarchy,

        /// <summary>
        /// Represents all companies, regardless of any criteria.
        /// </summary>
        AllCompanies,

        /// <summary>
        /// Represents companies which reside on a configuration block.
        /// </summary>
        CompaniesByBlock,

        /// <summary>
        /// Represents the available employees with skills.
        /// </summary>
        ActiveEmployeesWithAtLeastOneSkill,

        /// <summary>
        /// Represents all active employees and personnel.
        /// </summary>
        ActiveEmployeePersonnel,

        /// <summary>
        /// Represents active employees with skills and also pre-selected employees.
        /// </summary>
        ActiveEmployeesWithAtLeastOneSkillOrSelectedEmployee,

        /// <summary>
        /// Represents an active customer type companies.
        /// Must be active and have a configuration block with the Company/Builder type.
        /// </summary>
        ActiveBuilderTypeCompanies,
        // The searches the admin screens (part 135) run that have none above, appended.
        InvolvedParty,
        Jurisdiction,
        User,
        Company,
        CompanyProfile,
        Employees
    }
}

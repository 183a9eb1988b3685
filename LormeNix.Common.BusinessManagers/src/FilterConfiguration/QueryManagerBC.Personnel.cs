using System;
using System.Data;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    public partial class QueryManagerBC
    {
        /// <summary>
        /// The people that hold a skill (rows with PersonnelId and PersonnelName), as the
        /// scheduling screens (part 183) list a skill's personnel; null where the query gave no table.
        /// </summary>
        public DataTable GetPersonnelBySkillType(Guid skillTypeId)
        {
            return QueryDAC.GetPersonnelBySkillType(skillTypeId);
        }

        /// <summary>
        /// The first and last names of the employees a user defined field lists (the scheduling
        /// screens' employee columns, part 183); null where the query gave no table.
        /// </summary>
        public DataTable GetEmployeeFirstAndLastNames(Guid userDefinedFieldId)
        {
            return QueryDAC.GetEmployeeFirstAndLastNames(userDefinedFieldId);
        }
    }
}

/*
 * Business component for Employee entities that checks aliases, follow-up email addresses and
 * whether an employee can be deleted, and that builds employees under a facility. Insert and
 * update run a shared email check and then an alias-uniqueness query on the EmployeeDAC. Deletion
 * is refused when an order transaction uses the employee or a user account is linked through
 * UserEmployeeBC. Static helpers maintain an employee's contact-information lists and skills. The
 * CustomFunction dispatcher gives callers id lookups and alias checks.
 */
using System;
using System.Collections.Generic;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.UserManagement
{
    public class EmployeeBC : RootEntityBC<Employee>, IAssociatesProviderBC
    {
        #region Custom Function Enum

        /// <summary>
        /// Operations reachable through ExecuteCustomFunction. Each case verifies its parameter
        /// types except GetUserIdsFromEmployees, which takes no parameters.
        /// </summary>
        public enum CustomFunction
        {
            GetEmployeeIdByUserId,
            GetEmployeeIdByPersonnelId,
            CheckEmployeeUnique,
            GetUserIdsFromEmployees,
        }

        #endregion

        #region Variables

        /// <summary>
        /// Resource keys for the broken rules raised below; the reference-OT key is sent with the
        /// employee's full name.
        /// </summary>
        private const string EmployeeAliasNotUniqueId = "Employee_Alias_NotUnique";
        private const string EmployeeDeleteReferenceOT = "Employee_Delete_ReferenceOT";
        private const string EmployeeEmailRequired = "Employee_Email_Required" ;
        private const string EmployeeCannotDeleteWhenUser = "Employee_CannotDeleteWhenUser";

        #endregion
        
        #region Properties

        /// <summary>
        /// Explicit cast of the base DAC; it throws InvalidCastException if this BC is not wired to
        /// an EmployeeDAC.
        /// </summary>
        private new Administration.DataAccess.UserManagement.EmployeeDAC MyDAC
        {
            get
            {
                return (Administration.DataAccess.UserManagement.EmployeeDAC)base.DAC;
            }
        }
        #endregion

        #region Static Members

        #region Contact Information

        /// <summary>
        /// Replaces the employee's email list with the given items and does nothing if any
        /// reference is null; an empty list clears the existing addresses. The phone and postal
        /// setters follow the same rule.
        /// </summary>
        public static void SetEmailAddresses(Employee employee, IList<EmailAddress> emailAddresses)
        {
            if (employee != null && employee.GetEmailAddresses() != null && emailAddresses != null)
            {
                employee.GetEmailAddresses().Clear();
                employee.GetEmailAddresses().AddRange(emailAddresses);
            }
        }

        public static void SetPhoneNumbers(Employee employee, IList<PhoneNumber> phoneNumbers)
        {
            if (employee != null && employee.GetPhoneNumbers() != null && phoneNumbers != null)
            {
                employee.GetPhoneNumbers().Clear();
                employee.GetPhoneNumbers().AddRange(phoneNumbers);
            }
        }

        public static void SetPostalAddresses(Employee employee, IList<PostalAddress> postalAddresses)
        {
            if (employee != null && employee.GetPostalAddresses() != null && postalAddresses != null)
            {
                employee.GetPostalAddresses().Clear();
                employee.GetPostalAddresses().AddRange(postalAddresses);
            }
        }

        #endregion

        /// <summary>
        /// Adds each of the given skills to the employee's skills unless it is already there.
        /// </summary>
        /// <param name="employee">The employee.</param>
        /// <param name="skills">The skills to add.</param>
        public static void AddEmployeeSkill(Employee employee, List<ApplicationSelectionListItem> skills)
        {
            bool skillFound;
            // A null employee or a null skills list throws here or at the loop. Each incoming
            // skill is matched by Id against the Skill of the existing entries. For existing A and
            // B and incoming [B, C], only C is created through EmployeeSkillBC and added.
            EntityCollection<EmployeeSkill> employeeSkills = employee.GetEmployeeSkills();
            foreach (ApplicationSelectionListItem skill in skills)
            {
                skillFound = false;
                foreach (EmployeeSkill employeeSkill in employeeSkills)
                {
                    if (employeeSkill.Skill.Id == skill.Id)
                    {
                        skillFound = true;
                        break;
                    }
                }
                if (!skillFound)
                {
                    EmployeeSkill empSkill = EmployeeSkillBC.CreateEmployeeSkill(skill);
                    employeeSkills.Add( empSkill );
                }
            }
        }

        /// <summary>
        /// Removes the given skills from the employee's skills.
        /// </summary>
        /// <param name="employee">The employee.</param>
        /// <param name="deletedItems">List of Deleted items</param>
        /// <returns>null in any case.</returns>
        public static BrokenRule RemoveEmployeeSkill(Employee employee, List<EmployeeSkill> deletedItems)
        {
            EntityCollection<EmployeeSkill> employeeSkills = employee.GetEmployeeSkills();
            // Walks deletedItems from last to first and asks BCHelper to remove each one from the
            // employee's skill collection; deletedItems itself is not changed here.
            for (int index = deletedItems.Count - 1; index >= 0; index--)
            {
                BCHelper.RemoveEntityFromCollection(employeeSkills,deletedItems[index]);
            }
            // Always returns null, so callers never get a broken rule from a removal.
            return null;
        }

        #endregion

        #region Overriden Functions

        /// <summary>
        /// Applies only when HasFollowUpEmail is set, and then needs at least one address with a
        /// non-empty Email. Addresses "" and "a@b" pass; an empty or null list fails.
        /// </summary>
        private static List<BrokenRule> CommonValidation(Employee emp)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            if (emp.HasFollowUpEmail)
            {
                bool isEmailAvailable = false;
                if (emp.EmailAddresses != null && emp.EmailAddresses.Count > 0)
                {
                    foreach (EmailAddress email in emp.EmailAddresses)
                    {
                        if (email.Email != null && !string.IsNullOrEmpty(email.Email))
                        {
                            isEmailAvailable = true;
                            break;
                        }
                    }
                }
                if (!isEmailAvailable)
                {
                    brokenRules.Add(new BrokenRule(emp, "Entity.EmailAddresses.CurrentItem.Email", EmployeeEmailRequired));
                }
            }
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);
            Employee employee = entity as Employee;
            // The order-transaction check runs first and returns at once. An employee with both a
            // transaction and a linked user therefore gets only the transaction rule.
            if (employee != null && MyDAC.HasOrderTransactionUsing(employee))
            {
                // Passes the employee's FullName in a string array together with the reference-OT
                // key, with no target entity.
                brokenRules.Add(new BrokenRule(EmployeeDeleteReferenceOT, new string[] { employee.FullName }, null));
                return brokenRules;
            }
            // Looks up the linked user through the UserEmployeeBC that NonEntityBCMapper supplies
            // for this DataContext. A result that is not a Guid? becomes null, and deletion is
            // then allowed.
            Guid? userId = (LormeNix.Infrastructure.BC.NonEntityBCMapper.Instance.GetNonEntityBC(DataContext, typeof(UserEmployeeBC).Name) as UserEmployeeBC).ExecuteNonEntityBCMethod(UserEmployeeBC.CustomFunction.GetUserIdByEmployeeId, new object[] { entity.Id }) as Guid?;
            if (userId != null)
            {
                brokenRules.Add(new BrokenRule(entity, EmployeeCannotDeleteWhenUser));
                return brokenRules;
            }
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseInsert( BaseEntity entity )
        {
            // Stays null when the entity is not an Employee, so this method then returns null
            // rather than an empty list; update behaves the same way.
            List<BrokenRule> brokenRules = null;
            Employee employee = entity as Employee;
            if (employee != null)
            {
                //Common Validation
                brokenRules = CommonValidation(employee);

                //Alias unique
                if (!MyDAC.IsAliasUnique( employee.Alias, null ))
                {
                    brokenRules.Add( new BrokenRule( employee, "Alias", EmployeeAliasNotUniqueId ) );
                }
            }

            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate( BaseEntity entity )
        {
            List<BrokenRule> brokenRules = null;
            Employee employee = entity as Employee;

            if (employee != null)
            {
                //Common Validation
                brokenRules = CommonValidation(employee);

                //Alias Unique
                if (!MyDAC.IsAliasUnique( employee.Alias, employee.Id ) )
                {
                    brokenRules.Add( new BrokenRule( employee, "Alias", EmployeeAliasNotUniqueId ) );
                }
            }

            return brokenRules;
        }

        #endregion

        #region ICreateEntityByParent Members

        /// <summary>
        /// Only a Facility parent yields an employee, with both the navigation property and
        /// FacilityId set. Any other parent, or null, returns null.
        /// </summary>
        public override BaseEntity CreateEntityByParent( BaseEntity parent )
        {
            Facility facility = parent as Facility;
            Employee employee = null;
            if( facility != null )
            {
                employee = new Employee();
                employee.Facility = facility;
                employee.FacilityId = facility.Id;
            }
            return employee;
        }

        #endregion
        
        #region ICustomFunctionEnabled Members

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Rejects enums other than this class's CustomFunction before the cast.
            this.VerifyCustomFunction<CustomFunction>(customFunction);

            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            switch (customFunction)
            {
                case CustomFunction.GetEmployeeIdByUserId:
                    this.VerifyParameters<Guid>(customFunction, parameters);
                    result = this.GetEmployeeIdByUserId((Guid)parameters[0]);
                    break;
                case CustomFunction.GetEmployeeIdByPersonnelId:
                    this.VerifyParameters<Guid>(customFunction, parameters);
                    result = this.GetEmployeeIdByPersonnelId((Guid)parameters[0]);
                    break;
                case CustomFunction.CheckEmployeeUnique:
                    // A null employee id excludes no stored row from the alias check.
                    this.VerifyParameters<string, Guid?>(customFunction, parameters);
                    result = this.CheckEmployeeUnique((string)parameters[0], (Guid?)parameters[1]);
                    break;
                case CustomFunction.GetUserIdsFromEmployees:
                    // Takes no parameters, so nothing is verified before the DAC call.
                    result = MyDAC.GetUserIdsFromEmployees();
                    break;
                default:
                    this.VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }

        internal Guid? GetEmployeeIdByUserId(Guid userId)
        {
           return MyDAC.GetEmployeeIdByUserId(userId);
        }

        /// <summary>
        /// The argument, though named userId, is passed on as the personnel id.
        /// </summary>
        internal Guid GetEmployeeIdByPersonnelId(Guid userId)
        {
            return MyDAC.GetEmployeeIdBasedOnPersonnelId(userId);
        }

        internal bool CheckEmployeeUnique(string alias, Guid? employeeId)
        {
            return this.MyDAC.IsAliasUnique(alias, employeeId);
        }

        #endregion

        /// <summary>
        /// Returns Employee for any master container type.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(Employee) };
        }

        /// <summary>
        /// Reads the employee's name from the data reader through the DAC; ownerType plays no part.
        /// </summary>
        public object GetPropertiesOfAssociate( TypedDataReader dataReader, Type ownerType )
        {
            return MyDAC.GetEmployeeNameById(dataReader);
        }
    }
}

/*
 * Resolves employees for job creation. GetSalesPerson takes the sales person from the company's
 * block details and otherwise asks the block relation manager for one linked to the customer.
 * GetRefreshedEmployee evicts the employee and any linked user from the entity caches and reloads
 * them. This means the returned employee reflects current stored data rather than a cached copy.
 */
using System;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    public class EmployeeDataProvider : IEmployeeDataProvider
    {
        private readonly ICompanyProfileBlockRelationManagerBC _companyProfileBlockRelationManagerBC;
        private readonly IEmployeeManagerBC _employeeManagerBC;

        public EmployeeDataProvider(ICompanyProfileBlockRelationManagerBC companyProfileBlockRelationManagerBC, IEmployeeManagerBC employeeManagerBC)
        {
            _companyProfileBlockRelationManagerBC = companyProfileBlockRelationManagerBC;
            _employeeManagerBC = employeeManagerBC;
        }

        /// <summary>
        /// Returns null whenever companyDetails is null, without consulting the relation manager;
        /// customer is read only in the fallback branch, where it must be non-null.
        /// </summary>
        public Employee GetSalesPerson(CompanyProfile customer, CompanyProfileBlockDetails companyDetails)
        {
            Employee salesPerson = null;
            if (companyDetails != null)
            {
                if (companyDetails.SalesPerson != null)
                {
                    salesPerson = companyDetails.SalesPerson;
                }
                else
                {
                    Guid? employeeId = _companyProfileBlockRelationManagerBC.GetSalesPersonByCompanyProfile(customer.Id);

                    if (employeeId.HasValue)
                    {
                        salesPerson = _employeeManagerBC.Get(employeeId.Value);
                    }
                }
            }
            return salesPerson;
        }

        public Employee GetRefreshedEmployee(Guid employeeId)
        {
            var userCache = EntityCacheFactory.Instance.GetCache<User>();
            var employeeCache = EntityCacheFactory.Instance.GetCache<Employee>();
            UserManagerBC userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();

            // Finds the user linked to this employee through a non-entity BC custom function; an
            // employee without a user gives no value, and the user steps are skipped.
            Guid? userId = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, UserEmployeeBC>(UserEmployeeBC.CustomFunction.GetUserIdByEmployeeId, employeeId);

            if (userId.HasValue)
            {
                // The user is evicted and reloaded before the employee so the user cache is
                // repopulated first; the result of userManagerBC.Get is discarded.
                userCache.Remove(userId.Value);
                userManagerBC.Get(userId.Value);
            }

            // Evicting the employee entry forces the following Get to load it again instead of
            // returning the cached instance.
            employeeCache.Remove(employeeId);
            return _employeeManagerBC.Get(employeeId);
        }

    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.UserManagement;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.UserManagement
{
    /// <summary>
    /// The manager controller of employees.
    /// </summary>
    public partial class EmployeeManagerBC : RootEntityManagerBC<Employee, EmployeeManagerBC>
    {
        protected override bool Realize(Employee entity)
        {
            return true;
        }

        /// <summary>
        /// Every employee, read from the database.
        /// </summary>
        public IEnumerable<Employee> GetAllEmployees()
        {
            return GetAllItems().Cast<Employee>().ToList();
        }

        /// <summary>
        /// The cached instance of the employee (the one the application holds), null where none is.
        /// </summary>
        public Employee GetEmployeeFromCache(Employee employee)
        {
            return Lookup(employee.Id);
        }

        /// <summary>
        /// The employee with its dependent entities, read from the database.
        /// </summary>
        public Employee GetFullyRealizedEmployee(Guid employeeId)
        {
            return Get(employeeId, true);
        }

        /// <summary>
        /// The employees of the facility, each with its dependent entities.
        /// </summary>
        public IEnumerable<Employee> GetFullyRealizedEmployeesForFacility(Guid facilityId)
        {
            return GetAllEmployees().Where(employee => employee.FacilityId == facilityId)
                .Select(employee => GetFullyRealizedEmployee(employee.Id)).ToList();
        }

        /// <summary>
        /// The employee of a user (the employee controller reads his id); null where he has none.
        /// </summary>
        public Employee GetEmployeeByUserId(Guid userId)
        {
            Guid? employeeId = TransactionManager.DefaultInstance.ExecuteCustomFunction<Guid?, Employee>(EmployeeBC.CustomFunction.GetEmployeeIdByUserId, userId);
            return employeeId == null ? null : Get(employeeId.Value);
        }

        /// <summary>
        /// The user ids of the employees that have a login, keyed by employee id.
        /// </summary>
        public Dictionary<Guid, Guid> GetUserIdsFromEmployees()
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<Dictionary<Guid, Guid>, Employee>(EmployeeBC.CustomFunction.GetUserIdsFromEmployees);
        }

        /// <summary>
        /// The stored image (an employee's signature) of the given id, read from the database.
        /// </summary>
        public ImageData GetImage(Guid imageId)
        {
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<ImageData, ImageDataBC>(ImageDataBC.CustomFunction.GetImage, imageId);
        }

        /// <summary>
        /// Stores the image (an employee's signature); an employee without one stores nothing.
        /// </summary>
        public void SetImage(ImageData imageData)
        {
            if (imageData != null)
            {
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<ImageData, ImageDataBC>(ImageDataBC.CustomFunction.SetImage, imageData);
            }
        }

        /// <summary>
        /// Deletes the stored image (an employee's signature); without one nothing is deleted.
        /// </summary>
        public void DeleteImage(ImageData imageData)
        {
            if (imageData != null)
            {
                TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<ImageData, ImageDataBC>(ImageDataBC.CustomFunction.DeleteImage, imageData);
            }
        }
    }
}

using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Admin.UI.Security
{
    /// <summary>
    /// A row of the user account list: an employee (none for an account of no employee) with its
    /// user account, and whether that account is new (not yet stored).
    /// </summary>
    public class Person : ObservableObject
    {
        private User _user;
        private bool _isNew;

        public Person(Employee employee, User user, bool isNew = false)
        {
            Employee = employee;
            _user = user;
            _isNew = isNew;
        }

        public Employee Employee { get; }

        public User User
        {
            get { return _user; }
            set { SetObject(ref _user, value, "User"); }
        }

        public bool IsNew
        {
            get { return _isNew; }
            set { Set(ref _isNew, value, "IsNew"); }
        }
    }
}

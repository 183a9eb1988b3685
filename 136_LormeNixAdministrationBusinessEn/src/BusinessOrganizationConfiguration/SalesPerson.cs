namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    using System;
    using System.Data.SqlTypes;

    using LormeNix.Administration.BusinessEntities.UserManagement;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// Represents an sales person.
    /// </summary>
    [Serializable]
    public class SalesPerson : BaseEntity
    {
        #region Fields
        private Guid _employeeId;
        [Associate("_employeeId")]
        private Employee _employee;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Get or Sets the Employee Id.
        /// </summary>
        public Guid EmployeeId
        {
            get
            {
                return this._employeeId;
            }
            set
            {
                // A change is raised only when the id differs. The Employee reference is not
                // updated to match.
                if (!this._employeeId.Equals(value))
                {
                    this._employeeId = value;
                    this.OnPropertyChanged("EmployeeId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Employee.
        /// </summary>
        public Employee Employee
        {
            get
            {
                return this._employee;
            }

            internal set
            {
                // This compares references. The setter is internal, so only this assembly attaches
                // the employee.
                if (this._employee != value)
                {
                    this._employee = value;
                    this.OnPropertyChanged("Employee");
                }
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SalesPerson"/> class.
        /// </summary>
        public SalesPerson()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SalesPerson"/> class.
        /// Constructor taking in an Id.
        /// </summary>
        /// <param name="id"> The id.</param>
        public SalesPerson(Guid id)
            : this()
        {
            this._id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SalesPerson"/> class.
        /// Constructor taking in an Entity.
        /// </summary>
        /// <param name="salesPersonId">The sales person id.</param>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        public SalesPerson(Guid salesPersonId, Guid employeeId, SqlBinary timeStamp)
            : this(salesPersonId)
        {
            // The employee id is written to the field, so construction raises no change
            // notification.
            this._employeeId = employeeId;
            this.TimeStamp = timeStamp;
        }
        #endregion Constructors
    }
}

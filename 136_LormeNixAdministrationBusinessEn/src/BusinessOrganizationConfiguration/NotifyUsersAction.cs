using System;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Represents a notification process action.
	/// </summary>
	public sealed class NotifyUsersAction: ActionConfiguration
	{
        #region Fields

        /// <summary>
        /// Conditions are interpreted against ConditionsLevel. Changing the level clears them (see
        /// ConditionsLevel).
        /// </summary>
        private string _conditions;
        private Administration.BusinessEntities.TrackingPoints.BusinessObjectType _conditionsLevel;
        private string _jobTitle;
        private Nullable<Guid> _skillsId;
        private Nullable<Guid> _employeesId;
        private bool _sendCustomerEmail;

        #endregion

        #region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyUsersAction"/> class.
		/// </summary>
		public NotifyUsersAction() {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyUsersAction"/> class.
		/// </summary>
		/// <param name="triggerConfigurationDatabaseId">The trigger configuration database id.</param>
		/// <param name="employeesId">The employees id.</param>
		public NotifyUsersAction(long triggerConfigurationDatabaseId, Nullable<Guid> employeesId, string conditions, TrackingPoints.BusinessObjectType conditionsLevel, Nullable<Guid> skillsId, string jobTitle, bool sendCustomerEmail)
            : base(triggerConfigurationDatabaseId) 
            {
                // The base constructor keeps the trigger configuration database id.
                _employeesId = employeesId;
                _conditions = conditions;
                _conditionsLevel = conditionsLevel;
                _skillsId = skillsId;
                _jobTitle = jobTitle;
                _sendCustomerEmail = sendCustomerEmail;
            }
		
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the conditions under which the notification is sent.
		/// </summary>
		/// <value>The conditions.</value>
		public string Conditions
		{
			get { return _conditions; }
			set { Set(ref _conditions, value, CommonProperties.Conditions); }
		}

		/// <summary>
		/// On what kind of object is this trigger set to run.
		/// </summary>
		/// <value>The conditions level.</value>
		public Administration.BusinessEntities.TrackingPoints.BusinessObjectType ConditionsLevel
		{
			// get; set conditions to be clean when ConditionsLevel is being changed
			get { return _conditionsLevel; }
			// Set returns true only on a real change, so the conditions are cleared only when the
			// level actually changes. Setting the same level keeps them.
			set { if (Set(ref _conditionsLevel, value, CommonProperties.ConditionsLevel)) Conditions = null; }
		}

		/// <summary>
		/// Gets or sets the job title.
		/// </summary>
		/// <value>The job title.</value>
		public string JobTitle
		{
			get { return _jobTitle; }
			set { Set(ref _jobTitle, value, CommonProperties.JobTitle); }
		}

		/// <summary>
		/// Gets or sets the skills id.
		/// </summary>
		/// <value>The skills id.</value>
		public Nullable<Guid> SkillsId
		{
			get { return _skillsId; }
			set { Set(ref _skillsId, value, CommonProperties.SkillsId); }
		}

		/// <summary>
		/// Gets or sets the employees id.
		/// </summary>
		/// <value>The employees id.</value>
		public Nullable<Guid> EmployeesId
		{
			get { return _employeesId; }
			set { Set(ref _employeesId, value, CommonProperties.EmployeesId); }
		}

        /// <summary>
        /// Gets or sets the send customer email flag.
        /// </summary>
        /// <value>Flag indicating if the message should be sent to Customer.</value>
        public bool SendCustomerEmail
        {
            get { return _sendCustomerEmail; }
            set { Set(ref _sendCustomerEmail, value, CommonProperties.SendCustomerEmail); }
        }		
        #endregion

		#region Copiable Implementation
		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// <returns></returns>
		public override ActionConfiguration Copy()
		{
			// The initializer assigns ConditionsLevel before Conditions, so clearing on a level
			// change does not lose the copied conditions. The trigger configuration database id and any base fields are not copied.
			var copy = new NotifyUsersAction
				{
                    ConditionsLevel = ConditionsLevel,
                    Conditions = Conditions,
					EmployeesId = EmployeesId,
                    JobTitle = JobTitle,
                    SendCustomerEmail = SendCustomerEmail,
                    SkillsId = SkillsId
				};
			return copy;
		}
		#endregion
	}
}

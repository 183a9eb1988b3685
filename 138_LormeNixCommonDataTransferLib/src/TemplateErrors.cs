namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Flags for problems found in a transfer template. The "not found" getters also report true
	/// when the matching database is not configured.
	/// </summary>
	public class TemplateErrors
	{
		private bool _incompatibleAction;
		private bool _fromDbNotConfigured;
		private bool _toDbNotConfigured;
		private bool _fromOrgNotFound;
		private bool _toOrgNotFound;
		private bool _toUsersNotFound;

		/// <summary>
		/// Gets or sets the incompatible action.
		/// </summary>
		/// <value>The incompatible action.</value>
		public bool IncompatibleAction
		{
			get { return _incompatibleAction; }
			set { _incompatibleAction = value; }
		}

		/// <summary>
		/// Gets or sets the FromDB not configured.
		/// </summary>
		/// <value>The FromDB not configured.</value>
		public bool FromDbNotConfigured
		{
			get { return _fromDbNotConfigured; }
			set { _fromDbNotConfigured = value; }
		}

		/// <summary>
		/// Gets or sets the ToDB not configured.
		/// </summary>
		/// <value>The ToDB not configured.</value>
		public bool ToDbNotConfigured
		{
			get { return _toDbNotConfigured; }
			set { _toDbNotConfigured = value; }
		}

		/// <summary>
		/// Gets or sets the FromOrg not found.
		/// </summary>
		/// <value>The FromOrg not found.</value>
		public bool FromOrgNotFound
		{
			// An unconfigured source database implies the source organization cannot be found,
			// whatever was set here.
			get { return _fromDbNotConfigured || _fromOrgNotFound; }
			set { _fromOrgNotFound = value; }
		}

		/// <summary>
		/// Gets or sets the ToOrg not found.
		/// </summary>
		/// <value>The ToOrg not found.</value>
		public bool ToOrgNotFound
		{
			// An unconfigured target database implies the target organization cannot be found.
			get { return _toDbNotConfigured || _toOrgNotFound; }
			set { _toOrgNotFound = value; }
		}

		/// <summary>
		/// Gets or sets the ToUsers not found.
		/// </summary>
		/// <value>The ToUsers not found.</value>
		public bool ToUsersNotFound
		{
			// An unconfigured target database also implies the target users cannot be found.
			get { return _toDbNotConfigured || _toUsersNotFound; }
			set { _toUsersNotFound = value; }
		}
	}
}

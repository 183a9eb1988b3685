using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.Resources;
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
	/// <summary>
	/// Used to pass a group entity by reference to the audit tracking executions. If the group has been deleted a new group will be created and
	/// returned to the Group Manager. Value object records do not carry enough information regarding the type of entity to create a new one.
	/// </summary>
	public class GroupWrapper : GenericOperationWrapper
	{
		private Group _group;

		#region C'tor

		public GroupWrapper()
		{
		}

		/// <summary>
		/// The group must not be null; its Reference is combined with the audit description to form
		/// the audit reference.
		/// </summary>
		public GroupWrapper(Group group, Guid facilityId, string auditDescription)
		{
			_group = group;
			_databaseId = group.DatabaseId;
			FacilityId = facilityId;
			Reference = string.Format("{0} - {1} {2}", _group.Reference, Resource.ReferencePropertyName, auditDescription);
		}

		#endregion C'tor

		#region Public Properties

		public Group Group
		{
			get { return _group; }
			set { _group = value; }
		}

		public string NoteValue
		{
			// Read through to the wrapped group, so it throws if Group has been set to null.
			get { return _group.NoteValue; }
		}

		#endregion Public Properties
	}

	public class ProductionGroupWrapper : GroupWrapper
	{
		#region C'tor

		public ProductionGroupWrapper()
			: base()
		{
		}

		public ProductionGroupWrapper(Group group, Guid facilityId, string auditDescription)
			: base(group, facilityId, auditDescription)
		{
		}

		#endregion C'tor

	}

	public class InvoiceGroupWrapper : GroupWrapper
	{
		#region C'tor

		public InvoiceGroupWrapper()
			: base()
		{
		}

		public InvoiceGroupWrapper(Group group, Guid facilityId, string auditDescription)
			: base(group, facilityId, auditDescription)
		{
			// Sets the owner type code for invoice groups; production groups keep the base value.
			this.OwnerType = (byte)6;
		}
		#endregion C'tor

	}
}

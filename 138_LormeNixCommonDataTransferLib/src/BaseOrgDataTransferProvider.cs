using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Intended for derived classes which expect a specific organization context for their export and
	/// import operations.
	/// </summary>
	public abstract class BaseOrgDataTransferProvider : BaseDataTransferProvider, IOrgDataTransferProvider
	{
		/// <summary>
		/// Context in which org-specific import and export should be performed.
		/// </summary>
		public virtual IOrganization Org
		{
			// Null until a caller assigns it. Set it before any org-specific import or export.
			get { return _org; }
			set { _org = value; }
		}

		IOrganization _org;
	}
}

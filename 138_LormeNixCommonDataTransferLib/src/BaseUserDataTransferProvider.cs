using System;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Intended for derived classes which expect a specific user context for their export and
	/// import operations.
	/// </summary>
	public abstract class BaseUserDataTransferProvider : BaseDataTransferProvider, IUserDataTransferProvider
	{
		/// <summary>
		/// User context in which user-specific import and export should be performed.
		/// </summary>
		public Guid UserId
		{
			// Guid.Empty until assigned. Nothing here checks that it was set.
			get { return _userId; }
			set { _userId = value; }
		}

		Guid _userId;
	}
}

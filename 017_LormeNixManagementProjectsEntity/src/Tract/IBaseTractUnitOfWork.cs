/*
 * Declares a unit of work that exposes a tract repository along with saving, change detection and
 * Entity Framework validation errors.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tract
{
	using System.Collections.Generic;
	using System.Data.Entity.Validation;

	public interface IBaseTractUnitOfWork
	{
		ITractRepository TractRepository { get; }

		void SaveChanges();

		bool HasChanges();

		IEnumerable<DbEntityValidationResult> GetValidationErrors();
	}
}

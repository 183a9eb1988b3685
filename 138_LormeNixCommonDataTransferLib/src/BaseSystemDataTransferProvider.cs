using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Intended for derived classes which perform their export and import operations
	/// in a system-wide context.
	/// </summary>
	public abstract class BaseSystemDataTransferProvider : BaseDataTransferProvider, ISystemDataTransferProvider
	{
	}
}

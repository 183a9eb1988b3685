namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// A provider whose export and import run system-wide, with no organization or user to set.
	/// </summary>
	public interface ISystemDataTransferProvider : IDataTransferProvider
	{
	}
}

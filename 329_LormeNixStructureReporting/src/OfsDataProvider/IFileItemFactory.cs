/*
 * Creates an IFileItem for a given file name.
 */
namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public interface IFileItemFactory
	{
		IFileItem CreateFileItem(string fileName);
	}
}

/*
 * Entry points that open an engineering job, or a named truss within it, from a folder.
 */
namespace LormeNix.EngineeringApp.Interfaces
{
	public interface IEngineeringApp
	{
		void OpenJob(string fullFolderPath, string engineeringJobFile);
		void OpenTruss(string fullFolderPath, string treName, string engineeringJobFile);
	}
}

/*
 * Declares an importer contract that tests whether a file can be imported and builds ReplicaData
 * from it.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.DataTransferLib
{
	public interface IDataTransferImporter
	{
		string FileTypesToImport { get; }
		bool CanImportFile(string fileToImport);
		ReplicaData SetupImportData(IDataContext dataContext, string fileToImport, int commandTimeout);
	}
}

/*
 * Declares data-transfer provider contracts. A provider exposes an id, a name, a settable data
 * context, an error message list and export options. It exports the selected items to a
 * MemoryBlob, and imports a blob checked against a schema version. Two derived interfaces add an
 * organization or a user id.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Core;
using LormeNix.Common.BusinessManagers.SystemConfiguration;

namespace LormeNix.Common.DataTransferLib
{
	public interface IDataTransferProvider
	{
		Guid ProviderId { get; }
		String ProviderName { get; }
		IDataContext Context { get; set; }

		List<string> ErrorMessages { get; }

		bool ImportsDirtyBlobs { get; }

		DataTransferGroupNode GetGroupNode();
		DataTransferGroupNode GetGroupNode(MemoryBlob blob, SchemaVersion dbVersion);

		IEnumerable<Tuple<Guid,String>> ExportOptions { get; }
		IEnumerable<Guid> SelectedExportOptionIds { get; set; }

		MemoryBlob ExportData(IEnumerable<ISelectedItem<String>> selectedIds);
		/// <summary>
		/// Takes the same ISelectedItem selection shape as ExportData, plus the schema version and
		/// an ImportMode.
		/// </summary>
		void ImportData(MemoryBlob blob, SchemaVersion dbVersion, IEnumerable<ISelectedItem<String>> selectedIds, ImportMode importMode);
	}

	public interface IOrgDataTransferProvider : IDataTransferProvider
	{
		IOrganization Org { get; set; }
	}

	public interface IUserDataTransferProvider : IDataTransferProvider
	{
		Guid UserId { get; set; }
	}
}

using LormeNix.Administration.Resources;
using System.ComponentModel;
using System.Resources;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// The different kind of folders available for Remote Designer to configure.
	/// </summary>
	public enum FolderType
	{
		/// <summary>
		/// StructureExport is zero and the default; appending members keeps existing values.
		/// </summary>
		StructureExport,
		StructureModel,
		StructureAttachments,
		TransactionAttachments,
		ProjectAttachments,
		Edit,
		Engineering,
		Internal,
		Job,
		Model,
		ModelFiles,
		SalesOrder,
		Structure,
		TemporaryReports
	}
}

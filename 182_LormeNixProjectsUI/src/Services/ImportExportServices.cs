using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.ModelFaces;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ModelApp.Interfaces.Drawings;
using LormeNix.ProjectManagement.BusinessEntities.AdjustPanelLocations;
using LormeNix.ProjectManagement.BusinessEntities.BuildingSpecification;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.PliAuditings;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessEntities.TestDesigns;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.ModelDataFile;
using LormeNix.ProjectManagement.BusinessManagers.PliAuditings;
using LormeNix.ProjectManagement.Resources;
using System.IO.Compression;
using System.Windows;
using System.Xml.Serialization;

namespace LormeNix.Projects.UI.Services
{
	public partial class ImportExportService : StructureServiceBase
	{
	}
}

using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Persistence.Utilities.TLFile;
using LormeNix.TrussBase;
using LormeNix.Integration.FramingModel;
using LormeNix.Foundation.Validation;
using LormeNix.FabricatedItems;
using LormeNix.Administration.BusinessEntities.Integration;
using System.Xml.XPath;
using LormeNix.ProjectManagement.BusinessEntities.Globalization;
using LormeNix.Foundation.Utilities;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Extensions;
using LormeNix.ProjectManagement.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.Utilities.Measurement;
using LormeNix.Projects.UI.Extensions;
using LormeNix.Administration.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.Projects.UI.Extensions.ProductItemStructures;
using LormeNix.Projects.UI.SortEngine;
using LormeNix.SortEngine;
using LormeNix.ProjectManagement.BusinessComponents.Manager;
using LormeNix.Projects.UI.Services.SyncService;

namespace LormeNix.Projects.UI.Services.ImportSync;
public sealed partial class ModelImporter : IModelImporter
{

}

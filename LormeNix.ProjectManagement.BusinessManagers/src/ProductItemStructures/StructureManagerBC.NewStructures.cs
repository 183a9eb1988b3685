using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The new structures the projects screens (part 182), the job creation API (part 153) and the
    /// load tests (part 075) make: the structure created under its transaction, its pre-save
    /// defaults, its folders (under its transaction's folder on the project facility's shared
    /// root), its model folder, its job names (the facility's job name configuration for the
    /// project's category) and what a copy keeps by the user's copy options.
    /// </summary>
    public partial class StructureManagerBC
    {
        /// <summary>
        /// The folder under a structure's own folder where its seals are kept.
        /// </summary>
        public const string SealsFolderName = "Seals";

        /// <summary>
        /// A new structure of the transaction (not yet among its structures: the pre-save defaults
        /// add it), on the transaction's job site and wastage schemes.
        /// </summary>
        public Structure CreateEntity(OrderTransaction orderTransaction)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            var structure = new Structure(Guid.NewGuid())
            {
                TransactionsId = orderTransaction.Id,
                IsMaster = orderTransaction.IsMaster,
                JobSiteInfo = orderTransaction.JobSiteInfo,
                JobSiteInfoId = orderTransaction.JobSiteInfoId,
                LengthRoundingWastageSchemeId = orderTransaction.LengthRoundingWastageSchemeId,
                QuantityRoundingWastageSchemeId = orderTransaction.QuantityRoundingWastageSchemeId,
                CostWastageSchemeId = orderTransaction.CostWastageSchemeId
            };

            if (orderTransaction.DatabaseId.HasValue)
            {
                structure.TransactionsDbId = orderTransaction.DatabaseId.Value;
            }

            return structure;
        }

        /// <summary>
        /// Readies new structures for their transaction's save: the export folder, the
        /// transaction's wastage schemes, one system product property for each
        /// product property type, and the structure added to the transaction. With
        /// <paramref name="persistJobSiteInfoId"/> the structures share the transaction's job site;
        /// <paramref name="isSuppressed"/> (the location admin setting is on: the feature
        /// IfLocationAdminSettingIsOn suppressed, as the options model import reads it) asks the same.
        /// </summary>
        public void SetPreSaveDefaultsForNewStructures(IEnumerable<Structure> structures, Project project, OrderTransaction orderTransaction, bool persistJobSiteInfoId = false, bool isSuppressed = false)
        {
            foreach (Structure structure in structures)
            {
                structure.TransactionsId = orderTransaction.Id;
                if (orderTransaction.DatabaseId.HasValue)
                {
                    structure.TransactionsDbId = orderTransaction.DatabaseId.Value;
                }

                if (persistJobSiteInfoId || isSuppressed || structure.JobSiteInfo == null)
                {
                    structure.JobSiteInfo = orderTransaction.JobSiteInfo;
                    structure.JobSiteInfoId = orderTransaction.JobSiteInfoId;
                }

                if (structure.ExportPath == null)
                {
                    structure.ExportPath = GenerateStructureFolderPath(structure, orderTransaction, project, FolderType.StructureExport, false);
                }

                structure.LengthRoundingWastageSchemeId = structure.LengthRoundingWastageSchemeId ?? orderTransaction.LengthRoundingWastageSchemeId;
                structure.QuantityRoundingWastageSchemeId = structure.QuantityRoundingWastageSchemeId ?? orderTransaction.QuantityRoundingWastageSchemeId;
                structure.CostWastageSchemeId = structure.CostWastageSchemeId ?? orderTransaction.CostWastageSchemeId;

                var existingTypes = new HashSet<ProductPropertyType>(structure.ProductProperties.Select(x => x.Name));
                structure.ProductProperties.AddRange(Enum.GetValues(typeof(ProductPropertyType)).OfType<ProductPropertyType>()
                    .Where(type => !existingTypes.Contains(type))
                    .Select(type => ProductPropertiesBC.CreateEntity(ProductPropertyCalculationType.System, type, structure.Id, 0f, null, new SqlBinary())));

                if (!orderTransaction.Structures.Contains(structure))
                {
                    OrderTransactionBC.AddStructure(orderTransaction, structure);
                }
            }
        }

        /// <summary>
        /// A structure's folder of the given kind: under its transaction's folder (on the project
        /// facility's shared root) a folder named by the structure's database id (its id before it
        /// is saved), and in it the facility's export or model subfolder where the kind is one; the
        /// model kinds name the model file too. With <paramref name="createFolder"/> the folder is
        /// made on disk.
        /// </summary>
        public DirectoryPath GenerateStructureFolderPath(Structure structure, OrderTransaction orderTransaction, Project project, FolderType folderType = FolderType.StructureExport, bool createFolder = true)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            DirectoryPath transactionFolder = OrderTransactionManagerBC.GenerateTransactionAttachmentFolderPath(orderTransaction, project);
            string structureFolder = structure.DatabaseId.HasValue ? structure.DatabaseId.Value.ToString() : structure.Id.ToString();
            string relativePath = string.IsNullOrEmpty(transactionFolder.RelativePath) ? structureFolder : Path.Combine(transactionFolder.RelativePath, structureFolder);

            Facility facility = project?.Facility;
            string subfolder = null;
            string fileName = null;
            switch (folderType)
            {
                case FolderType.StructureExport:
                case FolderType.Job:
                case FolderType.TemporaryReports:
                    subfolder = string.IsNullOrWhiteSpace(facility?.StructureExportFolder) ? Resource.ExportFolderName_Structure : facility.StructureExportFolder;
                    break;
                case FolderType.StructureModel:
                case FolderType.Engineering:
                    subfolder = facility?.StructureModelFolder;
                    break;
                case FolderType.Model:
                case FolderType.ModelFiles:
                    subfolder = facility?.StructureModelFolder;
                    fileName = GenerateStructureModelFileName(structure);
                    break;
                case FolderType.StructureAttachments:
                    subfolder = facility?.StructureAttachmentFolder;
                    break;
            }

            if (!string.IsNullOrWhiteSpace(subfolder))
            {
                relativePath = Path.Combine(relativePath, subfolder);
            }

            var path = new DirectoryPath(facility?.SharedRootPath, relativePath, fileName, false);
            if (createFolder && !string.IsNullOrEmpty(path.FullPath))
            {
                Directory.CreateDirectory(path.FullPath);
            }

            return path;
        }

        /// <summary>
        /// A structure's folder of the given kind, its transaction and project read by the
        /// structure's transaction id.
        /// </summary>
        public DirectoryPath GenerateStructureFolderPath(Structure structure, FolderType folderType, bool createFolder = true)
        {
            OrderTransaction orderTransaction = GetOrderTransaction(structure);
            Project project = GetProject(orderTransaction);
            return GenerateStructureFolderPath(structure, orderTransaction, project, folderType, createFolder);
        }

        private static Project GetProject(OrderTransaction orderTransaction)
        {
            return orderTransaction == null ? null : ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId);
        }

        /// <summary>
        /// Makes the folder of the structure's model on disk.
        /// </summary>
        public void CreateModelFolder(Structure structure, Model model)
        {
            string folder = model?.ModelPath?.FullPath;
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        /// <summary>
        /// Removes the seals folder of a structure (under its attachment folder) with its files; a
        /// structure with no such folder is passed over.
        /// </summary>
        public void DeleteSealsDirectory(Structure structure)
        {
            string attachmentFolder = structure?.AttachmentPath?.FullPath;
            if (string.IsNullOrEmpty(attachmentFolder))
            {
                return;
            }

            string sealsFolder = Path.Combine(attachmentFolder, SealsFolderName);
            if (Directory.Exists(sealsFolder))
            {
                Directory.Delete(sealsFolder, true);
            }
        }

        /// <summary>
        /// Gives each structure the job name its facility's job name configuration builds for the
        /// project's category; with <paramref name="saveStructures"/> each structure is saved and
        /// the rules its save breaks are returned.
        /// </summary>
        public List<BrokenRule> UpdateStructureJobNames(IEnumerable<Structure> structures, Project project, OrderTransaction orderTransaction, bool saveStructures = false)
        {
            var brokenRules = new List<BrokenRule>();
            JobNameConfigurationSettings settings = JobNameConfigurationSettingsManager.GetSettings(project.FacilityId);
            foreach (Structure structure in structures.ToList())
            {
                UpdateStructureJobName(structure, settings, project.Category, orderTransaction, project);
                if (saveStructures)
                {
                    brokenRules.AddRange(Update(structure));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Sets a structure's job name (and model name, where the configuration names one) from
        /// the configuration of the project category: the configured properties' values, blanks
        /// left out, joined by the configuration's delimiter. With no configuration the structure
        /// is named by its job number, else by its reference.
        /// </summary>
        public void UpdateStructureJobName(Structure structure, JobNameConfigurationSettings settings, ApplicationSelectionListItem projectCategory, OrderTransaction orderTransaction)
        {
            Project project = GetProject(orderTransaction);
            UpdateStructureJobName(structure, settings, projectCategory, orderTransaction, project);
        }

        private static void UpdateStructureJobName(Structure structure, JobNameConfigurationSettings settings, ApplicationSelectionListItem projectCategory, OrderTransaction orderTransaction, Project project)
        {
            JobNameConfiguration configuration = settings?.JobNameConfigurations?.FirstOrDefault(x => projectCategory != null && x.ProjectCategoryId == projectCategory.Id);
            string delimiter = configuration?.NameDelimiter ?? string.Empty;

            if (configuration?.JobNameProperties != null && configuration.JobNameProperties.Any())
            {
                structure.JobName = string.Join(delimiter, configuration.JobNameProperties
                    .Select(property => GetJobNamePropertyValue(property, structure, orderTransaction, project))
                    .Where(value => !string.IsNullOrWhiteSpace(value)));
            }
            else
            {
                structure.JobName = string.IsNullOrWhiteSpace(structure.JobNumber) ? structure.Reference : structure.JobNumber;
            }

            if (configuration?.ModelNameProperties != null && configuration.ModelNameProperties.Any())
            {
                string modelName = string.Join(delimiter, configuration.ModelNameProperties
                    .Select(property => Enum.TryParse(property.ToString(), out JobNameProperty jobNameProperty)
                        ? GetJobNamePropertyValue(jobNameProperty, structure, orderTransaction, project)
                        : null)
                    .Where(value => !string.IsNullOrWhiteSpace(value)));
                if (!string.IsNullOrWhiteSpace(modelName))
                {
                    structure.ModelName = modelName;
                }
            }
        }

        /// <summary>
        /// The value a job name property stands for; null for a value the structure, its
        /// transaction and project do not hold (the delivery area and customer are names kept
        /// elsewhere, by id).
        /// </summary>
        private static string GetJobNamePropertyValue(JobNameProperty property, Structure structure, OrderTransaction orderTransaction, Project project)
        {
            JobSiteInfo site = structure.JobSiteInfo ?? orderTransaction?.JobSiteInfo;
            switch (property)
            {
                case JobNameProperty.OrderTransactionName:
                    return orderTransaction?.Name;
                case JobNameProperty.StructureName:
                    return structure.Name;
                case JobNameProperty.StructureSiteName:
                    return site?.SiteName;
                case JobNameProperty.StructureLotNumber:
                    return site?.LotNumber;
                case JobNameProperty.StructureSubdivision:
                    return project?.SiteName;
                case JobNameProperty.StructureAddressLine1:
                    return site?.PostalAddress?.Street;
                case JobNameProperty.StructureAddressLine2:
                    return site?.PostalAddress?.Street2;
                case JobNameProperty.StructureCity:
                    return site?.PostalAddress?.City;
                case JobNameProperty.ModelName:
                    return structure.ModelName;
                case JobNameProperty.ModelNumber:
                    return structure.ModelNumber;
                case JobNameProperty.StructureCategory:
                    return structure.Category?.Value;
                case JobNameProperty.StructureElevation:
                    return structure.Elevation;
                case JobNameProperty.OrderTransactionPlanName:
                    return orderTransaction?.PlanName;
                case JobNameProperty.MultiFamilyLevelName:
                    return project?.Levels.FirstOrDefault(level => level.DatabaseId == structure.MultiFamilyLevelId)?.Name;
                case JobNameProperty.MultiFamilyPhaseName:
                    var structureLevel = project?.Levels.FirstOrDefault(level => level.DatabaseId == structure.MultiFamilyLevelId);
                    return structureLevel == null ? null : project.Phases.FirstOrDefault(phase => phase.DatabaseId == structureLevel.PhaseId)?.Name;
                case JobNameProperty.ProjectName:
                    return project?.Name;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The model file of a structure: its model name, else its reference, else its id, with
        /// the model file extension.
        /// </summary>
        private static string GenerateStructureModelFileName(Structure structure)
        {
            string name = !string.IsNullOrWhiteSpace(structure.ModelName) ? structure.ModelName
                : !string.IsNullOrWhiteSpace(structure.Reference) ? structure.Reference
                : structure.Id.ToString();
            foreach (char invalid in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(invalid, '_');
            }

            return name + Resource.ImportModel_ModelFileExtension;
        }

        /// <summary>
        /// Takes off a copied structure what the user's copy options leave behind: its
        /// user-defined values, its attachment folder, its delivery and production groups, and its
        /// price lock where the options unlock prices.
        /// </summary>
        public void ProcessCopyOptions(Structure structure, User user, Facility facility, OrderTransaction orderTransaction)
        {
            if (structure == null || user == null)
            {
                return;
            }

            UserCopyOptions options = user.CopyOptions;
            if (!options.HasFlag(UserCopyOptions.UserDefinedFields))
            {
                structure.UserDefinedValues.Clear();
            }

            if (!options.HasFlag(UserCopyOptions.Attachments))
            {
                structure.AttachmentPath = null;
            }

            if (!options.HasFlag(UserCopyOptions.DeliveryGroups))
            {
                foreach (var group in structure.DeliveryGroups.ToList())
                {
                    RemoveGroup(structure, group);
                }
            }

            if (!options.HasFlag(UserCopyOptions.ProductionGroups))
            {
                foreach (var group in structure.ProductionGroups.ToList())
                {
                    RemoveGroup(structure, group);
                }
            }

            if (options.HasFlag(UserCopyOptions.UnlockPrice))
            {
                structure.IsPriceLocked = false;
            }
        }

        /// <summary>
        /// Takes off the structure the components that none of these items (its items, child
        /// items included) is made of.
        /// </summary>
        public void RemoveUnusedComponents(Structure structure, IEnumerable<Item> items)
        {
            if (structure == null)
            {
                return;
            }

            var usedComponentIds = new HashSet<Guid>((items ?? Enumerable.Empty<Item>())
                .OfType<ComponentItem>()
                .Where(item => item.Component != null)
                .Select(item => item.Component.Id));

            foreach (var component in structure.Components.Where(component => !usedComponentIds.Contains(component.Id)).ToList())
            {
                structure.Components.Remove(component);
            }
        }

        /// <summary>
        /// The structure a set belongs to (the cached one, else the one read); null for no set.
        /// </summary>
        public Structure GetBySet(Set set)
        {
            if (set == null || set.StructureId == Guid.Empty)
            {
                return null;
            }

            return Lookup(set.StructureId) ?? Get(set.StructureId);
        }

        /// <summary>
        /// Stores a copy of a structure (made by the caller from <paramref name="sourceStructure"/>)
        /// under its transaction: its pre-save defaults, its transaction's save where
        /// <paramref name="saveOrderTransaction"/>, its attachment folder, the source model's files
        /// copied into its model folder (only the truss files named, where names are given; a copy
        /// linked to its master keeps the master's model times) and its job number. The rules the
        /// saves break are returned; nothing is copied after a broken save.
        /// </summary>
        public List<BrokenRule> SaveCopyOfStructure(Structure newStructure, OrderTransaction orderTransaction, Project project, Structure sourceStructure,
            bool saveOrderTransaction, IDictionary<Guid, Guid> mappedIds, IEnumerable<string> trussFileNames = null, bool isLinkingToMaster = false)
        {
            var brokenRules = new List<BrokenRule>();
            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();

            if (!newStructure.ModelId.HasValue || (sourceStructure != null && newStructure.ModelId == sourceStructure.ModelId))
            {
                newStructure.ModelId = mappedIds != null && sourceStructure?.ModelId != null && mappedIds.TryGetValue(sourceStructure.ModelId.Value, out Guid mappedModelId)
                    ? mappedModelId
                    : Guid.NewGuid();
            }

            SetPreSaveDefaultsForNewStructures(new[] { newStructure }, project, orderTransaction, true);
            if (saveOrderTransaction)
            {
                brokenRules.AddRange(orderTransactionManagerBC.Update(orderTransaction));
                if (brokenRules.Any())
                {
                    return brokenRules;
                }
            }

            newStructure.AttachmentPath = GenerateStructureFolderPath(newStructure, orderTransaction, project, FolderType.StructureAttachments);

            DirectoryPath sourceModelPath = sourceStructure?.ModelId == null ? null : ModelRetrievalAPI.GetModelPathByModelId(sourceStructure.ModelId.Value);
            DirectoryPath newModelPath = GenerateStructureFolderPath(newStructure, orderTransaction, project, FolderType.Model);
            if (!string.IsNullOrEmpty(sourceModelPath?.FullPath) && Directory.Exists(sourceModelPath.FullPath) && !string.IsNullOrEmpty(newModelPath.FullPath))
            {
                var namedTrussFiles = trussFileNames == null ? null : new HashSet<string>(trussFileNames.Select(Path.GetFileName), StringComparer.OrdinalIgnoreCase);
                var sourceTrussFiles = new HashSet<string>(GetTrussFileNames(sourceStructure).Select(Path.GetFileName), StringComparer.OrdinalIgnoreCase);
                foreach (string file in Directory.GetFiles(sourceModelPath.FullPath))
                {
                    string fileName = Path.GetFileName(file);
                    if (namedTrussFiles != null && sourceTrussFiles.Contains(fileName) && !namedTrussFiles.Contains(fileName))
                    {
                        continue;
                    }

                    string target = string.Equals(file, sourceModelPath.FilePath, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(newModelPath.FilePath)
                        ? newModelPath.FilePath
                        : Path.Combine(newModelPath.FullPath, fileName);
                    File.Copy(file, target, true);
                }
            }

            if (isLinkingToMaster && sourceStructure != null)
            {
                newStructure.ModelSavedDateTime = sourceStructure.ModelSavedDateTime;
                newStructure.ModelSyncDateTime = sourceStructure.ModelSyncDateTime;
            }

            UpdateJobNumber(newStructure, orderTransaction.Reference);
            return brokenRules;
        }
    }
}

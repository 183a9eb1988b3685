using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
    /// <summary>
    /// A structure the job creator's structure tab makes.
    /// </summary>
    public class NewStructureModel
    {
        public NewStructureModel(Structure structure)
        {
            Structure = structure;
        }

        public Structure Structure { get; }
    }

    /// <summary>
    /// The job creator's tab for the new structures (its reference rule checks it): one structure
    /// for each of the controller's number of structures, under the selected transaction (the copy
    /// of the structure copied, where one is), with the values an export file fills in (categories,
    /// import patterns, sites). Save stores them with their transaction, gives them their folders,
    /// job numbers and job names, and hands them to the controller.
    /// </summary>
    public class NewStructureTabViewModel : ValidatableViewModel, IJobCreatorInput
    {
        private readonly JobCreatorController _controller;
        private readonly StructureManagerBC _structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
        private readonly ObservableCollection<NewStructureModel> _structureModels = new ObservableCollection<NewStructureModel>();
        private readonly NumberingSystem _numberingSystem;
        private bool _isCreatingFromExportFile;

        public NewStructureTabViewModel(JobCreatorController controller)
        {
            _controller = controller;
            _numberingSystem = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>()
                .GetNumberingSystemUsedForGeneratingReference(Project?.Facility, CategoryType.StructureReference);

            _controller.NumberOfStructures.PropertyChanged += OnNumberOfStructuresChanged;
            SynchronizeStructureModels();
        }

        public Project Project => _controller.Project;

        /// <summary>
        /// The transaction the structures go under: the controller's selected one.
        /// </summary>
        public OrderTransaction OrderTransaction => _controller.SelectedOrderTransaction.Value;

        /// <summary>
        /// The numbering system that generates the structures' references (the facility's).
        /// </summary>
        public NumberingSystem NumberingSystem => _numberingSystem;

        public ObservableCollection<NewStructureModel> StructureModels => _structureModels;

        /// <summary>
        /// Whether the tab's values come from an export file.
        /// </summary>
        public bool IsCreatingFromExportFile
        {
            get { return _isCreatingFromExportFile; }
            set { Set(ref _isCreatingFromExportFile, value); }
        }

        /// <summary>
        /// Gives the structures, in order, the structure categories of these names (compared
        /// without case); an unknown name leaves that structure's category as it is.
        /// </summary>
        public void SetStructureCategories(List<string> categoryNames)
        {
            ForEachStructure(categoryNames, (structure, name) =>
            {
                var category = _controller.StructureCategories.FirstOrDefault(x => string.Equals(x.Value, name.Trim(), StringComparison.OrdinalIgnoreCase));
                if (category != null)
                {
                    structure.Category = category;
                    structure.CategoryId = category.Id;
                }
            });
        }

        /// <summary>
        /// Names, in order, the import pattern each structure's model is based on.
        /// </summary>
        public void SetStructureImportPatterns(List<string> importPatternNames)
        {
            ForEachStructure(importPatternNames, (structure, name) => structure.ModelImportPatternBasedOnName = name.Trim());
        }

        /// <summary>
        /// Gives the structures, in order, their own job sites (copies of the transaction's) with
        /// these site names, lots and addresses.
        /// </summary>
        public void SetStructureSiteAddresses(List<JobCreatorSiteAddress> siteAddresses)
        {
            if (siteAddresses == null)
            {
                return;
            }

            for (int index = 0; index < Math.Min(siteAddresses.Count, _structureModels.Count); index++)
            {
                Structure structure = _structureModels[index].Structure;
                if (structure.JobSiteInfo == null || (OrderTransaction != null && structure.JobSiteInfoId == OrderTransaction.JobSiteInfoId))
                {
                    var jobSiteInfo = (JobSiteInfo)(OrderTransaction?.JobSiteInfo?.GetCopy(new Dictionary<Guid, Guid>()) ?? new JobSiteInfo());
                    structure.JobSiteInfo = jobSiteInfo;
                    structure.JobSiteInfoId = jobSiteInfo.Id;
                }

                NewOrderTransactionTabViewModel.ApplySiteAddress(structure.JobSiteInfo, siteAddresses[index]);
            }
        }

        /// <summary>
        /// Stores the structures with their transaction (pre-save defaults, then the transaction's
        /// save), then gives them their attachment folders, job numbers and job names and saves the
        /// transaction again; the stored structures are the controller's.
        /// </summary>
        public IList<BrokenRule> Save(bool copyJobFiles)
        {
            var orderTransactionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            OrderTransaction orderTransaction = OrderTransaction;
            Project project = Project;
            List<Structure> structures = _structureModels.Select(x => x.Structure).ToList();

            _structureManagerBC.SetPreSaveDefaultsForNewStructures(structures, project, orderTransaction);
            var brokenRules = orderTransactionManagerBC.Update(orderTransaction);
            if (brokenRules.Any())
            {
                return brokenRules;
            }

            foreach (Structure structure in structures)
            {
                structure.AttachmentPath = _structureManagerBC.GenerateStructureFolderPath(structure, orderTransaction, project, FolderType.StructureAttachments);
            }

            _structureManagerBC.UpdateJobNumbers(structures, orderTransaction.Reference);
            _structureManagerBC.UpdateStructureJobNames(structures, project, orderTransaction);
            brokenRules.AddRange(orderTransactionManagerBC.Update(orderTransaction));
            if (brokenRules.Any())
            {
                return brokenRules;
            }

            foreach (Structure structure in structures.Where(x => !_controller.Structures.Contains(x)))
            {
                _controller.Structures.Add(structure);
            }

            return brokenRules;
        }

        /// <summary>
        /// Takes the structures not yet stored off their transaction and the controller.
        /// </summary>
        public void CancelChanges()
        {
            foreach (Structure structure in _structureModels.Select(x => x.Structure).Where(x => !x.DatabaseId.HasValue).ToList())
            {
                _controller.Structures.Remove(structure);
                OrderTransaction?.GetStructures().Remove(structure);
            }
        }

        public void Cleanup()
        {
            _controller.NumberOfStructures.PropertyChanged -= OnNumberOfStructuresChanged;
        }

        private void OnNumberOfStructuresChanged(object sender, PropertyChangedEventArgs e)
        {
            SynchronizeStructureModels();
        }

        /// <summary>
        /// Makes as many structures as the controller's number of structures (at least one): new
        /// ones under the selected transaction, the first a copy of the structure copied where
        /// there is one; extra ones are dropped from the end.
        /// </summary>
        private void SynchronizeStructureModels()
        {
            int count = Math.Max(1, _controller.NumberOfStructures.Value);
            while (_structureModels.Count > count)
            {
                _structureModels.RemoveAt(_structureModels.Count - 1);
            }

            while (_structureModels.Count < count && OrderTransaction != null)
            {
                Structure structure;
                if (_structureModels.Count == 0 && _controller.SourceStructureForCopy != null)
                {
                    structure = (Structure)_controller.SourceStructureForCopy.GetCopy(_controller.MappedIds);
                    structure.TransactionsId = OrderTransaction.Id;
                }
                else
                {
                    structure = _structureManagerBC.CreateEntity(OrderTransaction);
                }

                _structureModels.Add(new NewStructureModel(structure));
            }

            OnPropertyChanged(nameof(StructureModels));
        }

        private void ForEachStructure(List<string> values, Action<Structure, string> apply)
        {
            if (values == null)
            {
                return;
            }

            for (int index = 0; index < Math.Min(values.Count, _structureModels.Count); index++)
            {
                if (!string.IsNullOrWhiteSpace(values[index]))
                {
                    apply(_structureModels[index].Structure, values[index]);
                }
            }
        }
    }
}

/*
 * Backs a dialog that edits one tract master option: it picks a tract elevation, shows that
 * elevation's option tree for checking, reads release groups and levels from the elevation's
 * linked model file, and saves the choices. The constructor loads the elevations for the current
 * project and preselects one, and that setter then rebuilds the model path, the release group
 * nodes and the option tree. SaveAndClose runs SaveChanges, which copies the checked options and
 * serialized release groups back onto the master option. It adds the master option when it is new,
 * validates, and commits the unit of work only when no rule is broken.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity.Validation;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ValidationRules;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Resources;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Tract;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using LormeNix.ProjectManagement.BusinessEntities.Annotations;
using LormeNix.ProjectManagement.BusinessEntities.Catalog;
using LormeNix.ProjectManagement.BusinessEntities.Elevations;
using LormeNix.ProjectManagement.BusinessEntities.ModelInfo;
using LormeNix.ProjectManagement.BusinessManagers.Tract;
using LormeNix.Projects.UI.Dialogs.TractBuilder.Resources;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using Prism.Regions;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder
{
    public class TractOptionModelConfigurationViewModel : ValidatableViewModel
    {
        private readonly ObservableCollection<TractElevationResource> _tractElevations;
        private readonly TractMasterOptionModel _masterOptionModel;
        private readonly IStructureService _structureService;
        private readonly ITractService _tractService;
        private readonly ITractUnitOfWork _unitOfWork;
        private readonly DelegateCommand _saveAndCloseCommand;
        private readonly DelegateCommand _cancelChangesCommand;

        /// <summary>
        /// Root level of the option tree for the selected elevation; it is replaced as a whole each
        /// time the elevation changes.
        /// </summary>
        private ObservableCollection<TractOptionComboResource> _tractOptionsModelResources;
        private TractElevationResource _tractElevationResource;
        /// <summary>
        /// Parsed release group tree read from the model file; it is null when no model is linked
        /// or the string is blank.
        /// </summary>
        private ImportGroupNode _releaseGroupsNode;
        private ModelSourceType _modelSourceType;
        private string _modelPath;

        public TractOptionModelConfigurationViewModel(TractMasterOptionModel masterOptionModel, IStructureService structureService, ITractService tractService, ITractUnitOfWork unitOfWork, IProjectsController projectsController)
        {
            _tractService = tractService;
            _structureService = structureService;
            _unitOfWork = unitOfWork;
            _saveAndCloseCommand = new DelegateCommand(SaveAndClose);
            _cancelChangesCommand = new DelegateCommand(CancelChanges);

            // An id other than 0 swaps the passed object for the matching one from the service's
            // list for the current project, so edits land on that instance; a new master option
            // (id 0) is used as passed.
            if (masterOptionModel.TractMasterOptionId != 0)
                masterOptionModel = tractService.GetMasterOptionModels(projectsController.CachedCurrentProject.DatabaseId.Value).FirstOrDefault(x => x.TractMasterOptionId == masterOptionModel.TractMasterOptionId);

            _masterOptionModel = masterOptionModel;
            _tractElevations = new ObservableCollection<TractElevationResource>(tractService.GetTractElevationModels(projectsController.CachedCurrentProject.DatabaseId.Value).Select(x => new TractElevationResource(x)));
            // The StructuresId of the first existing option (null when there are none) chooses the
            // preselected elevation, falling back to the first one; assigning the property runs
            // its setter logic.
            var structuresId = masterOptionModel.Options.FirstOrDefault()?.StructuresId;
            SelectedTractElevationModel = _tractElevations.FirstOrDefault(x => x.StructuresId == structuresId) ?? _tractElevations.FirstOrDefault();
        }

        #region Command Properties
        public ICommand CloseCommand => _cancelChangesCommand;

        public ICommand SaveAndCloseCommand => _saveAndCloseCommand;

        #endregion

        #region Public Properties
        public ObservableCollection<TractOptionComboResource> TractOptionsModelResources
        {
            get => _tractOptionsModelResources;
            set => Set(ref _tractOptionsModelResources, value);
        }

        public ObservableCollection<TractElevationResource> TractElevationModels => _tractElevations;

        public ModelSourceType ModelSourceType
        {
            get => _modelSourceType;
            set => Set(ref _modelSourceType, value);
        }

        public string ModelPath
        {
            get => _modelPath;
            private set => Set(ref _modelPath, value);
        }
        public Array ModelSourceTypes => Enum.GetValues(typeof(ModelSourceType));

        public TractElevationResource SelectedTractElevationModel
        {
            get => _tractElevationResource;
            set
            {
                // Set returns false when the value is unchanged, so reselecting the same elevation
                // rebuilds nothing and keeps the checked state.
                if (Set(ref _tractElevationResource, value))
                {
                    // Cleared first so release groups from the previous elevation never remain
                    // when the new one has no model id.
                    ReleaseGroupsNode = null;

                    if (_tractElevationResource != null)
                    {
                        // The resource's own ModelId wins, otherwise the linked id is looked up by
                        // StructuresId; when neither gives a value, ModelPath keeps its previous
                        // value and release groups stay null.
                        var modelId = _tractElevationResource.ModelId ?? _tractService.GetLinkedModelId(_tractElevationResource.StructuresId);

                        if (modelId.HasValue)
                        {
                            ModelPath = ModelRetrievalAPI.GetModelPathByModelId(modelId.Value).FilePath;
                            ReadReleaseGroupsAndLevels(ModelPath);
                        }
                    }

                    if (_tractElevationResource == null)
                    {
                        TractOptionsModelResources = new ObservableCollection<TractOptionComboResource>();
                        return;
                    }

                    var optionModels = _tractService.GetTractOptionsByStructureIds(_tractElevationResource.StructuresId).ToList();
                    // Only options with no ParentOptionId become top-level items; a lookup of
                    // every option keyed by ParentOptionId is passed along with each root.
                    TractOptionsModelResources = new ObservableCollection<TractOptionComboResource>(optionModels.Where(x => x.TractOption.ParentOptionId == null).Select(x => new TractOptionComboResource(x, null, optionModels.ToLookup(y => y.TractOption.ParentOptionId, y => y))));

                    // Every option already on the master option is re-checked by a depth-first
                    // search of the whole tree by DatabaseId; ids not found in this elevation's
                    // tree are skipped.
                    foreach (var optionJunction in _masterOptionModel.Options.Select(x => x.TractOptionId))
                    {
                        var option = _tractOptionsModelResources.TraverseDepthFirst(x => x.SubOptions).FirstOrDefault(x => x.DatabaseId == optionJunction);
                        if (option != null)
                            option.IsOptionSelected = true;
                    }
                }
            }
        }

        public ImportGroupNode ReleaseGroupsNode
        {
            get => _releaseGroupsNode;
            private set
            {
                // LevelsNode is derived from this node, so a change here also raises its change
                // notice.
                if (Set(ref _releaseGroupsNode, value))
                    OnPropertyChanged("LevelsNode");
            }
        }

        /// <summary>
        /// The last child of the release groups node, cast to ImportGroupNode; it is null when
        /// there is no release groups node or that child is of another type.
        /// </summary>
        public ImportGroupNode LevelsNode => _releaseGroupsNode?.ChildImportTemplateNodes[_releaseGroupsNode.ChildImportTemplateNodes.Count - 1] as ImportGroupNode;
        #endregion

        /// <summary>
        /// Adds the message of every entity validation error that the unit of work reports to the
        /// base rules.
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            var brokenRules = base.Validate();

            foreach (var error in _unitOfWork.GetValidationErrors()
                .SelectMany(x => x.ValidationErrors))
            {
                brokenRules.Add(new BrokenRule(error.ErrorMessage));
            }

            return brokenRules;
        }

        #region Private Methods
        private void CancelChanges()
        {
            // A false result closes the dialog without committing the unit of work.
            OnRequestClose(false);
        }

        private void SaveAndClose()
        {
            // When saving fails, the errors have already been shown and the dialog stays open.
            if (SaveChanges())
                OnRequestClose(true);
        }

        private void ReadReleaseGroupsAndLevels(string fullModelPath)
        {
            // The current string is passed by ref so the read can replace it; the result is
            // written back to the master option and parsed into nodes.
            string releaseGroups = _masterOptionModel.ReleaseGroups;
            string unused1 = string.Empty;
            string unused2 = string.Empty;
            StructureService.ReadLevelAndGroupInfoFromModel(fullModelPath, _tractElevationResource.TractPlanModel.UseAlternateDesignPath, string.Empty, ref releaseGroups, ref unused1, ref unused2);
            _masterOptionModel.ReleaseGroups = releaseGroups;
            ReleaseGroupsNode = string.IsNullOrWhiteSpace(releaseGroups) ? null : MgmtSchemeManagerBC.GetReleaseGroupLevelSettingNodesFromString(releaseGroups);
        }

        private bool SaveChanges()
        {
            ResultInfo resultInfo = ResultInfo.ValidResult;
            var brokenRules = new List<BrokenRule>();
            
            // At least one option anywhere in the tree must be checked; otherwise a single broken
            // rule is raised and the master option is left untouched.
            if (!_tractOptionsModelResources.TraverseDepthFirst(x => x.SubOptions).Any(x => x.IsOptionSelected))
            {
                brokenRules.Add(new BrokenRule(null, "Option", "Option must be selected"));
            }
            else
            {
                // Options are replaced wholesale by the checked ones, in depth-first order, so
                // unchecking an option removes it.
                _masterOptionModel.Options.Clear();
                foreach (var tractOptionComboResource in _tractOptionsModelResources.TraverseDepthFirst(x => x.SubOptions).Where(x => x.IsOptionSelected))
                {
                    _masterOptionModel.Options.Add(tractOptionComboResource.TractOptionElevationModel);
                }

                // The release group tree, which may have been edited in the dialog, is serialized
                // back to a string.
                _masterOptionModel.ReleaseGroups = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(ReleaseGroupsNode);

                // An id of 0 marks a master option that has not been stored yet, so it is added
                // through the service; existing ones are changed in place.
                if (_masterOptionModel.TractMasterOptionId == 0)
                    _tractService.AddTractMasterOptionModel(_masterOptionModel);

                brokenRules.AddRange(Validate());
            }

            // Any broken rule is shown and stops the save, and the method then returns false; with
            // none, the unit of work commits.
            if (brokenRules?.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(Resource.System_Error_ValidatingData, brokenRules);
                resultInfo = new ResultInfo(brokenRules);
            }
            else
            {
                _unitOfWork.SaveChanges();
            }

            return !resultInfo.HasError;
        }
        #endregion
    }
}

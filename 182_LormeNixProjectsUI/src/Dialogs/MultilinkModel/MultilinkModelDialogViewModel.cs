/*
 * View model for a dialog in which the structures of a project tree are set up as link parents,
 * link children or copy children. The constructor flattens the tree down to its structure level,
 * restores existing links through the structure manager, gives each parent a colour and picks the
 * starting parent. Commands from the view then change roles: clicking a structure picks or drops
 * the current parent, and the child commands attach children to it or detach them by setting
 * LinkParent and LinkRole on the shared tree objects. The colour index is shared between the
 * initial load and later parent choices, so new parents continue the gallery where loading
 * stopped.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Projects.UI.Dialogs.MultilinkModel
{
    public class MultilinkModelDialogViewModel : EmptyViewModel
    {
        #region Private members

        /// <summary>
        /// Index into _gallery for the next new parent; it is seeded by PopulateLinkParent and
        /// wraps modulo the gallery length.
        /// </summary>
        private int _nextAvailableGalleryColorIndex = 0;
        private readonly DelegateCommand<LinkTreeObject> _currentLinkParentChangedCommand;
        private readonly DelegateCommand<LinkTreeObject> _linkChildSelectedCommand;
        private readonly DelegateCommand<LinkTreeObject> _copyChildSelectedCommand;
        private readonly DelegateCommand<LinkTreeObject> _linkParentColorChangedCommand;
        private readonly DelegateCommand<BaseEntity> _displayPreviewImageCommand;
        private readonly IMessageBoxService _messageBoxService;
        private readonly ICommonDialogService _commonDialogService;
        private IEnumerable<LinkTreeObject> _linkTreeObjects;
        private IEnumerable<LinkTreeObject> _structureLinkTreeObjects;
        private LinkTreeObject _currentLinkParent;
        private string _tips;
        private IImageWindow _imageWindow;
        private readonly bool _isMultiFamily;
        /// <summary>
        /// Eight colours; once more parents than that exist, colours repeat in the same order.
        /// </summary>
        private readonly Color[] _gallery = new[] { Colors.Red, Colors.Blue, Colors.Orange, Colors.Green, Colors.Yellow,
                                                    Colors.Pink, Colors.Lavender, Colors.LemonChiffon };

        #endregion Private members

        #region Properties

        public ObservableCollection<MgmtScheme> AvailableImportPatterns { get; } = new ObservableCollection<MgmtScheme>();

        #endregion Properties

        #region Constructor
        public MultilinkModelDialogViewModel(IEnumerable<LinkTreeObject> linkTreeObjects, Structure selectedStructure,
            IMessageBoxService messageBoxService, ICommonDialogService commonDialogService)
        {
            _messageBoxService = messageBoxService;
            _commonDialogService = commonDialogService;
            _linkTreeObjects = linkTreeObjects;

            // First throws if no root object carries a Project, so the tree must contain one.
            var project = linkTreeObjects.First(lto => lto.AssociatedEntity is Project).AssociatedEntity as Project;
            var availableModelImportPatternsTreeNodes = ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>().GetActiveMgmtSchemesWithBlankItem(project.Facility);
            foreach (var availableModelImportPattern in availableModelImportPatternsTreeNodes)
            {
                AvailableImportPatterns.Add(availableModelImportPattern);
            }

            // Both structural categories place structures four levels below the roots; other
            // categories place them two levels down.
            _isMultiFamily = project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilyStructural
                                                   || project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Structural;

            if (_isMultiFamily)
            {
                // This is a deferred LINQ query, re-run each time it is enumerated; roles and
                // parents survive because they are stored on the tree objects themselves.
                _structureLinkTreeObjects = linkTreeObjects.SelectMany(obj => obj.Children)
                                                           .SelectMany(obj => obj.Children)
                                                           .SelectMany(obj => obj.Children)
                                                           .SelectMany(obj => obj.Children);
            }
            else
            {
                _structureLinkTreeObjects = linkTreeObjects.SelectMany(obj => obj.Children)
                                                           .SelectMany(obj => obj.Children);
            }

            // Links must be restored before the starting parent is chosen below, because that
            // choice reads the LinkRole and LinkParent set here.
            PopulateLinkParent(_structureLinkTreeObjects);
            PopulateStructureImportPattern(_structureLinkTreeObjects);

            // With no selected structure the first structure is taken; otherwise the one with the
            // same Id. First throws if none matches.
            CurrentLinkParent = _structureLinkTreeObjects.First(obj => selectedStructure == null || obj.AssociatedEntity.Id == selectedStructure.Id);

            // A selected structure with no role leaves no parent chosen, a child hands over to its
            // parent, and a parent stays current.
            if (_currentLinkParent.LinkRole == LinkTreeRole.None)
            {
                CurrentLinkParent = null;
            }
            else if (_currentLinkParent.LinkParent != null)
            {
                CurrentLinkParent = _currentLinkParent.LinkParent;
            }

            _currentLinkParentChangedCommand = new DelegateCommand<LinkTreeObject>(OnCurrentLinkParentChanged);
            _linkChildSelectedCommand = new DelegateCommand<LinkTreeObject>(OnLinkChildSelected);
            _copyChildSelectedCommand = new DelegateCommand<LinkTreeObject>(OnCopyChildSelected);
            _linkParentColorChangedCommand = new DelegateCommand<LinkTreeObject>(OnLinkParentColorChanged);
            _displayPreviewImageCommand = new DelegateCommand<BaseEntity>(DisplayPreviewImage);
        }
        #endregion Constructor

        #region Commands

        public string Tips
        {
            get => _tips;
            set => Set(ref _tips, value);
        }

        public IEnumerable<LinkTreeObject> LinkTreeObjects => _linkTreeObjects;
        public IEnumerable<LinkTreeObject> StructureLinkTreeObjects => _structureLinkTreeObjects;

        public LinkTreeObject CurrentLinkParent
        {
            get => _currentLinkParent;
            set
            {
                // Tips is reset even when the value is unchanged, so the hint always matches
                // whether a parent is chosen.
                Set(ref _currentLinkParent, value);
                if (_currentLinkParent == null)
                {
                    Tips = Resource.MultilinkModelDialogTipInformation_DoubleClickSelectParent;
                }
                else
                {
                    Tips = Resource.MultilinkModelDialogTipInformation_ClickColorBoxSelectChild;
                }
            }
        }

        public bool ProcessSync { get; set; } = false;
        public ICommand CurrentLinkParentChangedCommand => _currentLinkParentChangedCommand;
        public ICommand LinkChildSelectedCommand => _linkChildSelectedCommand;
        public ICommand CopyChildSelectedCommand => _copyChildSelectedCommand;
        public ICommand LinkParentColorChangedCommand => _linkParentColorChangedCommand;
        public ICommand DisplayPreviewImageCommand => _displayPreviewImageCommand;

        public bool IsMultiFamily => _isMultiFamily;

        #endregion Commands

        #region Command handlers

        internal void CloseImageWindow()
        {
            if (_imageWindow != null)
            {
                _imageWindow.Close();
            }
        }

        /// <summary>
        /// Anything other than a Structure is ignored. One image window is created and reused; its
        /// Closed handler clears the field, so the next call opens a fresh one.
        /// </summary>
        private void DisplayPreviewImage(BaseEntity associatedEntity)
        {
            if (!((associatedEntity as Structure) is Structure imageStructure))
            {
                return;
            }

            if (_imageWindow == null)
            {
                _imageWindow = _commonDialogService.CreateImageWindow();
                _imageWindow.Closed += (object sender, System.EventArgs args) => { _imageWindow = null; };
                _imageWindow.Show();
            }
            _imageWindow.StructureDbId = imageStructure.DatabaseId;
            (_imageWindow as Window).Activate();
        }

        /// <summary>
        /// Out-of-project links and non-structures are ignored. Clicking the current parent again
        /// drops its parent role, but only when no structure's LinkedStructureId still points to
        /// it. Clicking a link child selects its parent; clicking a structure with no parent role
        /// makes it a parent with the next colour. Example: index 7 gives LemonChiffon and the
        /// index wraps to 0.
        /// </summary>
        private void OnCurrentLinkParentChanged(LinkTreeObject parent)
        {
            if (parent == null || !parent.IsStructure || parent.IsLinkOutsideOfProject) return;

            if (parent.LinkRole.HasFlag(LinkTreeRole.Parent) && parent == CurrentLinkParent)
            {
                if (!_structureLinkTreeObjects.Select(obj => obj.AssociatedEntity as Structure)
                                             .Any(st => st.LinkedStructureId == parent.AssociatedEntity.Id))
                {
                    RemoveParentRole();
                    return;
                }
            }
            if (parent.LinkRole == LinkTreeRole.LinkChild)
            {
                CurrentLinkParent = parent.LinkParent;
            }
            else if (!parent.LinkRole.HasFlag(LinkTreeRole.Parent))
            {
                CurrentLinkParent = parent;
                CurrentLinkParent.DisplayColor = new SolidColorBrush(_gallery[_nextAvailableGalleryColorIndex]);
                CurrentLinkParent.LinkRole |= LinkTreeRole.Parent;
                _nextAvailableGalleryColorIndex = (_nextAvailableGalleryColorIndex + 1) % _gallery.Length;
            }
            else
            {
                CurrentLinkParent = parent;
            }
        }

        /// <summary>
        /// Every child of the current parent loses its link and both child flags, while any other
        /// flags remain. The XOR turns Parent off only because the caller has checked that the flag
        /// is set. Clearing CurrentLinkParent then switches the tip text.
        /// </summary>
        private void RemoveParentRole()
        {
            var withLinkToParent = _structureLinkTreeObjects.Where(obj => obj.LinkParent == CurrentLinkParent);
            foreach (var memberStructure in withLinkToParent)
            {
                memberStructure.LinkParent = null;
                memberStructure.LinkRole &= ~LinkTreeRole.CopyChild & ~LinkTreeRole.LinkChild;
            }

            CurrentLinkParent.LinkRole ^= LinkTreeRole.Parent;
            CurrentLinkParent = null;
        }

        /// <summary>
        /// Shared by both child commands. Nothing happens without a current parent, for the parent
        /// itself, or for an out-of-project link, and a copy needs a parent that has a model.
        /// Choosing the same role under the same parent again undoes the link.
        /// </summary>
        private void OnChildSelected(LinkTreeObject child, LinkTreeRole linkRole)
        {
            if (_currentLinkParent == null || child == null || _currentLinkParent == child || child.IsLinkOutsideOfProject) return;

            if (linkRole == LinkTreeRole.CopyChild && !_currentLinkParent.ModelExists)
            {
                MessageBoxEx.ShowErrorMessage(Resource.MultilinkModelDialogError_ParentHasNoModelToCopy);
                return;
            }

            //if clicking the same child as currently linked to the current parent, then reset child-parent link
            if (child.LinkRole.HasFlag(linkRole) && child.LinkParent == _currentLinkParent)
            {
                child.LinkParent = null;
                child.LinkRole ^= linkRole;
            }
            else
            {
                //about to change the child - check if confirmation is needed to clear the existing model
                if (!child.LinkRole.HasFlag(linkRole) && child.LinkParent != _currentLinkParent)
                {
                    if (child.ModelExists)
                    {
                        CheckItem checkboxRemoveMembersModel = new CheckItem(Resource.RemoveModel_RemoveDesignFilesOnly) { IsChecked = true };
                        var answer = _messageBoxService.ShowQuestionMessage(Resource.ModelRemove_Confirmation, null, checkboxRemoveMembersModel);
                        if (answer == MessageBoxEx.ResultValue.Yes)
                        {
                            child.ClearStructure = checkboxRemoveMembersModel.IsChecked;
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                child.LinkParent = _currentLinkParent;

                if (linkRole == LinkTreeRole.CopyChild)
                {
                    // A copy child keeps a Parent flag it already had, so role Parent becomes
                    // CopyChild plus Parent, whereas a link child's role is replaced outright.
                    child.LinkRole = LinkTreeRole.CopyChild | (child.LinkRole & LinkTreeRole.Parent);
                }
                else
                {
                    child.LinkRole = linkRole;
                }
            }
        }

        private void OnLinkChildSelected(LinkTreeObject child)
        {
            OnChildSelected(child, LinkTreeRole.LinkChild);
        }

        private void OnCopyChildSelected(LinkTreeObject child)
        {
            OnChildSelected(child, LinkTreeRole.CopyChild);
        }

        /// <summary>
        /// Only parents are handled; each of their children refreshes its own colour so it follows
        /// the parent's new one.
        /// </summary>
        private void OnLinkParentColorChanged(LinkTreeObject linkTreeObj)
        {
            if (linkTreeObj == null || !linkTreeObj.LinkRole.HasFlag(LinkTreeRole.Parent))
            {
                return;
            }

            var children = _structureLinkTreeObjects.Where(obj => obj.LinkParent == linkTreeObj);
            foreach (var child in children)
            {
                child.RefreshDisplayColor();
            }
        }

        #endregion Command handlers

        #region Private methods
        /// <summary>
        /// Shallow-loaded structures get their model data and link target from the manager, and a
        /// link back to the structure itself means it is not linked. Structures that are already
        /// loaded use their stored LinkedStructureId. ToDictionary throws if two structures share
        /// an Id.
        /// </summary>
        private void PopulateLinkParent(IEnumerable<LinkTreeObject> structureTreeObjects)
        {
            Dictionary<LinkTreeObject, Color> assignLinkColorTo = new Dictionary<LinkTreeObject, Color>();
            var structuresById = structureTreeObjects.ToDictionary(linkTreeObj => linkTreeObj.AssociatedEntity.Id);

            var structureMangerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            int nextGalleryColorIndex = 0;
            Structure structure = null;
            Guid linkedStructureId;
            LinkTreeObject structureParent;
            long linkedStructureDatabaseId;
            Guid modelId;
            DateTime modelSaveDateTime;

            foreach (var linkTreeObj in structureTreeObjects)
            {
                structure = (Structure)linkTreeObj.AssociatedEntity;

                //IDM
                if (structure.ShallowLoaded)
                {
                    structureMangerBC.GetStructureLinkToData(structure.Id, structure.DatabaseId.Value, out linkedStructureId, out linkedStructureDatabaseId, out modelId, out modelSaveDateTime);
                    structure.ModelId = modelId;
                    structure.ModelSavedDateTime = modelSaveDateTime;

                    if (linkedStructureId == structure.Id)
                    {
                        continue;
                    }

                    structure.LinkedStructureId = linkedStructureId;
                    structure.LinkedStructureDbId = linkedStructureDatabaseId;
                }
                else
                {
                    //DDM
                    if (!structure.LinkedStructureId.HasValue)
                    {
                        continue;
                    }

                    linkedStructureId = structure.LinkedStructureId.Value;
                }

                if (!structuresById.ContainsKey(linkedStructureId))
                {
                    //Keep original configuration
                    linkTreeObj.MarkAsLinkOutsideOfProject();
                }
                else
                {
                    structureParent = structuresById[linkedStructureId];
                    linkTreeObj.LinkParent = structureParent;
                    linkTreeObj.LinkRole = LinkTreeRole.LinkChild;
                    if (!assignLinkColorTo.ContainsKey(structureParent))
                    {
                        structureParent.LinkRole = LinkTreeRole.Parent;
                        //save parents to assign colors to them later -- Only if there is actually child in the structureList
                        assignLinkColorTo.Add(structureParent, _gallery[nextGalleryColorIndex++ % _gallery.Length]);
                        structureParent.DisplayColor = new SolidColorBrush(assignLinkColorTo[structureParent]);
                    }
                }
            }

            // Three parents leave the index at 3, so the next parent chosen in the dialog gets
            // Orange.
            _nextAvailableGalleryColorIndex = nextGalleryColorIndex % _gallery.Length;
        }

        /// <summary>
        /// Patterns are matched by name without regard to case, and no match leaves ImportPattern
        /// null. A blank name takes the first available pattern, which throws if the list is empty.
        /// </summary>
        private void PopulateStructureImportPattern(IEnumerable<LinkTreeObject> structureTreeObjects)
        {
            foreach (var structureLinkTreeObject in structureTreeObjects)
            {
                var structure = (Structure)structureLinkTreeObject.AssociatedEntity;
                structureLinkTreeObject.ImportPattern = !string.IsNullOrWhiteSpace(structure.ModelImportPatternBasedOnName)
                                                    ? AvailableImportPatterns.FirstOrDefault(ip => ip.Name.ToLower() == structure.ModelImportPatternBasedOnName.ToLower())
                                                    : AvailableImportPatterns.First();
            }
        }
        #endregion Private methods
    }
}

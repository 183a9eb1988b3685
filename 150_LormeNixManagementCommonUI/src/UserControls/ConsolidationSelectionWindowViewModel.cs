using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Common.UI.Services;
using LormeNix.Materials.ModelAccess;
using Prism.Commands;

namespace LormeNix.Management.Common.UI.UserControls
{
    /// <summary>
    /// The consolidation dialog: which kinds of a consolidation group are selected, or a container
    /// node's consolidation (aggregate, accumulation scheme and its group settings).
    /// </summary>
    public class ConsolidationSelectionWindowViewModel : EmptyViewModel
    {
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _editGroupSettingsCommand;
        private readonly ImportGroupNode _consolidationGroupNode;
        private readonly IConsolidationNode _consolidationNode;
        private readonly List<ImportTemplateNode> _templateNodes;
        private readonly List<AccumulationGroupSetting> _accumulationGroupSettings;
        private readonly List<NodeSelection> _selections;
        private bool _aggregate;
        private Guid _accumulationSchemeId;

        public ConsolidationSelectionWindowViewModel(ImportGroupNode consolidationGroupNode, List<ImportTemplateNode> templateNodes, bool isReportGroupsAvailable, Facility facility)
            : this(null, consolidationGroupNode, templateNodes, isReportGroupsAvailable, facility)
        {
        }

        public ConsolidationSelectionWindowViewModel(IConsolidationNode consolidationNode, List<ImportTemplateNode> templateNodes, bool isReportGroupsAvailable, Facility facility)
            : this(consolidationNode, consolidationNode as ImportTemplateNode, templateNodes, isReportGroupsAvailable, facility)
        {
        }

        private ConsolidationSelectionWindowViewModel(IConsolidationNode consolidationNode, ImportTemplateNode node, List<ImportTemplateNode> templateNodes, bool isReportGroupsAvailable, Facility facility)
        {
            _consolidationNode = consolidationNode;
            _consolidationGroupNode = node as ImportGroupNode;
            _templateNodes = templateNodes ?? new List<ImportTemplateNode>();
            IsReportGroupsAvailable = isReportGroupsAvailable;
            Facility = facility;
            _selections = (node?.ChildImportTemplateNodes ?? new List<ImportTemplateNode>()).Select(child => new NodeSelection { Node = child, IsSelected = child.IsSelected }).ToList();
            _accumulationGroupSettings = consolidationNode?.AccumulationGroupSettings.ToList() ?? new List<AccumulationGroupSetting>();
            _aggregate = consolidationNode?.Aggregate ?? false;
            _accumulationSchemeId = consolidationNode?.AccumulationSchemeId ?? Guid.Empty;

            _okCommand = new DelegateCommand(OnOK);
            _editGroupSettingsCommand = new DelegateCommand(OnEditGroupSettings);
        }

        #region public properties

        public bool IsReportGroupsAvailable { get; }

        public Facility Facility { get; }

        public bool IsContainerNode => _consolidationNode != null;

        public IEnumerable<NodeSelection> Nodes => _selections;

        public bool Aggregate
        {
            get => _aggregate;
            set => Set(ref _aggregate, value, nameof(Aggregate));
        }

        public Guid AccumulationSchemeId
        {
            get => _accumulationSchemeId;
            set => Set(ref _accumulationSchemeId, value, nameof(AccumulationSchemeId));
        }

        public IEnumerable<AccumulationSchemeHandle> AccumulationSchemes => IsContainerNode ? new AccumulationSchemeService().GetAllAccumulationSchemes() : Enumerable.Empty<AccumulationSchemeHandle>();

        public IEnumerable<AccumulationGroupSetting> AccumulationGroupSettings => _accumulationGroupSettings;

        #endregion

        #region ICommand properties

        public ICommand OKCommand => _okCommand;

        public ICommand EditGroupSettingsCommand => _editGroupSettingsCommand;

        #endregion

        #region private methods

        /// <summary>
        /// The group settings are edited against the application categories of the template.
        /// </summary>
        private void OnEditGroupSettings()
        {
            List<(Guid, string)> allAppCats = Descendants(_templateNodes).OfType<Administration.BusinessEntities.Integration.ApplicationCategoryNode>()
                .Select(node => (node.NodeTypeId, node.Name)).Distinct().ToList();
            if (new AccumulationSchemeService().EditAccumulationGroupSettings(_accumulationGroupSettings, allAppCats, IsReportGroupsAvailable))
                OnPropertyChanged(nameof(AccumulationGroupSettings));
        }

        private static IEnumerable<ImportTemplateNode> Descendants(IEnumerable<ImportTemplateNode> nodes)
        {
            return nodes.SelectMany(node => new[] { node }.Concat(Descendants(node.ChildImportTemplateNodes ?? new List<ImportTemplateNode>())));
        }

        /// <summary>
        /// The nodes are written only here, so closing the dialog any other way leaves them untouched.
        /// </summary>
        private void OnOK()
        {
            foreach (NodeSelection selection in _selections)
                selection.Node.IsSelected = selection.IsSelected;

            if (_consolidationNode != null)
            {
                _consolidationNode.Aggregate = _aggregate;
                _consolidationNode.AccumulationSchemeId = _accumulationSchemeId;
                _consolidationNode.AccumulationGroupSettings.Clear();
                _consolidationNode.AccumulationGroupSettings.AddRange(_accumulationGroupSettings);
            }

            OnRequestClose(true);
        }

        #endregion

        /// <summary>
        /// A kind of the consolidation group, and whether the dialog has it selected.
        /// </summary>
        public class NodeSelection
        {
            public ImportTemplateNode Node { get; set; }

            public bool IsSelected { get; set; }
        }
    }
}

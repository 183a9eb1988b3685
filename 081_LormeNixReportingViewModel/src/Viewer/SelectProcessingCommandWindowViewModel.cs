using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// The choice of the processing command a collation flow's command node runs, among those the
    /// context manager offers; OK puts the chosen command on the node.
    /// </summary>
    public class SelectProcessingCommandWindowViewModel : BaseViewModel
    {
        private readonly ProcessingCommandNode _node;
        private readonly bool _isReadOnly;
        private ProcessingCommand _selectedCommand;

        public SelectProcessingCommandWindowViewModel(ProcessingCommandNode node, ReadOnlyCollection<ProcessingCommand> processingCommands, IContextManager contextManager, EditMode mode)
        {
            _node = node;
            _isReadOnly = mode == EditMode.View;
            ContextManager = contextManager;
            ProcessingCommands = processingCommands ?? new ReadOnlyCollection<ProcessingCommand>(new ProcessingCommand[0]);
            _selectedCommand = ProcessingCommands.FirstOrDefault(command => command.Id == node.CommandId);
            OkCommand = new DelegateCommand(parameter => Commit(), parameter => !_isReadOnly && _selectedCommand != null);
            CancelCommand = new DelegateCommand(parameter => Close(false));
        }

        public IContextManager ContextManager { get; }

        public ReadOnlyCollection<ProcessingCommand> ProcessingCommands { get; }

        public ProcessingCommand SelectedCommand
        {
            get { return _selectedCommand; }
            set { UpdateNonEntityProperty(nameof(SelectedCommand), ref _selectedCommand, value); }
        }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        private void Commit()
        {
            _node.CommandId = _selectedCommand.Id;
            _node.CommandName = _selectedCommand.Name;
            Close(true);
        }
    }
}

/*
 * Backs the options window, where the user edits a list of import/export settings schemes. The
 * constructor copies the given schemes and selects the first one. The two path commands ask the
 * service for a path and write it into the selected scheme. OK persists the whole list as user
 * settings before asking to close, while Cancel only asks to close.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;

namespace LormeNix.Production.ERPExport.MaterialConsolidator
{
    public class OptionsViewModel : EmptyViewModel
    {
        private readonly ICommand _exportPathCommand;
        private readonly ICommand _importPathCommand;
        private readonly ICommand _okCommand;
        private readonly ICommand _cancelCommand;
        private ImportExportSettingsScheme _selectedScheme;
        private readonly IMaterialConsolidatorService _materialConsolidatorService;
        private readonly ObservableCollection<ImportExportSettingsScheme> _schemeList;

        public OptionsViewModel(IEnumerable<ImportExportSettingsScheme> schemeList,
            IMaterialConsolidatorService materialConsolidatorService)
        {
            // The schemes are copied into a new collection, so adding or removing entries here
            // does not change the caller's sequence.
            _schemeList = new ObservableCollection<ImportExportSettingsScheme>(schemeList);
            // This is null when the scheme list is empty.
            SelectedScheme = SchemeList.FirstOrDefault();
            _okCommand = new DelegateCommand(SaveAndClose);
            // Cancel skips SettingsManagerBC.Update, so nothing is persisted on this path.
            _cancelCommand = new DelegateCommand(() => OnRequestClose());
            _exportPathCommand = new DelegateCommand(SetExportPath);
            _importPathCommand = new DelegateCommand(SetImportPath);
            _materialConsolidatorService = materialConsolidatorService;
        }

        public ImportExportSettingsScheme SelectedScheme
        {
            get { return _selectedScheme; }
            set { Set(ref _selectedScheme, value, () => SelectedScheme); }
        }

        public ObservableCollection<ImportExportSettingsScheme> SchemeList
        {
            get { return _schemeList; }
        }

        public ICommand ExportPathCommand
        {
            get { return _exportPathCommand; }
        }

        public ICommand ImportPathCommand
        {
            get { return _importPathCommand; }
        }

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        private void SaveAndClose()
        {
            // Every scheme in SchemeList is saved, not only the selected one, serialized as a List
            // of ImportExportSettingsScheme.
            SettingsManagerBC.Update(ImportExportSettingsScheme.SettingsId, SettingsOwnerType.User, null, SchemeList.ToList(),
                new XmlSerializer(typeof(List<ImportExportSettingsScheme>)));
            OnRequestClose();
        }

        private void SetImportPath()
        {
            // The current import path is passed as the starting point, and whatever GetPath
            // returns is stored as is.
            SelectedScheme.ImportPath = _materialConsolidatorService.GetPath(SelectedScheme.ImportPath);
        }

        private void SetExportPath()
        {
            SelectedScheme.ExportPath = _materialConsolidatorService.GetPath(SelectedScheme.ExportPath);
        }
    }
}

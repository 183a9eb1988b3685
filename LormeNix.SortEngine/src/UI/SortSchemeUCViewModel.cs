using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.SortEngine.Logging;
using LormeNix.SortEngine.Shared;
using LormeNix.SortEngine.UI.Shared;

namespace LormeNix.SortEngine.UI
{
    /// <summary>
    /// The sort scheme editor's view model: the schemes of an organization (those of the given
    /// providers), the selected one, whether they have unsaved changes, and saving (a new scheme
    /// is inserted, a stored one updated) or discarding them.
    /// </summary>
    public class SortSchemeUCViewModel : INotifyPropertyChanged
    {
        private readonly ISortSchemeSaveService _saveService;
        private readonly Guid _organizationId;
        private bool _hasChanges;
        private SortScheme _selectedScheme;

        public SortSchemeUCViewModel(ISortSchemeSaveService saveService, IEnumerable<ISortProviderUI> sortProviders, ISortSessionContext sessionContext,
            Guid organizationId, SortScheme selectedScheme, ISortSchemeLogSettingsManager logSettingsManager)
        {
            _saveService = saveService ?? throw new ArgumentNullException(nameof(saveService));
            SortProviders = sortProviders.ToList();
            SessionContext = sessionContext;
            _organizationId = organizationId;
            LogSettingsManager = logSettingsManager;
            Load(selectedScheme?.SchemeId);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<HasChangesEventArgs> HasChangesChanged;

        public IReadOnlyList<ISortProviderUI> SortProviders { get; }

        public ISortSessionContext SessionContext { get; }

        public ISortSchemeLogSettingsManager LogSettingsManager { get; }

        public ObservableCollection<SortScheme> SortSchemes { get; } = new ObservableCollection<SortScheme>();

        public SortScheme SelectedScheme
        {
            get { return _selectedScheme; }
            set
            {
                _selectedScheme = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedScheme)));
            }
        }

        public bool HasChanges
        {
            get { return _hasChanges; }
            set
            {
                if (_hasChanges != value)
                {
                    _hasChanges = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasChanges)));
                    HasChangesChanged?.Invoke(this, new HasChangesEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Stores every scheme; true when all were stored, and then no changes are left.
        /// </summary>
        public bool SaveScheme()
        {
            bool saved = true;
            foreach (SortScheme scheme in SortSchemes)
            {
                saved &= scheme.SchemeDbId == 0
                    ? _saveService.InsertSortScheme(scheme, _organizationId)
                    : _saveService.UpdateSortScheme(scheme, _organizationId);
            }

            if (saved)
            {
                HasChanges = false;
            }

            return saved;
        }

        /// <summary>
        /// Drops the unsaved edits and reads the schemes again.
        /// </summary>
        public void DiscardChanges()
        {
            _saveService.Refresh();
            Load(SelectedScheme?.SchemeId);
            HasChanges = false;
        }

        public void Refresh()
        {
            Load(SelectedScheme?.SchemeId);
        }

        private void Load(Guid? selectedSchemeId)
        {
            SortSchemes.Clear();
            foreach (SortScheme scheme in _saveService.GetSortEngineSchemesForOrganization(_organizationId))
            {
                SortSchemes.Add(scheme);
            }

            SelectedScheme = SortSchemes.FirstOrDefault(s => s.SchemeId == selectedSchemeId) ?? SortSchemes.FirstOrDefault();
        }
    }
}

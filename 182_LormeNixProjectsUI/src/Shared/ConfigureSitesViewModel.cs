/*
 * Backs a dialog that edits sites on a working copy. All sites are loaded sorted by name as the
 * original set and cloned into the editable list, and a blank site is appended and selected.
 * Validation flags case-insensitive duplicate names. Save drops blank-named rows from both lists
 * and passes them to UpdateSiteChanges. The dialog then closes with true, or with false after
 * showing any broken rules.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using Prism.Commands;

namespace LormeNix.Projects.UI.Shared
{
    public class ConfigureSitesViewModel : ValidatableViewModel
    {
        #region Fields

        private readonly DelegateCommand _addSiteCommand;
        private readonly DelegateCommand<Site> _removeSiteCommand;
        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand _saveAndCloseCommand;
        private readonly EntityCollection<Site> _sites;
        private readonly EntityCollection<Site> _originalSites;
        private Site _selectedSite;
        private readonly SiteManagerBC _mgrBC = ManagerBCMapper.Instance.GetManagerBC<SiteManagerBC, Site>();

        #endregion

        #region Constructors

        public ConfigureSitesViewModel()
        {
            _addSiteCommand = new DelegateCommand(AddSite);
            _removeSiteCommand = new DelegateCommand<Site>(RemoveSite);
            _closeCommand = new DelegateCommand(CloseDialog);
            _saveAndCloseCommand = new DelegateCommand(Save);

            // Sorting by name makes the grid start in alphabetical order. The clones on the next
            // line leave these originals untouched for the later comparison.
            _originalSites = new EntityCollection<Site>(_mgrBC.GetAllItems().OfType<Site>().OrderBy(x => x.Name));
            _sites = new EntityCollection<Site>(_originalSites.Select(x => (Site)x.Clone()));
            // Blank row ready for input. Save removes it if no name is entered.
            _sites.Add(_selectedSite = new Site());
        }

        #endregion

        #region Properties

        public ICommand RemoveSiteCommand => _removeSiteCommand;
        public ICommand AddSiteCommand => _addSiteCommand;
        public ICommand CloseCommand => _closeCommand;
        public ICommand SaveAndCloseCommand => _saveAndCloseCommand;
        public ObservableCollection<Site> Sites => _sites;

        public Site SelectedSite
        {
            get => _selectedSite;
            set => this.Set(ref _selectedSite, value, nameof(SelectedSite));
        }

        #endregion

        #region Validation

        public override IList<BrokenRule> Validate()
        {
            var brokenRules = base.Validate();
            if (!brokenRules.Any())
            {
                // Detect duplicate items (same site names)
                var duplicateNameItems = _sites
                    .GroupBy(x => x.Name?.ToLower())
                    .Where(x => x.Count() > 1 && !string.IsNullOrWhiteSpace(x.Key));
                // Names are compared lowercased, so "Depot" and "depot" collide, while null or
                // blank names are ignored. Only the first site in each duplicate group carries the
                // broken rule.
                foreach (var duplicateItem in duplicateNameItems)
                {
                    brokenRules.Add(new BrokenRule(duplicateItem.First(), nameof(Site.Name), "Validation_Format_FieldIsUnique",
                        new List<string> { duplicateItem.Key }));
                }
            }

            return brokenRules;
        }

        #endregion

        #region Methods

        private void CloseDialog()
        {
            OnRequestClose(false);
        }

        private void Save()
        {
            var brokenRules = Validate();
            if (brokenRules != null && brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessages(Resource.System_Error_ValidatingData, brokenRules);
                return;
            }

            // Sites with blank names are removed from both lists, matched by Id, before the
            // manager compares them. ToList avoids changing the list while it is being enumerated.
            foreach (var site in _sites.Where(x => string.IsNullOrWhiteSpace(x.Name)).ToList())
            {
                _sites.Remove(site);
                _originalSites.Remove(_originalSites.FirstOrDefault(x => x.Id == site.Id));
            }

            // Removed sites are not tracked separately; the manager sees removals only as sites
            // missing from the edited list.
            brokenRules = _mgrBC.UpdateSiteChanges(_originalSites, _sites);
            if (brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRules);
            }

            // The dialog closes even after a save failure, passing false in that case.
            OnRequestClose(!brokenRules.Any());
        }

        private void AddSite()
        {
            _sites.Add(SelectedSite = new Site());
        }

        private void RemoveSite(Site site)
        {
            _sites.Remove(site);
            // Also clears the grid row validation attached to the removed site.
            Validator.RemoveDataGridRowValidation(site);
        }

        #endregion
    }
}

/*
 * Backs the localization settings screen. It edits the stored list of countries, each with a name,
 * culture, currency code, exchange rate and default flag, and saves all changes in one batch.
 * Stored countries are cloned on load and split in two: those whose CultureId names a specific
 * culture on this machine are shown through a collection view, and the rest are kept apart but
 * still saved and rebased. Picking a list entry sets SelectedCountry, whose setter refreshes the
 * country and culture text shown in the dropdowns, while picking a name in the country combo
 * during an add fills in the name, the currency and the possible cultures. Load, refresh and
 * discard all go through InitializeCountryData, which selects the first country and clears
 * HasChanges.
 */
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Interfaces;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    public class LocalizationViewModel : DeletableBaseViewModel, ISyncOnDemand, IAdminLockable
    {
        /// <summary>
        /// Maps each trimmed region display name to the first specific culture name met for it,
        /// which is the list the country combo offers.
        /// </summary>
        private static readonly IDictionary<string, string> _allCountryNames;

        private readonly AdminLockingInfo _lockingInfo;
        private readonly IAdminSyncManager _syncManager;
        private readonly ObservableCollection<string> _countryNameListView;
        private readonly ObservableCollection<string> _currencyCodeListView;
        /// <summary>
        /// Keyed by specific culture name and holding that region's trimmed ISO currency symbol;
        /// OnCountrySelectionChanged reads it with the culture name taken from _allCountryNames.
        /// </summary>
        private static readonly IDictionary<string, string> _allCountryCurrencyCodes;
        /// <summary>
        /// Replaced, not mutated, by SetPotentialCultureDropdown, so the view must be told through
        /// a property change each time.
        /// </summary>
        private ObservableCollection<string> _cultureNameListView;

        private EntityCollection<Country> _countriesList;
        /// <summary>
        /// Stored countries whose CultureId matches no specific culture; they never appear in the
        /// view but are still saved and have their default flag and rates changed.
        /// </summary>
        private EntityCollection<Country> _uregisteredCountriesList;
        /// <summary>
        /// Default view over _countriesList; its current item is kept in step with SelectedCountry
        /// by the selection handlers.
        /// </summary>
        private ICollectionView _countries;
        private Country _selectedCountry;

        private DelegateCommand<Country> _listSelectionChangedCommand;
        private DelegateCommand _newCountryCommand;
        private DelegateCommand<string> _countrySelectionChangedCommand;
        private DelegateCommand<string> _localizationCountryIsDefaultChangeCommand;
        private string _selectedCountryDisplayName;
        private string _selectedCultureDisplayName;
        private bool _isCountryComboBoxFocused;
        private bool _isCultureEnabled;

        /// <summary>
        /// Built once per process from the cultures installed on the machine, so every instance
        /// shares the same lookups.
        /// </summary>
        static LocalizationViewModel()
        {
            _allCountryNames = new Dictionary<string, string>();
            _allCountryCurrencyCodes = new Dictionary<string, string>();

            foreach (CultureInfo c in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                RegionInfo r = new RegionInfo(c.Name);
                if (!_allCountryNames.ContainsKey(r.DisplayName))
                {
                    _allCountryNames.Add(r.DisplayName.Trim(), c.Name);
                }

                if (!_allCountryCurrencyCodes.Keys.Contains(r.TwoLetterISORegionName))
                {
                    _allCountryCurrencyCodes.Add(c.Name, r.ISOCurrencySymbol.Trim());
                }

            }
        }

        /// <summary>
        /// The culture list starts empty and is only filled once a country is chosen in the combo;
        /// the currency list drops duplicates because several cultures share one currency.
        /// </summary>
        public LocalizationViewModel(IEventAggregator eventAggregator, IAdminSyncManager syncManager, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _syncManager = syncManager;

            _newCountryCommand = new DelegateCommand(OnNewCountry);
            _listSelectionChangedCommand = new DelegateCommand<Country>(OnListSelectionChanged);
            _countrySelectionChangedCommand = new DelegateCommand<string>(OnCountrySelectionChanged);
            _localizationCountryIsDefaultChangeCommand = new DelegateCommand<string>(OnLocalizationCountryIsDefaultChangeCommand);

            List<string> names = new List<string>();
            List<string> cultures = new List<string>();
            List<string> currencyCodes = new List<string>();
            names.AddRange(_allCountryNames.Keys);
            names.Sort();
            currencyCodes.AddRange(_allCountryCurrencyCodes.Values);
            currencyCodes.Sort();

            _countryNameListView = new ObservableCollection<string>(names);
            _cultureNameListView = new ObservableCollection<string>(cultures);
            _currencyCodeListView = new ObservableCollection<string>(currencyCodes.Distinct().ToList());

            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.LocalizationLockingId);
        }

        public AdminLockingInfo LockingInfo
        {
            get { return _lockingInfo; }
        }

        public bool IsCountryComboBoxFocused
        {
            get
            {
                return _isCountryComboBoxFocused;
            }
            set
            {
                Set(() => IsCountryComboBoxFocused, ref _isCountryComboBoxFocused, value);
            }
        }

        public ObservableCollection<string> CountryNameListView
        {
            get
            {
                return _countryNameListView;
            }
        }

        public ObservableCollection<string> CultureNameListView
        {
            get
            {
                return _cultureNameListView;
            }
        }

        public ObservableCollection<string> CurrencyCodeListView
        {
            get
            {
                return _currencyCodeListView;
            }
        }

        public EntityCollection<Country> CountriesList
        {
            get
            {
                return _countriesList;
            }
        }

        public bool IsCultureEnabled
        {
            get
            {
                return _isCultureEnabled;
            }
        }

        public IEnumerable<Country> UnregisteredCountriesList
        {
            get { return _uregisteredCountriesList; }
        }

        /// <summary>
        /// Get the entities collection view.
        /// </summary>
        public ICollectionView Countries
        {
            get { return _countries; }
            set
            {
                _countries = value;
                OnPropertyChanged(() => Countries);
            }
        }

        /// <summary>
        /// Get and set the selected entity.
        /// </summary>
        public Country SelectedCountry
        {
            get { return _selectedCountry; }
            // Runs SetSelectedCountryInDropdown before notifying, which can rewrite the country's
            // Name and CultureId as a side effect of selection.
            set
            {
                _selectedCountry = value;

                SetSelectedCountryInDropdown();

                OnPropertyChanged(() => SelectedCountry);
            }
        }

        public System.Windows.Input.ICommand ListSelectionChangedCommand
        {
            get { return _listSelectionChangedCommand; }
        }

        public System.Windows.Input.ICommand NewCountryCommand
        {
            get { return _newCountryCommand; }
        }

        public System.Windows.Input.ICommand CountrySelectionChangedCommand
        {
            get { return _countrySelectionChangedCommand; }
        }

        public System.Windows.Input.ICommand LocalizationCountryIsDefaultChangeCommand
        {
            get { return _localizationCountryIsDefaultChangeCommand; }
        }


        public string SelectedCountryDisplayName
        {
            get
            {
                return _selectedCountryDisplayName;
            }
            set
            {
                _selectedCountryDisplayName = value;

                OnPropertyChanged(() => SelectedCountryDisplayName);
            }
        }

        public string SelectedCultureDisplayName
        {
            get
            {
                return _selectedCultureDisplayName;
            }
            // Writes through to the selected country: the display name is turned back into a
            // culture name and stored in CultureId, so a non-null value needs a selected country
            // and a display name that some specific culture has, or First throws.
            set
            {
                _selectedCultureDisplayName = value;

                if (value != null)
                {
                    CultureInfo[] getSpecificCultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

                    _selectedCountry.CultureId = getSpecificCultures.First(c => c.DisplayName == value).Name;

                    OnPropertyChanged(() => SelectedCultureDisplayName);
                }

            }
        }

        public IDictionary<string, string> AllCountryNames
        {
            get
            {
                return _allCountryNames;
            }
        }

        /// <summary>
        /// On a successful delete, the removed country leaves the local list and the first
        /// remaining country becomes selected.
        /// </summary>
        protected override void PostDelete(ResultInfo info)
        {
            if (!info.HasError && SelectedCountry != null)
            {
                // We'll remove the deleted country from the local list and update the selection.
                _countriesList.Remove(SelectedCountry);

                RefreshSelectedCountry();
            }

            base.PostDelete(info);
        }

        /// <summary>
        /// Before saving, a non-empty currency code and a set rate on the selected country are
        /// copied to every shown country with the same currency code, ignoring case, e.g. editing
        /// one EUR country's rate updates all EUR countries.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            Country selectedCountry = SelectedCountry;

            if(selectedCountry != null && !string.IsNullOrWhiteSpace(selectedCountry.CurrencyCode))
            {
                if (selectedCountry.ExchangeRate != null)
                {
                    foreach (Country country in Countries)
                    {
                        if (string.Compare(country.CurrencyCode, selectedCountry.CurrencyCode, true) == 0)
                        {
                            country.ExchangeRate = selectedCountry.ExchangeRate;
                        }
                    }
                }
            }
            
            List<ChangedEntity> changes = new List<ChangedEntity>();
            // Kept-apart countries are added back so the diff against the stored ordered list
            // covers the whole set, not just the shown ones.
            EntityCollection<Country> countriesColl = new EntityCollection<Country>(CountriesList);
            countriesColl.AddRange(UnregisteredCountriesList);
            
            EntityCache<Country> cache = EntityCacheFactory.Instance.GetCache<Country>();

            CountryManagerBC mgr = ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>();
            changes.AddRange(ManagerBCHelper.GetChanges(mgr.GetOrderedList(), countriesColl, cache));

            return new ResultInfo(mgr.UpdateChanges(changes.ToArray(), null));
        }

        /// <summary>
        /// Reloads from the manager, dropping every unsaved edit, including a new country that was
        /// never saved.
        /// </summary>
        public override void DiscardChanges()
        {
            InitializeCountryData();
        }

        protected override object GetModel()
        {
            return _selectedCountry;
        }

        /// <summary>
        /// Reloads, asks the sync manager to refresh the list with only countries whose culture
        /// exists, then deep-copies each cached country over its list entry.
        /// </summary>
        public void Refresh()
        {
            // We have to re-initialize the country list in case any additional countries have been added by other installations.
            // Note that we cannot use the CountryRef cache to sync and add countries because we need culture info.
            InitializeCountryData();

            //Remove from the collection any country with unsupported cultures.
            _syncManager.RefreshCollectionWithoutParent(ManagerBCHelper.CreateEntityCollectionFillInfo<Country>(CountriesList, cntry => CultureExists((Country)cntry)));

            EntityCache<Country> cache = EntityCacheFactory.Instance.GetCache<Country>();
            foreach (Country country in CountriesList)
            {
                ManagerBCHelper.DeepCopy(cache.GetValue(country.Id), country, cache);
            }
        }

        /// <summary>
        /// A true result from CancelChanges stops the add; otherwise a blank country is appended,
        /// made current and selected, and the screen enters AddNew with pending changes.
        /// </summary>
        private void OnNewCountry()
        {
            if (CancelChanges())
            {
                return;
            }

            Country newCountry = new Country();
            _countriesList.Add(newCountry);
            _countries.MoveCurrentTo(newCountry);
            SelectedCountry = newCountry;

            Mode = Mode.AddNew;
            HasChanges = true;
            IsCountryComboBoxFocused = true;

        }

        /// <summary>
        /// Handles listbox selection change.
        /// </summary>
        /// <param name="country">The selected entity.</param>
        private void OnListSelectionChanged(Country country)
        {
            Country currentCountry = SelectedCountry;
            if (Countries.CurrentItem == currentCountry)
            {
                return;
            }

            if (CancelChanges())
            {
                Countries.MoveCurrentTo(SelectedCountry);
                IsCountryComboBoxFocused = true;
            }
            else
            {
                SelectedCountry = country;
                if (Mode == Mode.AddNew)
                {
                    Mode = Mode.Edit;
                }
            }
            
        }

        //Culture setting logic
        void SetPotentialCultureDropdown()
        {
            List<string> cultureNames = new List<string>();
            
            if (_selectedCountry != null) { 
                CultureInfo[] getSpecifUliCultureInfo = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
                foreach (CultureInfo sci in getSpecifUliCultureInfo)
                {
                    RegionInfo ri = new RegionInfo(sci.Name);
                    if(ri.DisplayName == _selectedCountry.Name)
                    {
                        cultureNames.Add(sci.DisplayName);
                    }
                }

                if (cultureNames.Count > 1 && !_selectedCountry.IsDefault)
                {
                    _isCultureEnabled = true;
                }
                else
                {
                    if(cultureNames.Count == 1)
                    {
                        _selectedCountry.CultureId = getSpecifUliCultureInfo.First(c => c.DisplayName == cultureNames.First()).Name;
                    }
                    _isCultureEnabled = false;
                }
                cultureNames.Sort();
            }
            

            _cultureNameListView = new ObservableCollection<string>(cultureNames);
            OnPropertyChanged(() => CultureNameListView);
            OnPropertyChanged(() => IsCultureEnabled);
        }

        /// <summary>
        /// A null or empty Name clears the display name and leaves the culture text untouched.
        /// </summary>
        private void SetSelectedCountryInDropdown()
        {
            if (SelectedCountry != null)
            {
                if (string.IsNullOrEmpty(SelectedCountry.Name))
                {
                    SelectedCountryDisplayName = null;
                    return;
                }

                // A two-letter Name is treated as a region code: the first specific culture whose
                // name ends with it supplies the region display name that replaces Name, e.g. "FR"
                // becomes that region's display name.
                if (SelectedCountry.Name.Length == 2)
                {
                    CultureInfo matchingCountry = CultureInfo.GetCultures(CultureTypes.SpecificCultures).First(c => c.Name.EndsWith(SelectedCountry.Name.Trim()));
                    RegionInfo ri = new RegionInfo(matchingCountry.Name);
                    SelectedCountry.Name = ri.DisplayName;
                }

                string name = _allCountryNames.FirstOrDefault(x => x.Key == SelectedCountry.Name.Trim()).Key;

                SelectedCountryDisplayName = SelectedCountry.Name.Trim();

                // CultureId is expected to name a specific culture here, which holds for countries
                // taken from the shown list; the result is passed through the culture setter and
                // written back into CultureId.
                SelectedCultureDisplayName = CultureInfo.GetCultures(CultureTypes.SpecificCultures).FirstOrDefault(c => c.Name == SelectedCountry.CultureId).DisplayName;
            }
            
        }

        /// <summary>
        /// Name and currency are only filled in while adding a country. The display name must be a
        /// key of _allCountryNames, and picking the name the country already has returns before the
        /// culture list is rebuilt.
        /// </summary>
        private void OnCountrySelectionChanged(string displayName)
        {
            CultureInfo[] getSpecifUliCultureInfo = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            RegionInfo ri = null;

            if (!string.IsNullOrWhiteSpace(displayName) && _selectedCountry != null && Mode == Mode.AddNew)
            {
                string name = (_allCountryNames[displayName]).Trim();

                if(_selectedCountry.Name == displayName)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(name))
                {
                    CultureInfo setCulture = getSpecifUliCultureInfo.FirstOrDefault(ci => name == ci.Name);
                    if (setCulture != null)
                    {
                        ri = new RegionInfo(setCulture.Name);
                    }

                    if (ri == null)
                    {
                        try
                        {
                            ri = new RegionInfo(name);
                        }
                        catch(Exception)
                        {
                            if (ri == null)
                            {
                                foreach (CultureInfo ci in getSpecifUliCultureInfo)
                                {
                                    ri = new RegionInfo(ci.Name);
                                }
                            }
                        }

                    }
                    
                }

                _selectedCountry.Name = displayName;
                // The culture name found for the display name is the key for the currency lookup;
                // the culture list is rebuilt afterwards in every case except the early return.
                _selectedCountry.CurrencyCode = _allCountryCurrencyCodes[name];
                
            }
            SetPotentialCultureDropdown();
        }

        /// <summary>
        /// Takes a country Name and looks it up among the shown countries only. An unknown name or
        /// the current default ends the call at once; otherwise rates are rebased first, the flag
        /// is set on shown countries by exact Name match and cleared on all kept-apart ones, and
        /// HasChanges is set.
        /// </summary>
        private void OnLocalizationCountryIsDefaultChangeCommand(string internalName)
        {
            if(internalName != null)
            {
                Country nextDefaultCountry = this.GetCountryByName(internalName.Trim());

                if (nextDefaultCountry == null || nextDefaultCountry.IsDefault) //if default does not not change, it is useless to execute this block of codes, so stop excution here.
                {
                    return;
                }

                CorrectCurrenciesWhenDefaultChanges(nextDefaultCountry);
                
                foreach (Country country in _countries)
                {
                    country.IsDefault = (country.Name == internalName);
                }
                foreach (Country country in _uregisteredCountriesList)
                {
                    country.IsDefault = false;
                }

                OnPropertyChanged(() => SelectedCountry);

                HasChanges = true;
            }
            
        }

        /// <summary>
        /// True when CultureId equals the name of a specific culture installed on this machine; a
        /// null CultureId matches none.
        /// </summary>
        private bool CultureExists(Country country)
        {
            var getCultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
            return getCultures.Any(c => c.Name == country.CultureId);
        }

        /// <summary>
        /// Rebuilds both collections from fresh clones of the stored ordered list, splitting them
        /// by CultureExists, then replaces the view and resets the selection.
        /// </summary>
        private void InitializeCountryData()
        {
            _countriesList = new EntityCollection<Country>();
            _uregisteredCountriesList = new EntityCollection<Country>();

            var getCountriesFromDB = ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>().GetOrderedList();
            foreach (Country country in getCountriesFromDB)
            {
                Country c = (Country)country.Clone();
                if (CultureExists(country))
                {
                    _countriesList.Add(c);
                }
                else
                {
                    _uregisteredCountriesList.Add(c);
                }
            }


            Countries = CollectionViewSource.GetDefaultView(_countriesList);

            RefreshSelectedCountry();
        }



        /// <summary>
        /// Selecting may rewrite Name and CultureId through the setter, and HasChanges is cleared
        /// afterwards, so that rewrite does not show as a pending edit.
        /// </summary>
        private void RefreshSelectedCountry()
        {
            if (!_countries.IsEmpty)
            {
                _countries.MoveCurrentToFirst();
                SelectedCountry = (Country)_countries.CurrentItem;
            }
            else
            {
                SelectedCountry = null;
            }

            HasChanges = false;
        }

        /// <summary>
        /// Rebases every rate, kept-apart countries included, so the new default's currency becomes 1. Example: old rates
        /// EUR 1, USD 1.10, GBP 0.85 with USD chosen give EUR 0.909..., USD 1, GBP 0.7727.... A
        /// null rate stays null; a zero default rate throws DivideByZeroException.
        /// </summary>
        private void CorrectCurrenciesWhenDefaultChanges(Country defaultCurrency)
        {
            int previousDefaultNewRate = 1;

            // A default without a rate divides by 1, leaving other rates unchanged.
            decimal defaultRate = defaultCurrency.ExchangeRate ?? 1.0m;

            string defaultCurrencyCode = defaultCurrency.CurrencyCode;

            foreach (Country country in _countries.Cast<Country>().Concat(_uregisteredCountriesList))
            {
                // Every country sharing the new default's currency code gets 1, matched
                // case-sensitively, unlike the case-insensitive match in DoSave.
                if (country.CurrencyCode == defaultCurrencyCode)
                {
                    country.ExchangeRate = previousDefaultNewRate;
                }
                else
                {
                    country.ExchangeRate = country.ExchangeRate / defaultRate;
                }
            }

        }

        /// <summary>
        /// Returns the first shown country whose Name matches exactly, or null; kept-apart
        /// countries are not searched.
        /// </summary>
        private Country GetCountryByName(string name)
        {
            foreach (Country country in _countries)
            {
                if (country.Name == name)
                {
                    return country;
                }
            }
            return null;
        }

        /// <summary>
        /// Return the implcated entity type(s).
        /// </summary>
        public Type[] EntityTypes
        {
            // Each read builds and returns a new, empty array.
            get
            {
                List<Type> entityTypes = new List<Type>();


                return entityTypes.ToArray();
            }
        }

        /// <summary>
        /// Used to determine whether other entity types affected by this entity type matter or not.
        /// </summary>
        public bool InclusiveIndication
        {
            get { return false; }
        }

    }
}

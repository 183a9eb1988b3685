/*
 * Edits a postal address through a working copy, and also supplies the country list. The
 * constructor loads the countries, picks the first default country, and shows the country picker
 * only when two or more countries exist. Initialize copies the caller's address into
 * PostalAddressUIData, OK copies it back, and Cancel discards it. Both copies replace a null
 * Country with the default, so an address opened without a country shows the default.
 */
using System.ComponentModel;
using System.Data;
using System.Linq;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.Security;
using LormeNix.Common.BusinessLogic.MessageLoggingLogic;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Common.UI.Utility;
using LormeNix.Common.UI.View;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.UI;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.UI.ViewModel;

using System.Windows.Input;
using System.Windows;
using Prism.Commands;

namespace LormeNix.Common.UI.Dialogs
{
    public class PostalAddressViewModel : EmptyViewModel
    {
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _oKCommand;

        /// <summary>
        /// Bound to the country picker. It is loaded separately from the list used to find the
        /// default.
        /// </summary>
        private readonly ICollectionView _countries;
        private PostalAddress _postalAddr;
        private string _windowTitle;
        private readonly bool _isCountryVisible;
        private readonly Country _defaultCountry;

        private readonly PostalAddress _postalAddressUIData = new PostalAddress(null);

        public PostalAddress PostalAddressUIData
        {
            get { return _postalAddressUIData; }
        }
        public PostalAddress PostalAddress
        {
            get { return _postalAddr; }
            private set { SetObject(ref _postalAddr, value, () => PostalAddress); }
        }
        public ICollectionView Countries
        {
            get { return _countries; }
        }

        public string WindowTitle
        {
            get { return _windowTitle; }
            set { Set(ref _windowTitle, value, () => WindowTitle); }
        }

        public bool IsCountryVisible
        {
            get { return _isCountryVisible; }
        }

        public ICommand OKCommand
        {
            get { return _oKCommand; }
        }
        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        #region constructors

        public PostalAddressViewModel()
        {
            _oKCommand = new DelegateCommand(OKClicked);
            _cancelCommand = new DelegateCommand(CancelClicked);

            // The bound view comes from a static CountryManagerBC call. The default and the
            // visibility below come from a second, ordered list fetched through ManagerBCMapper.
            _countries = CountryManagerBC.GetAllCountries();

            var countriesList = ManagerBCMapper.Instance.GetManagerBC<CountryManagerBC, Country>().GetOrderedList();

            // Null when no country is flagged IsDefault. A null Country then stays null through
            // CopyUIAttributes.
            _defaultCountry = countriesList.Cast<Country>().Where(tempCountry => tempCountry.IsDefault).FirstOrDefault();
            // For example, one country gives false and the picker is hidden, while two give true.
            _isCountryVisible = countriesList.Count >= 2;
        }

        #endregion constructors

        #region public methods

        public void Initialize(PostalAddress postalAddr)
        {
            PostalAddress = postalAddr;
            CopyUIAttributes(postalAddr, PostalAddressUIData);
        }

        #endregion public methods

        #region private methods

        private void OKClicked()
        {
            // Closing is requested before the copy-back, which still runs afterwards.
            OnRequestClose(true);
            CopyUIAttributes(PostalAddressUIData, PostalAddress);
        } // OKClicked

        private void CancelClicked()
        {
            OnRequestClose(false);
        } // CancelClicked

        /// <summary>
        /// Copies only the country and the five address lines.
        /// </summary>
        private void CopyUIAttributes(PostalAddress source, PostalAddress dest)
        {
            // For example, with source.Country null and a default country present, dest.Country
            // becomes that default.
            dest.Country = source.Country ?? _defaultCountry;
            dest.Street = source.Street;
            dest.Street2 = source.Street2;
            dest.City = source.City;
            dest.State = source.State;
            dest.PostalCode = source.PostalCode;
        }

        #endregion private methods
    }
}

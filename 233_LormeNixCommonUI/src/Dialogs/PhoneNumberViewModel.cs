/*
 * Edits a phone number through a working copy. Initialize keeps the caller's PhoneNumber and
 * copies four fields into PhoneNumberUIData, which the view binds to. OK copies those fields back
 * and Cancel does not, so edits reach the original only on OK. Initialize must run before OK,
 * because Phone is null until then.
 */
using System.Windows.Input;

using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Common.UI.Utility;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.UI.ViewModel;

using Prism.Commands;
using LormeNix.Common.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Common.UI.Dialogs
{
    public class PhoneNumberViewModel : EmptyViewModel
    {
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;

        private PhoneNumber _phone;
        private string _windowTitle;
        /// <summary>
        /// Created once per view model. Initialize refills it rather than replacing it.
        /// </summary>
        private readonly PhoneNumber _phoneNumberUIData = new PhoneNumber();

 
        public PhoneNumber PhoneNumberUIData
        {
            get { return _phoneNumberUIData; }
        }

        public PhoneNumber Phone
        {
            get { return _phone; }
            private set { SetObject(ref _phone, value, () => Phone); }
        }

        public string WindowTitle
        {
            get { return _windowTitle; }
            set { Set(ref _windowTitle, value, () => WindowTitle); }
        }

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }
        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        #region constructors

        public PhoneNumberViewModel()
        {
            _okCommand = new DelegateCommand(OKClicked);
            _cancelCommand = new DelegateCommand(CancelClicked);
        }

        #endregion constructors

        #region public methods
        
        public void Initialize(PhoneNumber phone)
        {
            Phone = phone;
            CopyUIAttributes(phone, PhoneNumberUIData);
        }

        #endregion public methods

        #region private methods

        private void OKClicked()
        {
            // Closing is requested first, but the copy-back below still runs in the same call.
            OnRequestClose(true);

            CopyUIAttributes(PhoneNumberUIData, Phone);
        } // OKClicked

        private void CancelClicked()
        {
            // The working copy is dropped, leaving the original PhoneNumber as it was.
            OnRequestClose(false);
        } // CancelClicked

        /// <summary>
        /// Only AreaCode, Country, Extension and Number move between the objects. Any other
        /// PhoneNumber member is not carried either way.
        /// </summary>
        private void CopyUIAttributes(PhoneNumber source, PhoneNumber dest)
        {
            dest.AreaCode = source.AreaCode;
            dest.Country = source.Country;
            dest.Extension = source.Extension;
            dest.Number = source.Number;
        }

        #endregion private methods
    }
}

/*
 * Holds the crash dialog's bindable state, raising change notifications through
 * ObservableObject.Set, and exposes the CrashLogModel being edited. The constructor loads the
 * user's email subscription choice from the registry into the model, and PersistConfiguration
 * writes it back.
 */
using LormeNix.Foundation.IncidentReportClient.Models;
using LormeNix.Foundation.Utilities;
using Microsoft.Win32;

namespace LormeNix.Foundation.IncidentReportClient
{
    internal sealed class CrashLogWindowViewModel : ObservableObject
    {
        private string _ccdContacts = string.Empty;
        private readonly CrashLogModel _model;
        private string _title = string.Empty;
        private string _errorMessage = string.Empty;
        private bool _includeCC;
        private bool _showTechSupport;
        private readonly RegistryService _registryService;

        public string Title
        {
            get { return _title; }
            // A null value becomes empty and any other value is trimmed before Set stores it and
            // notifies.
            set { Set(ref _title, value?.Trim() ?? string.Empty); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { Set(ref _errorMessage, value?.Trim() ?? string.Empty); }
        }

        public CrashLogModel Model
        {
            get { return _model; }
        }

        public bool IncludeCC
        {
            get { return _includeCC; }
            set { Set(ref _includeCC, value); }
        }

        public string CCdContacts
        {
            get { return _ccdContacts; }
            set { Set(ref _ccdContacts, value?.Trim() ?? string.Empty); }
        }

        /// <summary>The send button's text (null: "Send").</summary>
        public string SendButtonText { get; set; }

        public bool ShowTechSupport
        {
            get { return _showTechSupport; }
            set { Set(ref _showTechSupport, value); }
        }

        public CrashLogWindowViewModel(CrashLogModel model)
        {
            _model = model;
            _registryService = new RegistryService();

            var isEmailSubscriber = _registryService.GetRegistryValue<string>("IsEmailSubscriber", null);
            // A missing or empty registry value counts as subscribed. Otherwise the stored text is
            // parsed by Convert.ToBoolean, so "False" gives false and unparseable text throws.
            Model.IsEmailSubscriber = string.IsNullOrEmpty(isEmailSubscriber) || System.Convert.ToBoolean(isEmailSubscriber);
        }

        public void PersistConfiguration()
        {
            // "IsEmailSubscriber" is the subkey path and null is the value name, so the bool's
            // text ("True" or "False") lands in that subkey's default value, the same place and
            // form the constructor reads.
            _registryService.SetRegistryValue("IsEmailSubscriber", null, Model.IsEmailSubscriber.ToString(), RegistryValueKind.String);
        }
    }
}

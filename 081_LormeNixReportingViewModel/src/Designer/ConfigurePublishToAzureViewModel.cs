using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// View Model for the <see cref="ConfigurePublishToAzureWindow"/>.
	/// </summary>
	public class ConfigurePublishToAzureViewModel : BaseViewModel, INotifyDataErrorInfo
	{
		private string _connectionString;
		private string _accountName;
		private string _accountKey;
		private string _container;
		private string _rootFolder;
		private bool _useConnectionString;
		private bool _hasErrors;
		private string _nameError;
		private string _keyError;
		private string _containerError;
		private string _folderError;
		private string _connectionStringError;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurePublishToAzureViewModel"/> class with default initial output target configuration data.
		/// </summary>
		/// <param name="initialTargetConfiguration">The initial target configuration.</param>
		public ConfigurePublishToAzureViewModel(AzureTargetConfiguration initialTargetConfiguration)
		{
			// map to local properties
			ConnectionString = initialTargetConfiguration.StorageConnectionString;
			// Every setter also clears all errors, so loading the initial values starts with none
			// shown.
			AccountName = initialTargetConfiguration.StorageAccountName;
			AccountKey = initialTargetConfiguration.StorageAccountKey;
			Container = initialTargetConfiguration.StorageContainer;
			RootFolder = initialTargetConfiguration.TargetFolder;

			// Connection-string mode is picked only when the initial configuration has a non-empty
			// connection string.
			UseConnectionString = !string.IsNullOrEmpty(_connectionString);

			OkCommand = new DelegateCommand(ProcessOk);
		}

		/// <summary>
		/// Gets or sets Azure storage connection string which includes token.
		/// </summary>
		public string ConnectionString
		{
			get { return _connectionString; }
			// Any edit clears every error message, not just this field's, and the next OK
			// validates again from scratch.
			set { if (this.UpdateProperty("ConnectionString", ref _connectionString, value)) { ClearErrors(); } }
		}

		/// <summary>
		/// Gets or sets a value indicating whether use connection string.
		/// </summary>
		/// <remarks>
		/// Initially set when the initial configuration defines a connection string.
		/// </remarks>
		public bool UseConnectionString
		{
			get { return _useConnectionString; }
			set { if (this.UpdateProperty("UseConnectionString", ref _useConnectionString, value)) { ClearErrors(); } }
		}

		/// <summary>
		/// Gets or sets Azure storage account name.
		/// </summary>
		public string AccountName
		{
			get { return _accountName; }
			set { if (this.UpdateProperty("AccountName", ref _accountName, value)) { ClearErrors(); } }
		}

		/// <summary>
		/// Gets or sets Azure storage account key.
		/// </summary>
		public string AccountKey
		{
			get { return _accountKey; }
			set { if (this.UpdateProperty("AccountKey", ref _accountKey, value)) { ClearErrors(); } }
		}

		/// <summary>
		/// Gets or sets Azure storage container name.
		/// </summary>
		public string Container
		{
			get { return _container; }
			set { if (this.UpdateProperty("Container", ref _container, value)) { ClearErrors(); } }
		}

		/// <summary>
		/// Gets or sets root folder in which to publish the package.
		/// </summary>
		public string RootFolder
		{
			get { return _rootFolder; }
			set { if (this.UpdateProperty("RootFolder", ref _rootFolder, value)) { ClearErrors(); } }
		}

		/// <summary>
		/// Gets new <see cref="AzureTargetConfiguration"/> based on user defined properties.
		/// </summary>
		public AzureTargetConfiguration NewAzureTargetConfiguration
		{
			get
			{
				// Only the fields of the active mode are used; entries in the other mode are kept
				// but left out.
				return _useConnectionString ? AzureTargetConfiguration.CreateFromData(_connectionString, _container, _rootFolder) :
				                              AzureTargetConfiguration.CreateFromData(_accountName, _accountKey, _container, _rootFolder);
			}
		}

		/// <summary>
		/// OK command
		/// </summary>
		public System.Windows.Input.ICommand OkCommand { get; private set; }

		/// <summary>
		/// Determines if the dialog can be closed.
		/// </summary>
		/// <param name="closeResult">if set to <c>true</c> the dialog is closing with a successful result.</param>
		/// <returns><c>true</c> if the dialog can close, <c>false</c> otherwise.</returns>
		public override bool CanClose(bool closeResult)
		{
			// Closing is never blocked here; ProcessOk only calls Close after validation passes.
			return true;
		}

		#region INotifyDataErrorInfo implementation

		/// <summary>
		/// Occurs when the errors change.
		/// </summary>
		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		/// <summary>
		/// Gets the .Net dialog has errors.
		/// </summary>
		/// <value>
		/// <c>True</c> if the model has errors; otherwise, <c>false</c>.
		/// </value>
		public bool HasErrors
		{
			get { return _hasErrors; }
			set { _hasErrors = value; }
		}

		/// <summary>
		/// Gets errors from the model error list given the property name.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns>A list of errors.</returns>
		public IEnumerable GetErrors(string propertyName)
		{
			// The list still holds one entry when the error is null, so the binding reads
			// HasErrors to tell whether errors exist.
			if (propertyName == "ConnectionString") return new List<string>() { _connectionStringError };
			if (propertyName == "AccountName") return new List<string>() { _nameError };
			if (propertyName == "AccountKey") return new List<string>() { _keyError };
			if (propertyName == "Container") return new List<string>() { _containerError };
			if (propertyName == "RootFolder") return new List<string>() { _folderError };
			return null;
		}

		#endregion //INotifyDataErrorInfo implementation

		/// <summary>
		/// When the OK button is pressed we need to validate that all the input data is valid, then close if it is.
		/// </summary>
		/// <param name="parameter">Parameter passed in from the view.</param>
		private void ProcessOk(object parameter)
		{
			if (ValidateData())
			{
				Close(closeResult: true);
			}
		}

		/// <summary>
		/// Validate the data before closing the window.
		/// </summary>
		/// <returns><c>True</c> if the data is valid to close the window; otherwise, <c>false</c>.</returns>
		private bool ValidateData()
		{
			// Account name and key are checked only without a connection string; container and
			// root folder are checked in both modes.
			ClearErrors();

			List<string> erroredProperties = new List<string>();
			if (UseConnectionString)
			{
				if (string.IsNullOrWhiteSpace(ConnectionString))
				{
					_connectionStringError = ReportingResourceHelper.GetResourceString("PublishToAzure_ConnectionStringMustBeSpecified");
					erroredProperties.Add("ConnectionString");
				}
			}
			else
			{
				if (string.IsNullOrWhiteSpace(AccountName))
				{
					_nameError = ReportingResourceHelper.GetResourceString("PublishToAzure_AccountNameMustBeSpecified");
					erroredProperties.Add("AccountName");
				}
				if (string.IsNullOrWhiteSpace(AccountKey))
				{
					_keyError = ReportingResourceHelper.GetResourceString("PublishToAzure_AccountKeyMustBeSpecified");
					erroredProperties.Add("AccountKey");
				}
			}
			// Container length must be between 3 and 63; first character must be a letter or number and must be all lower case;
			// all letters must be lower case; and must contain only letters, numbers, and the dash (-) character.
			//
			// See http://msdn.microsoft.com/en-us/library/windowsazure/dd179468.aspx for details.
			if (string.IsNullOrWhiteSpace(Container))
			{
				_containerError = ReportingResourceHelper.GetResourceString("PublishToAzure_ContainerMustBeSpecified");
				erroredProperties.Add("Container");
			}
			else if (Container.Length < 3 || Container.Length > 63)
			{
				_containerError = ReportingResourceHelper.GetResourceString("PublishToAzure_ContainerLengthNotBetween3And63");
				erroredProperties.Add("Container");
			}
			else if (ContainerHasIllegalCharacter())
			{
				_containerError = ReportingResourceHelper.GetResourceString("PublishToAzure_ContainerInvalidCharacters");
				erroredProperties.Add("Container");
			}

			// The root folder goes through the file-name check even when empty; that helper
			// decides whether an empty value is allowed.
			if (!PathHelper.IsValidFileName(RootFolder))
			{
				_folderError = ReportingResourceHelper.GetResourceString("PublishToAzure_RootFolderHasInvalidCharacters");
				erroredProperties.Add("RootFolder");
			}

			if (erroredProperties.Any())
			{
				HasErrors = true;
				foreach (string propertyName in erroredProperties)
				{
					// One ErrorsChanged per failed field so each bound control fetches its own
					// message through GetErrors.
					ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// Resets the error dictionary to have zero errors.
		/// </summary>
		private void ClearErrors()
		{
			HasErrors = false;
			_connectionStringError = null;
			_nameError = null;
			_keyError = null;
			_containerError = null;
			_folderError = null;
			foreach (string propertyName in new[] { "ConnectionString", "AccountName", "AccountKey", "Container", "RootFolder" })
			{
				ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Checks if the container name has an invalid character.
		/// </summary>
		/// <returns><c>True</c> if the container name has an invalid character; otherwise, <c>false</c>.</returns>
		private bool ContainerHasIllegalCharacter()
		{
			// The first character must be valid
			if (Container[0] == '-')
			{
				return true;
			}

			// Check the remaining characters for validity
			foreach (char c in Container)
			{
				// Considered valid characters are numbers, lower case letters, and the dash character.
				// Letters are valid if they are lower case.
				if ((c < '0' || c > '9') && (c != '-' && (c < 'a' || c > 'z')))
				{
					return true;
				}
			}

			return false;
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// View Model for the <see cref="ConfigurePublishToFileWindow"/>.
	/// </summary>
	public class ConfigurePublishToFileViewModel : BaseViewModel, INotifyDataErrorInfo
	{
		private string _folderPath;
		private bool _hasErrors;
		private string _folderError;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurePublishToFileViewModel"/> class with default
		/// initial output target configuration data.
		/// </summary>
		/// <param name="initialTargetConfiguration">The initial target configuration.</param>
		public ConfigurePublishToFileViewModel(FileTargetConfiguration initialTargetConfiguration)
		{
			// Whatever the initial configuration's Description holds is used as the starting
			// folder path.
			FolderPath = initialTargetConfiguration.Description;

			OkCommand = new DelegateCommand(ProcessOk);
			BrowseForFolderCommand = new DelegateCommand(BrowseForFolder);
		}

		/// <summary>
		/// Gets or sets path to which we will publish the package.
		/// </summary>
		public string FolderPath
		{
			get { return _folderPath; }
			// Any edit, typed or picked by browsing, drops the old error until the next OK.
			set { if (this.UpdateProperty("FolderPath", ref _folderPath, value)) { ClearErrors(); } }
		}

		/// <summary>
		/// Gets new <see cref="FileTargetConfiguration"/> based on user defined settings within this <see cref="BaseViewModel"/>.
		/// </summary>
		public FileTargetConfiguration NewFileTargetConfiguration
		{
			get { return FileTargetConfiguration.CreateFromFolderPath(_folderPath); }
		}

		/// <summary>
		/// OK command
		/// </summary>
		public System.Windows.Input.ICommand OkCommand { get; private set; }

		/// <summary>
		/// Command to call the OpenFolder routine.
		/// </summary>
		public System.Windows.Input.ICommand BrowseForFolderCommand { get; private set; }

		/// <summary>
		/// Determines if can close.
		/// </summary>
		/// <param name="closeResult">if set to <c>true</c> [close result].</param>
		/// <returns>True if this instance can close; otherwise, false.</returns>
		public override bool CanClose(bool closeResult)
		{
			// Never blocks closing; an OK close only happens after ValidateFolderPath passes.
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
		/// <c>True</c> if the model has errors; otherwise, false.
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
			if (propertyName == "FolderPath") return new List<string>() { _folderError };
			return null;
		}

		#endregion //INotifyDataErrorInfo implementation

		/// <summary>
		/// When the OK button is pressed we need to validate that all the input data is valid, then close if it is.
		/// </summary>
		/// <param name="parameter">Parameter passed in from the view.</param>
		private void ProcessOk(object parameter)
		{
			if (ValidateFolderPath())
			{
				Close(closeResult: true);
			}
		}

		/// <summary>
		/// Opens an explorer window so the user can browse for a folder.
		/// </summary>
		/// <param name="parameter">Parameter passed in from the view.</param>
		private void BrowseForFolder(object parameter)
		{
			string folderPath = this.FolderPath;

			// FolderPath changes only when the browse dialog reports success, so cancelling keeps
			// the current entry.
			if (PathHelper.BrowseForFolder(ReportingResourceHelper.GetResourceString("PublishToFile_FolderBrowsePrompt"), ref folderPath))
			{
				this.FolderPath = folderPath;
			}
		}

		/// <summary>
		/// Validate that the inputted folder path exists and trigger the errors changed event.
		/// </summary>
		/// <returns><c>True</c> if the folder path is valid; otherwise, <c>false</c>.</returns>
		private bool ValidateFolderPath()
		{
			ClearErrors();

			if (string.IsNullOrWhiteSpace(FolderPath))
			{
				_folderError = ReportingResourceHelper.GetResourceString("PublishToFile_FolderMustBeSpecied");
				HasErrors = true;
			}
			else if (!Directory.Exists(FolderPath))
			{
				_folderError = ReportingResourceHelper.GetResourceString("PublishToFile_FolderDoesNotExist");
				HasErrors = true;
			}

			// Both failure branches set HasErrors, so this single check covers an empty and a
			// missing folder alike.
			if (HasErrors)
			{
				ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs("FolderPath"));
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
			_folderError = null;
			ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs("FolderPath"));
		}
	}
}

/*
 * Shows a modal confirmation dialog whose message, title, icon, buttons and stored "prompt again"
 * flag all come from a ConfirmationUsage value. A static table, filled once in the static
 * constructor, maps each usage to a context that holds resource keys plus the settings store and
 * setting name for that flag. Show looks up the context. If the stored flag says not to prompt, it
 * returns an affirmative answer at once; otherwise it builds a view model, binds it to a
 * ConfirmationWindow and runs that window modally. The window's ChoiceCommand records the pressed
 * button in DoChoice and closes, and after a confirmed close Show writes the inverse of
 * DontShowAgain back into the setting.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Resources;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;

namespace LormeNix.Reporting.ViewModel
{
	public class ConfirmationViewModel : BaseViewModel
	{
		/// <summary>
		/// Fixed configuration for one usage. It holds resource keys rather than display text, the
		/// icon kind, the button set, and the settings store and setting name that decide whether
		/// the dialog appears.
		/// </summary>
		private class ConfirmationContext
		{
			private MessageBoxButton _buttons;

			private MessageBoxImage _image;

			private string _message;

			private string _title;

			private ApplicationSettingsBase _settings;

			private string _promptSettingName;

			public string MessageKey => _message;

			public string TitleKey => _title;

			public MessageBoxButton Buttons => _buttons;

			public MessageBoxImage Image => _image;

			/// <summary>
			/// Reads the named setting and unboxes it as bool. When there is no settings store, or
			/// the stored value is null, it falls back to true, so a usage with no stored
			/// preference shows the dialog.
			/// </summary>
			public bool ShowPrompt
			{
				get
				{
					if (_settings != null)
					{
						object obj = _settings[_promptSettingName];
						if (obj != null)
						{
							return (bool)obj;
						}
					}
					return true;
				}
			}

			public ConfirmationContext(string messageKey, string titleKey, MessageBoxImage image, MessageBoxButton buttons, ApplicationSettingsBase settings, string promptSettingName)
			{
				_buttons = buttons;
				_image = image;
				_message = messageKey;
				// A null, empty or whitespace title key falls back to the shared reporting title
				// key.
				if (string.IsNullOrWhiteSpace(titleKey))
				{
					_title = "MessageBox_Reporting_Title";
				}
				else
				{
					_title = titleKey;
				}
				_settings = settings;
				_promptSettingName = promptSettingName;
			}

			/// <summary>
			/// Writes through the settings indexer only. Saving the settings object to storage is
			/// left to other code.
			/// </summary>
			public void UpdatePromptSetting(bool promptForConfirmation)
			{
				_settings[_promptSettingName] = promptForConfirmation;
			}
		}

		/// <summary>
		/// Shared by all instances and keyed by usage. Add throws on a duplicate key, so each usage
		/// can be registered only once.
		/// </summary>
		private static SortedDictionary<ConfirmationUsage, ConfirmationContext> _contextByUsage = new SortedDictionary<ConfirmationUsage, ConfirmationContext>();

		private ConfirmationUsage _usage;

		private ConfirmationContext _context;

		private string _messageText;

		private string _titleText;

		private ImageSource _image;

		private MessageBoxResult _result;

		/// <summary>
		/// Changed through UpdateNonEntityProperty so that bindings see the change; Show reads it
		/// after the window closes.
		/// </summary>
		private bool _dontShowAgain;

		public ConfirmationUsage Usage => _usage;

		public string MessageText => _messageText;

		public string TitleText => _titleText;

		public ImageSource Image => _image;

		public MessageBoxButton Buttons => _context.Buttons;

		public MessageBoxResult Result => _result;

		public bool DontShowAgain
		{
			get
			{
				return _dontShowAgain;
			}
			set
			{
				UpdateNonEntityProperty("DontShowAgain", ref _dontShowAgain, value);
			}
		}

		public System.Windows.Input.ICommand ChoiceCommand { get; private set; }

		/// <summary>
		/// The two export usages share the setting name "ConfirmExportCompletion" but write to
		/// different settings stores, so composer and designer are suppressed separately. The two
		/// delete usages share one store and one name, so suppressing the single-item prompt also
		/// suppresses the multi-item one. The Azure package pair and the file package pair each
		/// share a setting in the same way.
		/// </summary>
		static ConfirmationViewModel()
		{
			_contextByUsage.Add(ConfirmationUsage.ConfirmComposerExportComplete, new ConfirmationContext("ExportHelper_SuccessMessage", "ExportHelper_ExportConfirmationTitle", MessageBoxImage.Asterisk, MessageBoxButton.OK, ReportComposerSettings.Instance, "ConfirmExportCompletion"));
			_contextByUsage.Add(ConfirmationUsage.ConfirmDesignerExportComplete, new ConfirmationContext("ExportHelper_SuccessMessage", "ExportHelper_ExportConfirmationTitle", MessageBoxImage.Asterisk, MessageBoxButton.OK, ReportDesignerSettings.Instance, "ConfirmExportCompletion"));
			_contextByUsage.Add(ConfirmationUsage.ConfirmReportItemDelete, new ConfirmationContext("DesignerDeleteConfirmation_ConfirmDeleteSingleMessage", "DesignerDeleteConfirmation_Title", MessageBoxImage.Exclamation, MessageBoxButton.YesNo, ReportDesignerSettings.Instance, "ConfirmReportItemDeletion"));
			_contextByUsage.Add(ConfirmationUsage.ConfirmReportItemsDelete, new ConfirmationContext("DesignerDeleteConfirmation_ConfirmDeleteMultipleMessageFormat", "DesignerDeleteConfirmation_Title", MessageBoxImage.Exclamation, MessageBoxButton.YesNo, ReportDesignerSettings.Instance, "ConfirmReportItemDeletion"));
			_contextByUsage.Add(ConfirmationUsage.ConfirmAzureReportPackagePublish, new ConfirmationContext("DesignerConfirmation_ConfirmAzureReportPackagePublishMessageFormat", "DesignerConfirmation_PackagePublishTitle", MessageBoxImage.Asterisk, MessageBoxButton.OK, ReportDesignerSettings.Instance, "ConfirmAzurePackagedReportingOperations"));
			_contextByUsage.Add(ConfirmationUsage.ConfirmAzureReportPackageImport, new ConfirmationContext("DesignerConfirmation_ConfirmAzureReportPackageImportMessageFormat", "DesignerConfirmation_PackageImportTitle", MessageBoxImage.Asterisk, MessageBoxButton.OK, ReportDesignerSettings.Instance, "ConfirmAzurePackagedReportingOperations"));
			_contextByUsage.Add(ConfirmationUsage.ConfirmFileReportPackagePublish, new ConfirmationContext("DesignerConfirmation_ConfirmFileReportPackagePublishMessageFormat", "DesignerConfirmation_PackagePublishTitle", MessageBoxImage.Asterisk, MessageBoxButton.OK, ReportDesignerSettings.Instance, "ConfirmFilePackagedReportingOperations"));
			_contextByUsage.Add(ConfirmationUsage.ConfirmFileReportPackageImport, new ConfirmationContext("DesignerConfirmation_ConfirmFileReportPackageImportMessageFormat", "DesignerConfirmation_PackageImportTitle", MessageBoxImage.Asterisk, MessageBoxButton.OK, ReportDesignerSettings.Instance, "ConfirmFilePackagedReportingOperations"));
			_contextByUsage.Add(ConfirmationUsage.ConfirmManagementPreviewSwap, new ConfirmationContext("ViewerConfirmation_ManagementPreviewSwapMessageFormat", "ViewerConfirmation_ManagementPreviewSwapTitle", MessageBoxImage.Asterisk, MessageBoxButton.YesNo, ReportViewerSettings.Instance, "ConfirmManagementPreviewSwap"));
		}

		/// <summary>
		/// Resource text is resolved and formatted once, here, with the current culture.
		/// string.Format throws FormatException if the resource has a placeholder index beyond the
		/// messageParams supplied.
		/// </summary>
		private ConfirmationViewModel(ConfirmationUsage usage, ConfirmationContext context, object[] messageParams)
		{
			_usage = usage;
			_context = context;
			// Starts as None, so a window closed without any button choice still has a defined
			// result.
			_result = MessageBoxResult.None;
			string resourceString = ReportingResourceHelper.GetResourceString(context.MessageKey);
			_messageText = string.Format(CultureInfo.CurrentCulture, resourceString, messageParams);
			_titleText = ReportingResourceHelper.GetResourceString(context.TitleKey);
			// Asterisk, Hand and Exclamation share enum values with Information, Error/Stop and
			// Warning, so these five cases cover every MessageBoxImage member. None leaves no
			// icon.
			switch (context.Image)
			{
			case MessageBoxImage.Asterisk:
				_image = WindowHelper.CreateImageFromGdiPlusIcon(SystemIcons.Information);
				break;
			case MessageBoxImage.Hand:
				_image = WindowHelper.CreateImageFromGdiPlusIcon(SystemIcons.Error);
				break;
			case MessageBoxImage.Exclamation:
				_image = WindowHelper.CreateImageFromGdiPlusIcon(SystemIcons.Warning);
				break;
			case MessageBoxImage.None:
				_image = null;
				break;
			case MessageBoxImage.Question:
				_image = WindowHelper.CreateImageFromGdiPlusIcon(SystemIcons.Question);
				break;
			}
			ChoiceCommand = new DelegateCommand(DoChoice);
		}

		/// <summary>
		/// Worked example: for ConfirmReportItemDelete with the ConfirmReportItemDeletion setting
		/// stored as false, no window opens and Show returns Yes. For a usage missing from the
		/// table, it returns None after the assertion.
		/// </summary>
		public static MessageBoxResult Show(ConfirmationUsage usage, params object[] messageParams)
		{
			MessageBoxResult result;
			ConfirmationContext value;
			bool flag = _contextByUsage.TryGetValue(usage, out value);
			// Trace.Assert reports the failure to the trace listeners, and the method then
			// continues; the flag check below turns an unregistered usage into None.
			Trace.Assert(flag, "The specified usage of the dialog has not been defined.");
			if (flag)
			{
				if (value.ShowPrompt)
				{
					ConfirmationViewModel confirmationViewModel = new ConfirmationViewModel(usage, value, messageParams);
					ConfirmationWindow confirmationWindow = new ConfirmationWindow();
					confirmationWindow.DataContext = confirmationViewModel;
					bool? flag2 = confirmationWindow.ShowDialog();
					// GetValueOrDefault treats a null dialog result the same as false, so only an
					// explicit true counts as confirmed.
					if (flag2.GetValueOrDefault())
					{
						result = confirmationViewModel.Result;
						// The inverse is stored. Ticking DontShowAgain writes false, which makes
						// ShowPrompt false and skips the dialog on the next call for any usage
						// sharing this setting.
						value.UpdatePromptSetting(!confirmationViewModel.DontShowAgain);
					}
					else
					{
						// Not confirmed: the answer is the negative or cancel choice for the
						// button set. An OK-only dialog yields OK, because it offers nothing to
						// decline.
						switch (value.Buttons)
						{
						case MessageBoxButton.OK:
							result = MessageBoxResult.OK;
							break;
						case MessageBoxButton.OKCancel:
							result = MessageBoxResult.Cancel;
							break;
						case MessageBoxButton.YesNo:
							result = MessageBoxResult.No;
							break;
						case MessageBoxButton.YesNoCancel:
							result = MessageBoxResult.Cancel;
							break;
						default:
							result = MessageBoxResult.Cancel;
							break;
						}
					}
				}
				else
				{
					// Prompt suppressed: the answer is the affirmative choice for the button set,
					// as if the user had accepted.
					switch (value.Buttons)
					{
					case MessageBoxButton.OK:
					case MessageBoxButton.OKCancel:
						result = MessageBoxResult.OK;
						break;
					case MessageBoxButton.YesNo:
					case MessageBoxButton.YesNoCancel:
						result = MessageBoxResult.Yes;
						break;
					default:
						result = MessageBoxResult.None;
						break;
					}
				}
			}
			else
			{
				result = MessageBoxResult.None;
			}
			return result;
		}

		/// <summary>
		/// Closing is never vetoed, whatever close result is requested.
		/// </summary>
		public override bool CanClose(bool closeResult)
		{
			return true;
		}

		/// <summary>
		/// The parameter's string form is parsed as a MessageBoxResult name, so "Yes" gives Yes;
		/// Enum.TryParse also accepts numeric text such as "6". A null or unparseable parameter
		/// gives None, and the window is closed in every case.
		/// </summary>
		private void DoChoice(object parameter)
		{
			if (parameter == null || !Enum.TryParse<MessageBoxResult>(parameter.ToString(), out _result))
			{
				_result = MessageBoxResult.None;
			}
			Close(true);
		}
	}
}

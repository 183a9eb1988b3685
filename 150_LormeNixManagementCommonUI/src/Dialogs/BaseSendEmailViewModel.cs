/*
 * Backs an email compose dialog. It holds the body, the To and Cc lines as single strings, an
 * attachment list and a list of standard contacts, and it exposes the commands the view binds to.
 * Attachments come from an open-file dialog, and the extension manager supplies each file's
 * extension and image. Recipients can be appended one address at a time, or both lines can be
 * replaced from a contact search dialog that is filled from the email service. Any property change
 * re-queries the OK command, so a subclass's CanSend override is checked again whenever the body
 * or an address line changes.
 */
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Common.UI.Services;

namespace LormeNix.Management.Common.UI.Dialogs
{
	public abstract class BaseSendEmailViewModel : EmptyViewModel
	{
		public ObservableCollection<DisplayEmailAttachment> Attachments { get; } = new ObservableCollection<DisplayEmailAttachment>();
		public EnhancedObservableCollection<DisplayEmailContact> StandardContacts { get; } = new EnhancedObservableCollection<DisplayEmailContact>();

		private string _body;
		public string Body
		{
			get { return _body; }
			set { Set(ref _body, value); }
		}
		private string _toLine = string.Empty;
		public string ToLine
		{
			get { return _toLine; }
			set { Set(ref _toLine, value); }
		}
		private string _ccLine = string.Empty;
		public string CcLine
		{
			get { return _ccLine; }
			set { Set(ref _ccLine, value); }
		}

		private readonly ICommonDialogService _dialogService;
		private readonly IEmailService _emailService;
		private readonly IExtensionInfoManager _extensionInfoManager;
		private readonly DelegateCommand _okCommand;

		public System.Windows.Input.ICommand AddAttachmentCommand { get; }
		public System.Windows.Input.ICommand OKCommand
		{
			get { return _okCommand; }
		}
		public System.Windows.Input.ICommand EditReceipientsCommand { get; }
		public ICommand<DisplayEmailAttachment> RemoveAttachmentCommand { get; }
		public ICommand<string> QuickAddToCommand { get; }
		public ICommand<string> QuickAddCcCommand { get; }

		protected BaseSendEmailViewModel(ICommonDialogService dialogService, IEmailService emailService, IExtensionInfoManager extensionInfoManager)
		{
			_dialogService = dialogService;
			_emailService = emailService;
			_extensionInfoManager = extensionInfoManager;
			AddAttachmentCommand = new DelegateCommand(AddAttachment);
			// The bool command parameter is passed through to the search dialog as its
			// auto-add-to-Cc flag.
			EditReceipientsCommand = new AsyncCommand<bool>(EditRecipients);
			RemoveAttachmentCommand = new DelegateCommand<DisplayEmailAttachment>(RemoveAttachment, x => x != null);
			// OK closes the dialog with a true result, and it is enabled only while CanSend
			// returns true.
			_okCommand = new DelegateCommand
			(
				() => OnRequestClose(true),
				CanSend
			);
			// This is subscribed after _okCommand is assigned, because the handler calls it.
			PropertyChanged += BaseSendEmailViewModel_PropertyChanged;
			QuickAddToCommand = new DelegateCommand<string>(x => QuickAdd(x, false));
			QuickAddCcCommand = new DelegateCommand<string>(x => QuickAdd(x, true));
		}

		protected virtual bool CanSend()
		{
			return true;
		}
		private void AddAttachment()
		{
			// Only a confirmed dialog adds the file. A false or null result leaves Attachments
			// unchanged.
			bool? okClicked = _dialogService.ShowOpenFileDialog(string.Empty, out string filePath);
			if(okClicked.HasValue && okClicked.Value)
			{
				_extensionInfoManager.GetExtensionInfo(filePath, out string extension, out var image);
				Attachments.Add(new DisplayEmailAttachment(filePath, extension, image));
			}			
		}
		private void RemoveAttachment(DisplayEmailAttachment attachment)
		{
			Attachments.Remove(attachment);
		}

		private void BaseSendEmailViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			_okCommand.RaiseCanExecuteChanged();
		}
		private void QuickAdd(string emailAddress, bool isCcLine)
		{
			if(!string.IsNullOrEmpty(emailAddress))
			{
				if(isCcLine)
				{
					string line = CcLine?.Trim() ?? string.Empty;
					line = line.TrimEnd(';', ',');
					CcLine = string.IsNullOrEmpty(line) ? emailAddress : line + "; " + emailAddress;
				}
				else
				{
					string line = ToLine?.Trim() ?? string.Empty;
					line = line.TrimEnd(';', ',');
					ToLine = string.IsNullOrEmpty(line) ? emailAddress : line + "; " + emailAddress;
				}
			}
		}
		private async System.Threading.Tasks.Task EditRecipients(bool autoAddToCc)
		{
			// The contacts are awaited before the dialog opens, and the dialog starts from the
			// current To and Cc lines.
			var dialog = new SearchContactsDialog(await _emailService.GetContacts(), ToLine, CcLine, autoAddToCc);
			// If the dialog is cancelled or closed without true, both lines stay as they were.
			if(dialog.ShowDialog() == true)
			{
				ToLine = dialog.ToLine;
				CcLine = dialog.CcLine;
			}
		}
	}
}

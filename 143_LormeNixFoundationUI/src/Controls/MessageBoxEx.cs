/*
 * Shows a modal WPF message dialog made of a main message, an optional question, sub-message
 * lines, an icon, a hyperlink, a check item and a row of buttons chosen by flags, and returns the
 * chosen ResultValue. The static Show helpers fill in the title, icon and buttons and pass
 * everything to ShowMessage, which runs ShowMessageBox on the application's dispatcher thread when
 * no owner is given. Both constructors copy their inputs into properties and then call
 * EndConstruction. EndConstruction binds the window to itself, creates the commands, presets
 * Result, builds the button list and converts the icon to a bitmap. CloseMessageBox parses a close
 * command's parameter into Result, and ShowMessageBox reads Result after ShowDialog returns.
 */
using Unity;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Validation;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;

namespace LormeNix.Foundation.UI.Controls
{
	public partial class MessageBoxEx : Window
	{
		/// <summary>
		/// Options for the Properties constructor. Text, icon, link and check item start as null
		/// and the three button fields as None, so an untouched instance yields a dialog with no
		/// buttons.
		/// </summary>
		public sealed class Properties
		{
			public Properties()
			{
				Buttons = MessageBoxExButton.None;
				DefaultButton = MessageBoxExButton.None;
				CancelButton = MessageBoxExButton.None;
			}

			public string Title { get; set; }
			public string MainMessage { get; set; }
			public string Question { get; set; }
			public IEnumerable SubMessages { get; set; }
			public System.Drawing.Icon MessageIcon { get; set; }
			public string HyperlinkDisplayText { get; set; }
			public string HyperlinkNavigatePath { get; set; }
			public CheckItem CheckItem { get; set; }
			public MessageBoxExButton Buttons { get; set; }
			public MessageBoxExButton DefaultButton { get; set; }
			public MessageBoxExButton CancelButton { get; set; }
		}

		#region Class ButtonItem

		/// <summary>
		/// One entry of the dialog's button row: the result it reports, its caption, and whether
		/// AddButtonIfWanted matched it against DefaultButton or CancelButton.
		/// </summary>
		public class ButtonItem
		{
			public ButtonItem(ResultValue result, string content, bool isDefault, bool isCancel)
			{
				Result = result;
				Content = content;
				IsDefault = isDefault;
				IsCancel = isCancel;
			}

			public ResultValue Result { get; set; }
			public string Content { get; set; }
			public bool IsCancel { get; set; }
			public bool IsDefault { get; set; }
		}

		#endregion Class ButtonItem

		#region Enums

		/// <summary>
		/// Bit flags, so each combined value is the sum of single buttons: OKCancel 3 is OK 1 +
		/// Cancel 2, YesNoCancel 14 is Yes 4 + No 8 + Cancel 2, RetryCancel 18 is Retry 16 + Cancel
		/// 2, and OKCopyToClipboard 33 is OK 1 + CopyToClipboard 32.
		/// </summary>
		[Flags]
		public enum MessageBoxExButton
		{
			None = 0,
			OK = 1,
			Cancel = 2,
			Yes = 4,
			No = 8,
			Retry = 16,
			OKCancel = 3,
			YesNoCancel = 14,
			YesNo = 12,
			RetryCancel = 18,
			// A button that copies the messages (the gadgets' note errors, part 144); appended.
			CopyToClipboard = 32,
			OKCopyToClipboard = 33
		}

		/// <summary>
		/// Several names share one number, so callers cannot tell them apart. Yes, OK, Delete and
		/// Save are all 0, and No, DoNotSave and DoNotDelete are all 3. Testing Result against any
		/// one of them matches all of them.
		/// </summary>
		public enum ResultValue
		{
			Yes = 0,
			OK = 0,
			Delete = 0,
			Save = 0,

			Cancel = 1,
			XButton = 2,
			No = 3,
			DoNotSave = 3,
			DoNotDelete = 3,
			Retry = 4,

			// No answer (yet): the start value of a dialog's result before any button is chosen.
			None = 5,
			// An answer neither yes nor no (the status change's version prompt, part 182); appended.
			Maybe = 6,
			// The copy-to-clipboard button chosen (part 144); appended.
			CopyToClipboard = 7
		}

		#endregion Enums

		/// <summary>
		/// Backing field for SubMessages, written through its setter so that CombinedSubMessages is
		/// rebuilt on each assignment.
		/// </summary>
		private IEnumerable _subMessages;

		#region Constructors

		public MessageBoxEx(Properties properties)
		{
			if(properties == null)
			{
				throw new ArgumentNullException(nameof(properties));
			}

			InitializeComponent();

			// A null or empty Title keeps whatever title the window got from InitializeComponent.
			if(!string.IsNullOrEmpty(properties.Title))
			{
				Title = properties.Title;
			}

			MainMessage = properties.MainMessage;
			Question = properties.Question;
			SubMessages = properties.SubMessages;
			ButtonFlags = properties.Buttons;
			MessageIcon = properties.MessageIcon;
			HyperlinkDisplayText = properties.HyperlinkDisplayText;
			HyperlinkNavigatePath = properties.HyperlinkNavigatePath;
			CheckItem = properties.CheckItem;
			// Default and cancel buttons are taken as given here, not derived from the flags. They
			// must be set before EndConstruction, because BuildButtons compares each button
			// against them.
			DefaultButton = properties.DefaultButton;
			CancelButton = properties.CancelButton;

			EndConstruction();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MessageBoxEx(string mainMessage, string title, string question, IEnumerable subMessages, MessageBoxExButton buttons, Icon icon, string hyperlinkDisplayText, string hyperlinkNavigatePath, Window owner = null, CheckItem checkItem = null)
		{
			InitializeComponent();
			// Without an explicit owner, SetOwner picks one from the running application.
			if(owner == null)
			{
				SetOwner();
			}
			else
			{
				Owner = owner;
			}
			MainMessage = mainMessage;
			Title = title;
			Question = question;
			SubMessages = subMessages;
			ButtonFlags = buttons;
			MessageIcon = icon;
			HyperlinkDisplayText = hyperlinkDisplayText;
			HyperlinkNavigatePath = hyperlinkNavigatePath;
			CheckItem = checkItem;
			// PrioritizeButtons reads ButtonFlags, so these two lines must come after ButtonFlags
			// is assigned. The argument order sets the preference: OK before Yes for the default,
			// and Cancel, then No, then OK for the cancel button.
			DefaultButton = PrioritizeButtons(MessageBoxExButton.OK, MessageBoxExButton.Yes);
			CancelButton = PrioritizeButtons(MessageBoxExButton.Cancel, MessageBoxExButton.No, MessageBoxExButton.OK);

			EndConstruction();
		}

		#endregion Constructors

		#region Properties

		public DelegateCommand<object> CloseCommand { get; private set; }
		public DelegateCommand<object> ClickHyperlinkCommand { get; private set; }

		public string MainMessage { get; set; }
		public string Question { get; set; }
		/// <summary>
		/// A question that is only whitespace counts as absent, so the empty strings passed by the
		/// Show helpers leave the question hidden.
		/// </summary>
		public bool IsQuestionDisplayed
		{
			get
			{
				return !string.IsNullOrWhiteSpace(Question);
			}
		}

		public List<ButtonItem> Buttons { get; private set; }

		public IEnumerable SubMessages
		{
			get
			{
				return _subMessages;
			}
			// Assigning recomputes CombinedSubMessages at once. Later changes to the items inside
			// the same collection do not show until the property is assigned again.
			set
			{
				_subMessages = value;
				CombineSubMessages();
			}
		}

		public string CombinedSubMessages { get; private set; }

		public bool AreSubMessagesDisplayed
		{
			get
			{
				// True for any non-null collection, even an empty one.
				return (SubMessages != null);
			}
		}

		public BitmapImage MessageImage { get; private set; }
		public System.Drawing.Icon MessageIcon { get; private set; }

		/// <summary>
		/// EndConstruction starts this at XButton, and CloseMessageBox overwrites it with the
		/// parsed command parameter.
		/// </summary>
		public ResultValue Result { get; private set; }

		public string HyperlinkDisplayText { get; set; }
		public string HyperlinkNavigatePath { get; set; }
		public CheckItem CheckItem { get; set; }

		public MessageBoxExButton ButtonFlags { get; private set; }
		public MessageBoxExButton DefaultButton { get; private set; }
		public MessageBoxExButton CancelButton { get; private set; }

		public System.Drawing.Icon ApplicationIcon
		{
			get
			{
				return Globals.ApplicationIcon;
			}
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Finalizes the construction process.
		/// </summary>
		private void EndConstruction()
		{
			DataContext = this; // Bind the window to this instance

			CloseCommand = new DelegateCommand<object>(CloseMessageBox);
			ClickHyperlinkCommand = new DelegateCommand<object>(OnHyperlinkClick);
			// Preset to XButton, and it stays so unless CloseMessageBox runs before the window
			// closes, for example when the window is shut with its title-bar close button.
			Result = ResultValue.XButton;

			// A fresh list is made before BuildButtons fills it from ButtonFlags, DefaultButton
			// and CancelButton.
			Buttons = new List<ButtonItem>();
			BuildButtons();

			CreateMessageImage();
		}

		/// <summary>
		/// Return first button in standard order
		/// </summary>
		/// <param name="buttons">"Ordered" list of buttons to look for</param>
		private MessageBoxExButton PrioritizeButtons(params MessageBoxExButton[] buttons)
		{
			// Returns the first candidate whose bit is set in ButtonFlags. Example: with
			// YesNoCancel (14), the default list (OK, Yes) skips OK and returns Yes, and the
			// cancel list (Cancel, No, OK) returns Cancel. With OK alone (1), both lists return
			// OK. With RetryCancel (18), the default list finds nothing, and FirstOrDefault
			// returns None (0).
			return buttons.FirstOrDefault((button) => ButtonFlags.HasFlag(button));
		}

		/// <summary>
		/// Sets the owner of this window to be the current application active window.
		/// </summary>
		private void SetOwner()
		{
			System.Windows.Application application = System.Windows.Application.Current;
			// With a WPF Application, the loop walks the window list toward index 0 and takes the
			// first active window it meets. If none is active, Owner stays unset.
			if(application != null)
			{
				int i = application.Windows.Count - 1;
				while(--i > -1)
				{
					if(application.Windows[i].IsActive)
					{
						Owner = application.Windows[i];
						break;
					}
				}
			}
			else if(System.Windows.Forms.Form.ActiveForm != null)
			{
				// Without a WPF Application, the active Windows Forms form's handle becomes the
				// native owner of this window's handle.
				WindowInteropHelper wih = new WindowInteropHelper(this) { Owner = System.Windows.Forms.Form.ActiveForm.Handle };
			}
		}

		/// <summary>
		/// Connected as command handler for close commands of this window. The passed string
		/// determined the associated ResultValue of this window.
		/// </summary>
		/// <param name="parameter">A string the get typecasted to ResultValue.</param>
		private void CloseMessageBox(object parameter)
		{
			// The parameter's text must be a ResultValue name or number. Enum.Parse throws
			// ArgumentException for any other text, and a null parameter fails on ToString. "Yes"
			// and "OK" both give Result 0.
			Result = (ResultValue)Enum.Parse(typeof(ResultValue), parameter.ToString());
			Close();
		}

		/// <summary>
		/// Connected as command handler for clicking a hyperlink that might be contained in this
		/// window.
		/// </summary>
		/// <param name="parameter">Not used</param>
		private void OnHyperlinkClick(object parameter)
		{
			// Nothing here closes the dialog, so it stays open after a link click, and an empty
			// path does nothing.
			if(!string.IsNullOrEmpty(HyperlinkNavigatePath))
			{
				try
				{
					Process.Start(HyperlinkNavigatePath);
				}
				catch(Exception)
				{
					// Failures to open the link are ignored.
				}
			}
		}

		/// <summary>
		/// Build the buttons this dialog gets displayed with at the bottom right.
		/// </summary>
		private void BuildButtons()
		{
			// Order here sets the display order: OK, Yes, No, Retry, Cancel.
			AddButtonIfWanted(MessageBoxExButton.OK, ResultValue.OK, LormeNix.Foundation.UI.Properties.Resources.System_ButtonOK);
			// Yes reports ResultValue.OK, which has the same value 0 as ResultValue.Yes, so
			// callers may test either name.
			AddButtonIfWanted(MessageBoxExButton.Yes, ResultValue.OK, LormeNix.Foundation.UI.Properties.Resources.System_ButtonYes);
			AddButtonIfWanted(MessageBoxExButton.No, ResultValue.No, LormeNix.Foundation.UI.Properties.Resources.System_ButtonNo);
			AddButtonIfWanted(MessageBoxExButton.Retry, ResultValue.Retry, LormeNix.Foundation.UI.Properties.Resources.System_ButtonRetry);
			AddButtonIfWanted(MessageBoxExButton.Cancel, ResultValue.Cancel, LormeNix.Foundation.UI.Properties.Resources.System_ButtonCancel);
			// CopyToClipboard is added last, after Cancel, and reports its own result, 7.
			AddButtonIfWanted(MessageBoxExButton.CopyToClipboard, ResultValue.CopyToClipboard, LormeNix.Foundation.UI.Properties.Resources.System_ButtonCopyToClipboard);
		}

		/// <summary>
		/// Add a button to the buttons seen by the user if the call required it to be.
		/// </summary>
		/// <param name="button">The button to look for, e.g. OK.</param>
		/// <param name="resultValue">The result value, e.g. OK.</param>
		/// <param name="caption">The caption appearing in the button.</param>
		private void AddButtonIfWanted(MessageBoxExButton button, ResultValue resultValue, string caption)
		{
			// HasFlag tests bits, so OKCancel adds both the OK and the Cancel button. IsDefault
			// and IsCancel use exact equality, so a DefaultButton of None, or a combined value
			// such as OKCancel, marks no button.
			if(ButtonFlags.HasFlag(button))
			{
				Buttons.Add(new ButtonItem(resultValue, caption, DefaultButton == button, CancelButton == button));
			}
		}

		/// <summary>
		/// The image of the window is determined by the passed icon, if any. As the Image class
		/// returned by Icon.ToBitmap() and the BitmapImage class expected by the Image control in
		/// WPF are not compatible, we need to convert.
		/// </summary>
		private void CreateMessageImage()
		{
			// Without an icon, MessageImage stays null.
			if(MessageIcon != null)
			{
				Bitmap bitmap = MessageIcon.ToBitmap();
				MemoryStream memoryStream = new MemoryStream();
				bitmap.Save(memoryStream, ImageFormat.Png);
				bitmap.Dispose();
				MessageImage = new BitmapImage();
				MessageImage.BeginInit();
				// Save leaves the stream position at the end, so without rewinding, the
				// BitmapImage would find no data to read.
				memoryStream.Seek(0, SeekOrigin.Begin); // http://stackoverflow.com/a/5364403
				MessageImage.StreamSource = memoryStream;
				MessageImage.EndInit();
			}
		}

		/// <summary>
		/// The sub-messages are displayed as a concatenated string. This function does the job.
		/// </summary>
		private void CombineSubMessages()
		{
			// Each item becomes one line through ErrorMessageConverter, cast to string. AppendLine
			// ends every line with a newline, the last included, and a null collection yields an
			// empty string.
			StringBuilder sb = new StringBuilder();
			if(SubMessages != null)
			{
				ErrorMessageConverter emc = new ErrorMessageConverter();
				foreach(object o in SubMessages)
				{
					// How a submessage is converted to a string is determined by an instance of
					// ErrorMessageConverter.
					sb.AppendLine((string)emc.Convert(o, typeof(string), null, System.Globalization.CultureInfo.CurrentUICulture));
				}
			}
			CombinedSubMessages = sb.ToString();
		}

		private static ResultValue ShowMessageBox(string mainMessage,
												  string title,
												  string question,
												  IEnumerable subMessages,
												  MessageBoxExButton buttons,
												  Icon icon,
												  string hyperlinkDisplayText,
												  string hyperlinkNavigatePath,
												  Window owner,
												  CheckItem checkItem)
		{
			MessageBoxEx messageBoxEx = new MessageBoxEx(mainMessage, title, question, subMessages, buttons, icon, hyperlinkDisplayText, hyperlinkNavigatePath, owner, checkItem);
			// ShowDialog blocks until the window closes, so the Result read next is the final
			// answer.
			messageBoxEx.ShowDialog();
			return messageBoxEx.Result;
		}


		#endregion Methods

		#region Public Functions

		public static ResultValue ShowMessage(string mainMessage,
												string title,
												string question,
												IEnumerable subMessages,
												MessageBoxExButton buttons,
												Icon icon,
												string hyperlinkDisplayText = null,
												string hyperlinkNavigatePath = null,
												Window owner = null,
												CheckItem checkItem = null)
		{
			ResultValue result = ResultValue.OK;

			// With a WPF Application and no owner, the dialog is shown on the application's
			// dispatcher thread. It runs directly when already on that thread, otherwise through a
			// blocking Invoke, and with a null owner so that SetOwner chooses one. A
			// caller-supplied owner, or no Application, shows the dialog on the calling thread,
			// which must be able to own a WPF window.
			if(System.Windows.Application.Current != null && System.Windows.Application.Current.Dispatcher != null && owner == null)
			{
				if(System.Windows.Application.Current.Dispatcher.CheckAccess())
				{
					result = ShowMessageBox(mainMessage, title, question, subMessages, buttons, icon, hyperlinkDisplayText, hyperlinkNavigatePath, null, checkItem);
				}
				else
				{
					System.Windows.Application.Current.Dispatcher.Invoke(() =>
					{
						result = ShowMessageBox(mainMessage, title, question, subMessages, buttons, icon, hyperlinkDisplayText, hyperlinkNavigatePath, null, checkItem);
					});
				}
			}
			else
			{
				result = ShowMessageBox(mainMessage, title, question, subMessages, buttons, icon, hyperlinkDisplayText, hyperlinkNavigatePath, owner, checkItem);
			}

			return result;
		}

		#endregion Public Functions

		#region ErrorMessages

		public static ResultValue ShowErrorMessage(string errorMessage, Window owner = null)
		{
			// Defaults to a single OK button.
			return ShowErrorMessage(errorMessage, MessageBoxExButton.OK, owner);
		}

		public static ResultValue ShowErrorMessage(string errorMessage, MessageBoxExButton buttons, Window owner = null)
		{
			return ShowErrorMessages(errorMessage, null, buttons, owner);
		}

		public static ResultValue ShowErrorMessage(string errorMessage, MessageBoxExButton buttons, string hyperlinkDisplayText, string hyperlinkNavigatePath)
		{
			return ShowErrorMessages(errorMessage, null, buttons, hyperlinkDisplayText, hyperlinkNavigatePath);
		}

		public static ResultValue ShowErrorMessages(string mainMessage, IEnumerable<string> errorMessages)
		{
			return ShowErrorMessages(mainMessage, errorMessages, MessageBoxExButton.OK);
		}

		public static ResultValue ShowErrorMessages(string mainMessage, IEnumerable<string> errorMessages, MessageBoxExButton buttons, Window owner = null)
		{
			// Error helpers use the shared title, the system error icon and an empty question,
			// which IsQuestionDisplayed treats as absent. The strings become the sub-message
			// lines.
			return ShowMessage(mainMessage, Globals.MessageBoxTitle, string.Empty, errorMessages, buttons, SystemIcons.Error, string.Empty, string.Empty, owner);
		}

		public static ResultValue ShowErrorMessages(string mainMessage, IEnumerable<string> errorMessages, MessageBoxExButton buttons, string hyperlinkDisplayText, string hyperlinkNavigatePath)
		{
			return ShowMessage(mainMessage, Globals.MessageBoxTitle, string.Empty, errorMessages, buttons, SystemIcons.Error, hyperlinkDisplayText, hyperlinkNavigatePath);
		}

		/// <summary>
		/// BrokenRule items are passed as sub-messages, and CombineSubMessages turns them into text
		/// through ErrorMessageConverter.
		/// </summary>
		public static ResultValue ShowErrorMessages(string mainMessage, IEnumerable<BrokenRule> errors)
		{
			return ShowErrorMessages(mainMessage, errors, MessageBoxExButton.OK);
		}

		public static ResultValue ShowErrorMessages(string mainMessage, IEnumerable<BrokenRule> errors, MessageBoxExButton buttons)
		{
			return ShowMessage(mainMessage, Globals.MessageBoxTitle, string.Empty, errors, buttons, SystemIcons.Error, string.Empty, string.Empty);
		}

		public static ResultValue ShowInformationMessage(string informationMessage, MessageBoxExButton buttons = MessageBoxExButton.OK, Window owner = null)
		{
			// Information box with no sub-messages, and OK unless other buttons are given.
			return ShowMessage(informationMessage, Globals.MessageBoxTitle, string.Empty, null, buttons, SystemIcons.Information, string.Empty, string.Empty, owner);
		}

		#endregion ErrorMessages

		#region QuestionMessages

		public static ResultValue ShowQuestionMessage(string questionMessage)
		{
			// A question defaults to OK and Cancel, which report 0 and 1.
			return ShowQuestionMessage(questionMessage, MessageBoxExButton.OKCancel);
		}

		public static ResultValue ShowQuestionMessage(string questionMessage, MessageBoxExButton buttons)
		{
			return ShowMessage(questionMessage, Globals.MessageBoxTitle, string.Empty, null, buttons, SystemIcons.Question, string.Empty, string.Empty);
		}

		public static ResultValue ShowQuestionMessage(string questionMessage, MessageBoxExButton buttons, CheckItem checkItem)
		{
			// Same as the two-argument overload, plus a check item and a null owner, so
			// ShowMessage takes the dispatcher path.
			return ShowMessage(questionMessage, Globals.MessageBoxTitle, string.Empty, null, buttons, SystemIcons.Question, string.Empty, string.Empty, null, checkItem);
		}

		#endregion QuestionMessages

		#region WarningMessages

		public static ResultValue ShowWarningMessage(string warningMessage)
		{
			// Supplies the confirmation question from resources as the question line, and the
			// chain below adds OK and Cancel.
			return ShowWarningMessage(warningMessage, LormeNix.Foundation.UI.Properties.Resources.System_Question_Confirmation_Msg);
		}

		public static ResultValue ShowWarningMessage(string warningMessage, string question)
		{
			return ShowWarningMessage(warningMessage, question, MessageBoxExButton.OKCancel);
		}

		public static ResultValue ShowWarningMessage(string warningMessage, string question, MessageBoxExButton buttons)
		{
			return ShowWarningMessages(warningMessage, question, null, buttons);
		}

		public static ResultValue ShowWarningMessage(string mainMessage, string question, MessageBoxExButton buttons, CheckItem checkItem)
		{
			// Unlike the other warning overloads, this one carries a check item and passes no
			// sub-messages.
			return ShowMessage(mainMessage, Globals.MessageBoxTitle, question, null, buttons, SystemIcons.Warning, string.Empty, string.Empty, null, checkItem);
		}

		public static ResultValue ShowWarningMessage(string mainMessage, MessageBoxExButton buttons = MessageBoxExButton.OK, Window owner = null)
		{
			return ShowMessage(mainMessage, Globals.MessageBoxTitle, string.Empty, null, buttons, SystemIcons.Warning, string.Empty, string.Empty, owner);
		}

		public static ResultValue ShowWarningMessages(string mainMessage, IEnumerable<string> warningMessages)
		{
			return ShowWarningMessages(mainMessage, warningMessages, MessageBoxExButton.OKCancel);
		}

		public static ResultValue ShowWarningMessages(string mainMessage, IEnumerable<string> warningMessages, MessageBoxExButton buttons)
		{
			// Fills in the resource confirmation question, so the question line is shown along
			// with the warning lines.
			return ShowWarningMessages(mainMessage, LormeNix.Foundation.UI.Properties.Resources.System_Question_Confirmation_Msg, warningMessages, buttons);
		}

		public static ResultValue ShowWarningMessages(string mainMessage, string question, IEnumerable<string> warningMessages)
		{
			// The warning lines show as the box's details; the box only informs, so it has OK alone.
			return ShowWarningMessages(mainMessage, question, warningMessages, MessageBoxExButton.OK);
		}

		public static ResultValue ShowWarningMessages(string mainMessage, string question, IEnumerable<string> warningMessages, MessageBoxExButton buttons)
		{
			return ShowMessage(mainMessage, Globals.MessageBoxTitle, question, warningMessages, buttons, SystemIcons.Warning, string.Empty, string.Empty);
		}

		#endregion WarningMessages

		#region ConfirmationMessages

		public static ResultValue ShowConfirmationMessage(string message)
		{
			return ShowConfirmationMessage(message, Globals.MessageBoxTitle);
		}

		public static ResultValue ShowConfirmationMessage(string message, string title)
		{
			// YesNo with the question icon: Yes reports 0 and No reports 3.
			return ShowMessage(message, title, string.Empty, null, MessageBoxExButton.YesNo, SystemIcons.Question, string.Empty, string.Empty);
		}

		public static ResultValue ShowSaveConfirmationMessage(string message)
		{
			// YesNoCancel: Yes reports 0, No reports 3 and Cancel reports 1. Yes is the default
			// button and Cancel the cancel button.
			return ShowMessage(message, Globals.MessageBoxTitle, string.Empty, null, MessageBoxExButton.YesNoCancel, SystemIcons.Question, string.Empty, string.Empty);
		}

		public static ResultValue ShowSaveMessageAndYesNoConfirmation(string message)
		{
			return ShowMessage(message, Globals.MessageBoxTitle, string.Empty, null, MessageBoxExButton.YesNo, SystemIcons.Question, string.Empty, string.Empty);
		}

		public static ResultValue ShowSaveMessageAndYesNoConfirmation(string message, CheckItem checkItem)
		{
			return ShowMessage(message, Globals.MessageBoxTitle, string.Empty, null, MessageBoxExButton.YesNo, SystemIcons.Question, string.Empty, string.Empty, null, checkItem);
		}

		public static ResultValue ShowDeleteConfirmationMessage(string message)
		{
			return ShowDeleteConfirmationMessage(message, MessageBoxExButton.YesNo);
		}

		public static ResultValue ShowDeleteConfirmationMessage(string message, MessageBoxExButton buttons)
		{
			// Uses the question icon. Delete, Yes and OK all read as 0, so a positive answer
			// matches any of those names.
			return ShowMessage(message, Globals.MessageBoxTitle, string.Empty, null, buttons, SystemIcons.Question, string.Empty, string.Empty);
		}

		public static ResultValue ShowDeleteConfirmationMessage(string message, string title)
		{
			return ShowMessage(message, title, string.Empty, null, MessageBoxExButton.YesNo, SystemIcons.Question, string.Empty, string.Empty);
		}

		#endregion ConfirmationMessages
	}
}

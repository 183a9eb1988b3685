using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace LormeNix.Foundation.UI.Controls
{
  public partial class RichTextMessageBox : Window
  {
    #region Fields

    private string _mainMessage;
    private IEnumerable<BrokenRule> _subMessages;
    private BitmapImage _messageImage;
    private Icon _messageIcon;
    private List<MessageBoxEx.ButtonItem> _buttons;
    private string _question;

    /// <summary>
    /// This stays XButton when the window is closed without a button command, such as with the
    /// title bar close button. That is how callers tell a dismissal apart from a button press.
    /// </summary>
    private MessageBoxEx.ResultValue _result = MessageBoxEx.ResultValue.XButton;
    private DelegateCommand<object> _closeCommand;

    #endregion

    #region Ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="RichTextMessageBox"/> class.
    /// </summary>
    public RichTextMessageBox()
    {
      InitializeComponent();

      // A count of 1 means the only window is this one, so there is no other window to own it.
      if(Application.Current.Windows.Count > 1)
        SetOwner(Application.Current.Windows.Count - 1);

      // Bindings resolve against this window's own properties. These properties raise no change
      // notifications, so they must be set in the constructor before the window is displayed.
      DataContext = this;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RichTextMessageBox"/> class.
    /// </summary>
    public RichTextMessageBox(string mainMessage, string question,
      IEnumerable<BrokenRule> subMessages, MessageBoxEx.MessageBoxExButton buttons, Icon icon)
      : this()
    {
      // All values are assigned before the dialog is shown, because later changes would not reach
      // the bindings.
      MainMessage = mainMessage;
      Question = question;
      SubMessages = subMessages;
      Buttons = BuildButtons(buttons);
      MessageIcon = icon;
      MessageImage = ToImage(icon);

      // The command is created only in this constructor. With the parameterless constructor it
      // stays null, and no button command can close the window.
      CloseCommand = new DelegateCommand<object>(CloseMessageBox);
    }

    #endregion

    #region Properties

    public string TitleMessage => Globals.MessageBoxTitle;

    public Icon ApplicationIcon => Globals.ApplicationIcon;

    public DelegateCommand<object> CloseCommand
    {
      get => _closeCommand;
      private set => _closeCommand = value;
    }

    public string MainMessage
    {
      get => _mainMessage;
      set => _mainMessage = value;
    }

    public string Question
    {
      get => _question;
      set => _question = value;
    }

    public List<MessageBoxEx.ButtonItem> Buttons
    {
      get => _buttons;
      private set => _buttons = value;
    }

    public IEnumerable<BrokenRule> SubMessages
    {
      get => _subMessages;
      private set => _subMessages = value;
    }

    /// <summary>
    /// Only null hides the broken-rule list. An empty but non-null collection still counts as
    /// displayed.
    /// </summary>
    public bool AreSubMessagesDisplayed => SubMessages != null;

    public BitmapImage MessageImage
    {
      get => _messageImage;
      set => _messageImage = value;
    }

    public Icon MessageIcon
    {
      get => _messageIcon;
      set => _messageIcon = value;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Sets the owner of the message box.
    /// </summary>
    private void SetOwner(int index)
    {
      var i = index;

      // The index is decremented before it is tested, so the first window examined is at Count -
      // 2. The last entry, which is this newly created window, is skipped. Index 0 is still
      // checked, and the loop ends once the index reaches -1.
      while((i = i - 1) > -1)
      {
        // Only a window that is currently active becomes the owner. If none is active, Owner stays
        // unset and the dialog is shown unowned.
        if(Application.Current.Windows[i].IsActive)
        {
          Owner = Application.Current.Windows[i];
          return;
        }
      }
    }

    /// <summary>
    /// Closes the message box.
    /// </summary>
    /// <param name="parameter">The result value of the button pressed.</param>
    private void CloseMessageBox(object parameter)
    {
      // The command parameter's text must equal a ResultValue member name. A null parameter throws
      // here, and so does text that matches no member, and the window then stays open.
      _result = (MessageBoxEx.ResultValue)Enum.Parse(typeof(MessageBoxEx.ResultValue), parameter.ToString());

      Close();
    }

    /// <summary>
    /// Builds the buttons item for the specified buttons.
    /// </summary>
    /// <param name="buttons">The buttons.</param>
    /// <returns></returns>
    private List<MessageBoxEx.ButtonItem> BuildButtons(MessageBoxEx.MessageBoxExButton buttons)
    {
      var items = new List<MessageBoxEx.ButtonItem>();

      switch(buttons)
      {
        case MessageBoxEx.MessageBoxExButton.OK:

          items.Add(
            new MessageBoxEx.ButtonItem(
              MessageBoxEx.ResultValue.OK, Properties.Resources.System_ButtonOK, true, false));

          break;

        case MessageBoxEx.MessageBoxExButton.OKCancel:

          items.Add(
            new MessageBoxEx.ButtonItem(
              MessageBoxEx.ResultValue.OK, Properties.Resources.System_ButtonOK, true, false));
          items.Add(
            new MessageBoxEx.ButtonItem(
              MessageBoxEx.ResultValue.Cancel, Properties.Resources.System_ButtonCancel, false, true));

          break;

        case MessageBoxEx.MessageBoxExButton.YesNo:

          // Yes is reported as ResultValue.OK, not as a separate Yes value. Callers of YesNo and
          // YesNoCancel should test for OK to detect Yes.
          items.Add(
            new MessageBoxEx.ButtonItem(
              MessageBoxEx.ResultValue.OK, Properties.Resources.System_ButtonYes, true, false));
          items.Add(
            new MessageBoxEx.ButtonItem(
              MessageBoxEx.ResultValue.No, Properties.Resources.System_ButtonNo, false, false));

          break;

        case MessageBoxEx.MessageBoxExButton.YesNoCancel:

          items.Add(
            new MessageBoxEx.ButtonItem(
              MessageBoxEx.ResultValue.OK, Properties.Resources.System_ButtonYes, true, false));
          items.Add(
            new MessageBoxEx.ButtonItem(
              MessageBoxEx.ResultValue.No, Properties.Resources.System_ButtonNo, false, false));
          items.Add(
            new MessageBoxEx.ButtonItem(
              MessageBoxEx.ResultValue.Cancel, Properties.Resources.System_ButtonCancel, false, true));

          break;
      }

      return items;
    }

    /// <summary>
    /// Converts the icon to an bitmap image.
    /// </summary>
    /// <param name="icon">The icon.</param>
    /// <returns></returns>
    private BitmapImage ToImage(Icon icon)
    {
      // A null icon throws here. Every public entry point passes one of the SystemIcons values, so
      // this only matters for a direct constructor call.
      var memory = new MemoryStream();
      using(var bitmap = icon.ToBitmap())
        bitmap.Save(memory, ImageFormat.Png);
      var bitmapImage = new BitmapImage();
      bitmapImage.BeginInit();
      // Saving leaves the stream positioned at its end. Rewinding is required so that the
      // BitmapImage reads the PNG from the first byte.
      memory.Seek(0, SeekOrigin.Begin);
      // The stream is kept as the image source and is not disposed, because the image reads from
      // it when initialisation ends.
      bitmapImage.StreamSource = memory;
      bitmapImage.EndInit();

      return bitmapImage;
    }

    /// <summary>
    /// Shows a message box.
    /// </summary>
    /// <param name="mainMessage">The main message.</param>
    /// <param name="question">The question.</param>
    /// <param name="subMessages">The sub messages.</param>
    /// <param name="buttons">The buttons.</param>
    /// <param name="icon">The icon.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    private static MessageBoxEx.ResultValue ShowMessage(string mainMessage, string question, IEnumerable<BrokenRule> subMessages,
      MessageBoxEx.MessageBoxExButton buttons, Icon icon, Window owner)
    {
      // Display it
      var messageWindow = new RichTextMessageBox(mainMessage, question, subMessages, buttons, icon);

      // An explicit owner replaces any owner the constructor picked from the active windows. A
      // null owner keeps that automatic choice.
      if(owner != null)
        messageWindow.Owner = owner;

      // ShowDialog blocks until the window closes, so _result already holds the final button value
      // when it is read below.
      messageWindow.ShowDialog();

      return messageWindow._result;
    }

    /// <summary>
    /// Shows an error message.
    /// </summary>
    /// <param name="errorMessage">The error message.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowErrorMessage(string errorMessage)
    {
      // A single-argument error call only offers OK, so the result is OK or XButton.
      return ShowErrorMessage(errorMessage, MessageBoxEx.MessageBoxExButton.OK);
    }

    /// <summary>
    /// Shows an error message.
    /// </summary>
    /// <param name="errorMessage">The error message.</param>
    /// <param name="buttons">The buttons that will be shown.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowErrorMessage(string errorMessage, MessageBoxEx.MessageBoxExButton buttons)
    {
      // A null rule list marks that no broken-rule section is shown.
      return ShowErrorMessages(errorMessage, null, buttons);
    }

    /// <summary>
    /// Shows an error message with a list of broken rules.
    /// </summary>
    /// <param name="mainMessage">The main message.</param>
    /// <param name="errorMessages">The error messages.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowErrorMessages(string mainMessage, IEnumerable<BrokenRule> errorMessages)
    {
      return ShowErrorMessages(mainMessage, errorMessages, MessageBoxEx.MessageBoxExButton.OK);
    }

    /// <summary>
    /// Shows an error message with a list of broken rules.
    /// </summary>
    /// <param name="mainMessage">The main message.</param>
    /// <param name="errorMessages">The error messages.</param>
    /// <param name="buttons">The buttons.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowErrorMessages(string mainMessage, IEnumerable<BrokenRule> errorMessages,
      MessageBoxEx.MessageBoxExButton buttons, Window owner = null)
    {
      // Error messages carry no question line, only the main message and optional broken rules.
      return ShowMessage(mainMessage, String.Empty, errorMessages, buttons, SystemIcons.Error, owner);
    }

    /// <summary>
    /// Shows an information message.
    /// </summary>
    /// <param name="informationMessage">The information message.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowInformationMessage(string informationMessage, Window owner = null)
    {
      // Information defaults to a single OK button.
      return ShowInformationMessage(informationMessage, MessageBoxEx.MessageBoxExButton.OK, owner);
    }

    /// <summary>
    /// Shows an information message.
    /// </summary>
    /// <param name="informationMessage">The information message.</param>
    /// <param name="buttons">The buttons.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowInformationMessage(string informationMessage,
      MessageBoxEx.MessageBoxExButton buttons, Window owner = null)
    {
      // Information messages never show a question line or a broken-rule list.
      return ShowMessage(informationMessage, String.Empty, null, buttons, SystemIcons.Information, owner);
    }

    /// <summary>
    /// Shows a question message.
    /// </summary>
    /// <param name="questionMessage">The question message.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowQuestionMessage(string questionMessage)
    {
      // Questions default to OK and Cancel, so a plain call expects OK or Cancel, or XButton if
      // the window is closed.
      return ShowQuestionMessage(questionMessage, MessageBoxEx.MessageBoxExButton.OKCancel);
    }

    /// <summary>
    /// Shows a question message.
    /// </summary>
    /// <param name="questionMessage">The question message.</param>
    /// <param name="buttons">The buttons.</param>
    /// <param name="owner">The owner.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowQuestionMessage(string questionMessage, MessageBoxEx.MessageBoxExButton buttons,
      Window owner = null)
    {
      return ShowMessage(questionMessage, String.Empty, null, buttons, SystemIcons.Question, owner);
    }

    /// <summary>
    /// Shows a warning message.
    /// </summary>
    /// <param name="warningMessage">The warning message.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowWarningMessage(string warningMessage)
    {
      // Without a custom question, warnings add the standard confirmation question under the
      // message.
      return ShowWarningMessage(warningMessage, Properties.Resources.System_Question_Confirmation_Msg);
    }

    /// <summary>
    /// Shows a warning message with a custom question verbage.
    /// </summary>
    /// <param name="warningMessage">The warning message.</param>
    /// <param name="question">The question.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowWarningMessage(string warningMessage, string question)
    {
      // Warnings default to OK and Cancel because they are asked as a confirmation.
      return ShowWarningMessage(warningMessage, question, MessageBoxEx.MessageBoxExButton.OKCancel);
    }

    /// <summary>
    /// Shows a warning message.
    /// </summary>
    /// <param name="warningMessage">The warning message.</param>
    /// <param name="question">The question.</param>
    /// <param name="buttons">The buttons.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowWarningMessage(string warningMessage, string question,
      MessageBoxEx.MessageBoxExButton buttons)
    {
      return ShowWarningMessages(warningMessage, question, null, buttons);
    }

    /// <summary>
    /// Shows a warning message with a list of broken rules.
    /// </summary>
    /// <param name="mainMessage">The main message.</param>
    /// <param name="warningMessages">The warning messages.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowWarningMessages(string mainMessage, IList<BrokenRule> warningMessages)
    {
      // The rule list may be null, which shows the warning with its confirmation question but
      // without a rule section.
      return ShowWarningMessages(mainMessage, warningMessages, MessageBoxEx.MessageBoxExButton.OKCancel);
    }

    /// <summary>
    /// Shows a warning message with a list of broken rules.
    /// </summary>
    /// <param name="mainMessage">The main message.</param>
    /// <param name="warningMessages">The warning messages.</param>
    /// <param name="buttons">The buttons.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowWarningMessages(string mainMessage, IList<BrokenRule> warningMessages,
      MessageBoxEx.MessageBoxExButton buttons)
    {
      return ShowWarningMessages(mainMessage, Properties.Resources.System_Question_Confirmation_Msg, warningMessages, buttons);
    }

    /// <summary>
    /// Shows a warning message with a list of broken rules.
    /// </summary>
    /// <param name="mainMessage">The main message.</param>
    /// <param name="question">The question.</param>
    /// <param name="warningMessages">The warning messages.</param>
    /// <param name="buttons">The buttons.</param>
    /// <param name="owner">The owner window reference for this message.</param>
    /// <returns></returns>
    public static MessageBoxEx.ResultValue ShowWarningMessages(string mainMessage, string question,
      IList<BrokenRule> warningMessages, MessageBoxEx.MessageBoxExButton buttons, Window owner = null)
    {
      // Warnings are the only messages that can show a question line and a broken-rule list
      // together.
      return ShowMessage(mainMessage, question, warningMessages, buttons, SystemIcons.Warning, owner);
    }

    #endregion
  }
}

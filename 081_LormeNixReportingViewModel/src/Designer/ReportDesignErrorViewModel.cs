namespace LormeNix.Reporting.ViewModel.Designer
{
  using System;
  using System.ComponentModel;
  using System.Text;
  using System.Windows.Controls;
  using System.Windows.Input;
  using LormeNix.Reporting.Controls;
  using LormeNix.Reporting.Resources;
  using LormeNix.Reporting.View;
  

  /// <summary>
  /// This class provides the ViewModel for displaying or saving errors to Design or Block xml.
  /// </summary>
  public class ReportDesignErrorViewModel : BaseViewModel
  {
    #region Fields

    private string _detailedErrorText;
    private bool _isBlock;
    private SaveContext? _saveContext;
    private DialogResult _dialogCloseResult;
    private string _saveConfirmationMessage;

    #endregion Fields

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportDesignErrorViewModel"/> class.
    /// </summary>
    /// <param name="detailedErrorText">Text of error to display in the detailed error text box.</param>
    public ReportDesignErrorViewModel(string detailedErrorText)
        : this(detailedErrorText, null, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportDesignErrorViewModel"/> class.
    /// </summary>
    /// <param name="detailedErrorText">Text of error to display in the detailed error text box.</param>
    /// <param name="saveContext">Save context if this instance represents dialog displayed as part of save attempt.</param>
    /// <param name="isBlock">If true, this instance is displaying errors for a block.</param>
    public ReportDesignErrorViewModel(string detailedErrorText, SaveContext? saveContext, bool isBlock)
    {
      // Assigned through the property so a change notification is raised, unlike the fields set
      // below.
      this.DetailedErrorText = detailedErrorText;
      _saveContext = saveContext;
      _isBlock = isBlock;
      // Cancel is the result reported if the dialog is closed without a recognised button
      // parameter.
      _dialogCloseResult = DialogResult.Cancel;

      // Must run after _saveContext and _isBlock are set, because both choose the resource keys;
      // the message is built once and never rebuilt.
      this.BuildSaveConfirmationMessage();

      this.CloseDialogCommand = new DelegateCommand(this.CloseDialog);
    }
    #endregion Constructor

    #region Properties

    /// <summary>
    /// Gets a value indicating whether this view model represents a dialog displayed as part of a save attempt.
    /// </summary>
    public bool IsSaveErrorsDialog
    {
      get
      {
        // Any save context, including Save, turns this into the save variant; only a null context
        // gives the display-only variant.
        return _saveContext != null;
      }
    }

    /// <summary>
    /// Gets the current save context.
    /// </summary>
    public SaveContext? CurrentSaveContext
    {
      get { return _saveContext; }
    }

    /// <summary>
    /// Gets the error message title for the dialog box.
    /// </summary>
    public string Title
    {
      get
      {
        return ReportingResourceHelper.GetResourceString(
            this.IsSaveErrorsDialog ? "ReportDesignErrorViewModel_Title_Save" : "ReportDesignErrorViewModel_Title_Display");
      }
    }

    /// <summary>
    /// Gets the error message to display as the heading above the detailed text box.
    /// </summary>
    public string ErrorMessage
    {
      get
      {
        return ReportingResourceHelper.GetResourceString(_isBlock
            ? "ReportDesignErrorViewModel_Warning_SavingCorruptBlock"
            : "ReportDesignErrorViewModel_Warning_SavingCorruptReport");
      }
    }

    /// <summary>
    /// Gets or sets the detailed text to display in the text box.
    /// </summary>
    public string DetailedErrorText
    {
      get
      {
        return _detailedErrorText;
      }

      set
      {
        if (_detailedErrorText != value)
        {
          _detailedErrorText = value;
          this.OnPropertyChanged("DetailedErrorText");
        }
      }
    }

    /// <summary>
    /// Gets the formatted error message that contains the confirmation message.
    /// </summary>
    /// <value>Message to display in conjunction with the above RTB error message</value>
    public string SaveConfirmationMessage
    {
      get
      {
        return _saveConfirmationMessage;
      }
    }

    /// <summary>
    /// Gets the text to display on the button that confirms the error report.
    /// </summary>
    /// <value>The text to display on the confirm button.</value>
    public string ConfirmButtonText
    {
      get
      {
        return ReportingResourceHelper.GetResourceString(
            this.IsSaveErrorsDialog ? "ReportDesignErrorViewModel_Yes" : "ReportDesignErrorViewModel_OK");
      }
    }

    /// <summary>
    /// Gets a value indicating whether the No button on this dialog should be enabled and default to the Cancel button by setting IsCancel on the button.
    /// </summary>
    /// <value>A value indicating whether the Cancel button should be the default.</value>
    public bool IsNoButtonCancel
    {
      get
      {
        // The No button acts as Cancel only for a save that does not also close the designer; for
        // SaveAndClose and SaveAndCloseNoCancel, dismissing the dialog must not map to No.
        if (this.IsSaveErrorsDialog &&
            this._saveContext != SaveContext.SaveAndClose && this._saveContext != SaveContext.SaveAndCloseNoCancel)
        {
          return true;
        }

        return false;
      }
    }


    /// <summary>
    /// Gets the result of the dialog closure.
    /// </summary>
    public DialogResult DialogCloseResult
    {
      get { return _dialogCloseResult; }
    }

    /// <summary>
    /// Gets the close command for the window.
    /// </summary>
    public ICommand CloseDialogCommand { get; private set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Determines if the dialog can be closed.
    /// </summary>
    /// <param name="closeResult">requested result.</param>
    /// <returns>A value</returns>
    public override bool CanClose(bool closeResult)
    {
      // Always allows closing, whatever result was requested; the chosen result is read from
      // DialogCloseResult instead.
      return true;
    }

    /// <summary>
    /// Builds the save confirmation message.
    /// </summary>
    private void BuildSaveConfirmationMessage()
    {
      string additionalMessageResourceKey;
      string additionalMessageOptionsMessageResourceKey = null;

      if (_saveContext != null)
      {
        // Only the implicit saves (close or preview) add a second paragraph listing the options;
        // an explicit Save or an unknown context gets the single confirmation text.
        switch (_saveContext.Value)
        {
          case SaveContext.Save:
            additionalMessageResourceKey = this.BuildResourceKey("ReportDesignErrorViewModel_Confirm_SaveCorrupt{0}");
            break;
          case SaveContext.SaveAndClose:
            additionalMessageResourceKey = this.BuildResourceKey("ReportDesignErrorViewModel_Confirm_ImplicitSaveCorrupt{0}");
            additionalMessageOptionsMessageResourceKey = this.BuildResourceKey("ReportDesignErrorViewModel_{0}_SaveAndCloseOptions");
            break;
          case SaveContext.SaveAndCloseNoCancel:
            additionalMessageResourceKey = this.BuildResourceKey("ReportDesignErrorViewModel_Confirm_ImplicitSaveCorrupt{0}");
            additionalMessageOptionsMessageResourceKey = this.BuildResourceKey("ReportDesignErrorViewModel_{0}_SaveAndCloseNoCancelOptions");
            break;
          case SaveContext.SaveBeforePreview:
            additionalMessageResourceKey = this.BuildResourceKey("ReportDesignErrorViewModel_Confirm_ImplicitSaveCorrupt{0}");
            additionalMessageOptionsMessageResourceKey = this.BuildResourceKey("ReportDesignErrorViewModel_{0}_SaveBeforePreviewOptions");
            break;
          default:
            additionalMessageResourceKey = this.BuildResourceKey("ReportDesignErrorViewModel_Confirm_SaveCorrupt{0}");
            break;
        }
      }
      else
      {
        // With no save context the message is still built, using the plain Save wording.
        additionalMessageResourceKey = this.BuildResourceKey("ReportDesignErrorViewModel_Confirm_SaveCorrupt{0}");
      }

      var sb = new StringBuilder();
      sb.Append(ReportingResourceHelper.GetResourceString(additionalMessageResourceKey));

      // The options text is separated from the confirmation by one blank line (two line breaks).
      if (additionalMessageOptionsMessageResourceKey != null)
      {
        sb.AppendLine();
        sb.AppendLine();
        sb.Append(ReportingResourceHelper.GetResourceString(additionalMessageOptionsMessageResourceKey));
      }

      _saveConfirmationMessage = sb.ToString();
    }

    /// <summary>
    /// Builds the resource key.
    /// </summary>
    /// <param name="resourceKeyFormat">The resource key format; {0} is replaced by "Block" for a block and "Report" otherwise.</param>
    /// <returns>A string</returns>
    private string BuildResourceKey(string resourceKeyFormat)
    {
      // For example "ReportDesignErrorViewModel_Confirm_SaveCorrupt{0}" becomes
      // "ReportDesignErrorViewModel_Confirm_SaveCorruptBlock" for a block.
      return string.Format(resourceKeyFormat, _isBlock ? "Block" : "Report");
    }

    /// <summary>
    /// Closes the dialog.
    /// </summary>
    /// <param name="parameter">string representing the enumeration value of the selected result.</param>
    private void CloseDialog(object parameter)
    {
      string resultString = parameter as string;

      // A missing, non-string or unparsable parameter falls back to Cancel; TryParse writes
      // straight into the field, so the reset below is needed after a failed parse.
      if (resultString == null || !Enum.TryParse<DialogResult>(resultString, out _dialogCloseResult))
      {
        _dialogCloseResult = DialogResult.Cancel;
      }

      // Closes with true even for Cancel; the caller tells outcomes apart through
      // DialogCloseResult.
      this.Close(true);
    }
    #endregion Methods

    #region Nested Classes

    /// <summary>
    /// Nested enumeration of the dialog results.
    /// </summary>
    public enum DialogResult
    {
      /// <summary>
      /// value indicating Yes button was clicked.
      /// </summary>
      Yes,

      /// <summary>
      /// value indicating No button was clicked.
      /// </summary>
      No,

      /// <summary>
      /// value indicating Cancel button was clicked.
      /// </summary>
      Cancel
    }

    #endregion Nested Classes
  }
}

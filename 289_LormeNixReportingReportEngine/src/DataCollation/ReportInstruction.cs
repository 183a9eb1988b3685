using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  /// <summary>
  /// Instruction to run a report.
  /// </summary>
  [Serializable]
  public class ReportInstruction : BaseInstruction
  {
    #region Member Variables

    private Guid _runReportId;                        // Guid of the file referenced by the instruction

    /// <summary>
    /// Null means the report's numbering continues rather than being reset.
    /// </summary>
    private int? _resetPageNumber;                    // Value with which to reset the report's page numbering

    private bool _suppressEmptyPages;                 // Overrides the report's setting with the same name

    private bool _startNewOutputStream;               // Overrides the report's setting with the same name

    private bool _immediateOutputStream;              // Overrides the report's setting with the same name

    private bool _includeInImmediateOutput;           // Overrides the report's setting with the same name

    /// <summary>
    /// Nullable, so null can mean no reuse index has been chosen.
    /// </summary>
    private int? _reuseArtifactsIndex;                // Overrides the report's setting with the same name

    /// <summary>
    /// Should the newly reset or continuing page numbering apply to each thousand or the complete setlist.
    /// </summary>
    private List<PageNumberingAction> _pageNumberingActions;

    /// <summary>
    /// Holds only attachments added at run time; it can be null when no prompt supplied any.
    /// </summary>
    private List<String> _attachmentsFromPrompt; // A list of additional attachments provided by the prompt user by a calling ProcessingCommandInstruction

    #endregion

    #region Properties / Accessors

    /// <summary>
    /// Gets the run report id.
    /// </summary>
    public Guid RunReportId
    {
      get { return _runReportId; }
    }

    /// <summary>
    /// Gets or sets the page number to reset the document page number count from.
    /// </summary>
    public int? ResetPageNumber
    {
      get { return _resetPageNumber; }
      set { _resetPageNumber = value; }
    }

    /// <summary>
    /// Gets or sets the suppress empty pages.
    /// </summary>
    public bool SuppressEmptyPages
    {
      get { return _suppressEmptyPages; }
      set { _suppressEmptyPages = value; }
    }

    /// <summary>
    /// Gets or sets the start new output stream.
    /// </summary>
    public bool StartNewOutputStream
    {
      get { return _startNewOutputStream; }
      set { _startNewOutputStream = value; }
    }

    /// <summary>
    /// Gets or sets the immediate output stream.
    /// </summary>
    public bool ImmediateOutputStream
    {
      get { return _immediateOutputStream; }
      set { _immediateOutputStream = value; }
    }

    /// <summary>
    /// Gets or sets the include in immediate output.
    /// </summary>
    public bool IncludeInImmediateOutput
    {
      get { return _includeInImmediateOutput; }
      set { _includeInImmediateOutput = value; }
    }

    /// <summary>
    /// Gets or sets the reuse artifacts expression to apply at runtime.
    /// </summary>
    public int? ReuseArtifactsIndex
    {
      get { return _reuseArtifactsIndex; }
      set { _reuseArtifactsIndex = value; }
    }

    /// <summary>
    /// Gets AttachmentsFromPrompt
    /// </summary>
    /// <value>A list of string attachments integrated during run time execution.</value>
    public List<String> AttachmentsFromPrompt
    {
      get { return _attachmentsFromPrompt; }
      set { _attachmentsFromPrompt = value; }
    }

    /// <summary>
    /// Gets the page numbering actions.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "List disallows set accessor in auto-generated code using xsd.exe utility")]
    public List<PageNumberingAction> PageNumberingActions
    {
      // Created on first read because there is no setter; the short constructors leave it null.
      get
      {
        if (_pageNumberingActions == null)
        {
          _pageNumberingActions = new List<PageNumberingAction>();
        }
        return _pageNumberingActions;
      }
    }

    /// <summary>
    /// Gets the root element name used for serializing the report instruction.
    /// </summary>
    public override string RootElementName
    {
      get { return "ReportInstruction"; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportInstruction"/> class.
    /// </summary>
    public ReportInstruction() { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportInstruction"/> class.
    /// </summary>
    /// <param name="runReportId">The run report id.</param>
    /// <param name="currentDataSelection">The current data selection.</param>
    public ReportInstruction(Guid runReportId, IList<DataContextPart> currentDataSelection)
      :
      base(currentDataSelection)
    {
      _runReportId = runReportId;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportInstruction"/> class.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <param name="runReportId">The run report id.</param>
    /// <param name="resetPageNumber">The reset page number.</param>
    /// <param name="suppressEmptyPages">if set to <c>true</c>, suppress empty pages.</param>
    /// <param name="startNewOutputStream">if set to <c>true</c>, start a new output stream.</param>
    /// <param name="immediateOutputStream">if set to <c>true</c>, start an immediate output stream.</param>
    /// <param name="includeInImmediateOutput">if set to <c>true</c>, include this report in an immediate output stream.</param>
    /// <param name="reuseArtifactsIndex">The transform paths expression index to reuse graphical artifacts.</param>
    /// <param name="pageNumberingActions">The page numbering actions.</param>
    /// <param name="attachmentsFromPrompt">List of attachments from Prompt User's RunTimePromptAttachments</param>
    /// <param name="originalInstructionIndex">The original instruction index.</param>
    /// <param name="currentDataSelection">The current data selection.</param>
    /// <param name="originalUserDataSelection">The original user data selection.</param>
    public ReportInstruction(Guid id, Guid runReportId, int? resetPageNumber, bool suppressEmptyPages, bool startNewOutputStream, bool immediateOutputStream, bool includeInImmediateOutput, int? reuseArtifactsIndex, List<PageNumberingAction> pageNumberingActions, List<string> attachmentsFromPrompt, int? originalInstructionIndex,
      IList<DataContextPart> currentDataSelection, IList<DataContextPart> originalUserDataSelection)
      :
      base(id, originalInstructionIndex, currentDataSelection, originalUserDataSelection)
    {
      _runReportId = runReportId;
      _resetPageNumber = resetPageNumber;
      _suppressEmptyPages = suppressEmptyPages;
      _startNewOutputStream = startNewOutputStream;
      _immediateOutputStream = immediateOutputStream;
      _includeInImmediateOutput = includeInImmediateOutput;
      _reuseArtifactsIndex = reuseArtifactsIndex;
      // Stored as given; a null list is later replaced by an empty one on first read of
      // PageNumberingActions.
      _pageNumberingActions = pageNumberingActions;
      _attachmentsFromPrompt = attachmentsFromPrompt;
    }

    #endregion
  }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessEntities.Output;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
  /// <summary>
  /// Represents core submission options for a OutputScheme.
  /// </summary>
  public class SchemeSubmissionOptions
  {
    #region Data Members
    /// <summary>
    /// One dictionary holds overrides keyed by both scheme Id and report Id, looked up by the two
    /// TryGet methods below.
    /// </summary>
    private Guid _textActivePreviewSessionId;
    private Context _dataSelection;
    private OutputScheme _originalScheme;
    private ReadOnlyCollection<BaseInstruction> _outputInstructions;
    /// <summary>
    /// May be null, meaning no overrides; every lookup below treats null as no match.
    /// </summary>
    private Dictionary<Guid, PrintSettings> _overriddenPrinters;
    private String _seatId;
    #endregion
    #region Public Properties
    /// <summary>
    /// Gets or sets the ID of the text active preview session.
    /// </summary>
    public Guid TextActivePreviewSessionId
    {
      get { return _textActivePreviewSessionId; }
      set { _textActivePreviewSessionId = value; }
    }

    /// <summary>
    /// Gets or sets the data selection context.
    /// </summary>
    public Context DataSelection
    {
      get { return _dataSelection; }
      set { _dataSelection = value; }
    }

    public OutputScheme OriginalScheme
    {
      get { return _originalScheme; }
      set { _originalScheme = value; }
    }

    public ReadOnlyCollection<BaseInstruction> OutputInstructions
    {
      get { return _outputInstructions; }
      set { _outputInstructions = value; }
    }

    /// <summary>
    /// Gets the ID of the seat.
    /// </summary>
    public String SeatId
    {
      get { return _seatId; }
    }

    /// <summary>
    /// Gets or sets a dictionary mapping lay-down IDs with overridden printer settings.
    /// </summary>
    public Dictionary<Guid, PrintSettings> OverriddenPrinters
    {
      get { return _overriddenPrinters; }
      set { _overriddenPrinters = value; }
    }

    #endregion
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="SchemeSubmissionOptions"/> class.
    /// </summary>
    public SchemeSubmissionOptions(
      OutputScheme scheme,
      Context dataSelection,
      Guid textActivePreviewSessionId,
      ReadOnlyCollection<BaseInstruction> outputInstructions,
      Dictionary<Guid, PrintSettings> overriddenPrinters,
      String seatId)
    {
      _textActivePreviewSessionId = textActivePreviewSessionId;
      _originalScheme = scheme;
      _dataSelection = dataSelection;
      _outputInstructions = outputInstructions;
      _overriddenPrinters = overriddenPrinters;
      _seatId = seatId;
    }

    #endregion
    #region Public Methods
    /// <summary>
    /// Attempts to retrieve print settings from the dictionary of overridden printers, based on the ID of the
    /// scheme itself.
    /// </summary>
    /// <param name="printSettings">The print settings to be retrieved from the dictionary, if any.</param>
    public Boolean TryGetSchemeOverridePrinter(out PrintSettings printSettings)
    {
      if (_overriddenPrinters != null)
      {
        // Reads _originalScheme.Id, so a scheme must be set whenever the dictionary is present.
        return _overriddenPrinters.TryGetValue(_originalScheme.Id, out printSettings);
      }
      else
      {
        printSettings = null;
        return false;
      }
    }

    /// <summary>
    /// Attempts to retrieve print settings from the dictionary of overridden printers, based on the ID of a
    /// report within the scheme.
    /// </summary>
    /// <param name="outputReport">The report whose ID is to be matched.</param>
    /// <param name="printSettings">The print settings to be retrieved from the dictionary, if any.</param>
    public Boolean TryGetOverriddenPrinter(OutputReport outputReport, out PrintSettings printSettings)
    {
      if (_overriddenPrinters != null && outputReport != null)
      {
        // A null report is treated as having no override instead of raising an error.
        return _overriddenPrinters.TryGetValue(outputReport.Id, out printSettings);
      }
      else
      {
        printSettings = null;
        return false;
      }
    }

    /// <summary>
    /// Copies the overridden printers from other settings.
    /// </summary>
    /// <param name="settings"></param>
    public void CopySubmissionSettings(SchemeSubmissionOptions settings)
    {
      if (settings._overriddenPrinters != null)
      {
        // Copies into a new dictionary so later additions or removals on either side do not affect
        // the other, while the PrintSettings objects themselves are shared.
        _overriddenPrinters = new Dictionary<Guid, PrintSettings>(settings._overriddenPrinters);
      }
    }
    #endregion
    #region Public Overrides
    public override String ToString()
    {
      // A scheme without a name is shown as temporary; _originalScheme itself must be set.
      if (String.IsNullOrEmpty(_originalScheme.Name))
      {
        return ("Scheme: (Temporary)" );
      }
      else
      {
        return String.Format("Scheme: {0}", _originalScheme.Name);
      }
    }
    #endregion
  }
}

/*
 * Holds a job's print settings: four on/off flags (Shop, Engineering, Estimating, Custom), three
 * enum choices for reviewer notes and load cases, and an EngineeringOutput flag. The constructor
 * runs Initialize, so a new instance and one reset by calling Initialize again end up with the
 * same defaults. Clone returns a separate instance with the same values. Copy overwrites this
 * instance's values from another one.
 */
using System;
namespace LormeNix.JobManSettings
{
  /// <summary>
  /// Every field is a bool or an enum, so the serializer can handle all of them with no extra work.
  /// </summary>
  [Serializable]
  public class PrintInfo : System.ICloneable
  {

    public const int MAX_CUSTOM_DRAWINGS = 10;
    private bool _shop;
    private bool _engineering;
    private bool _estimating;
    private bool _custom;
    private REVIEW_NOTES_IN_PROGRAM_MODE _printReviewerNotes;
    private REVIEW_NOTES_TO _printReviewerNotesTo;
    private EP_LC_PRINT_OPTIONS _printAllLoadcases;
    private bool _engineeringOutput;

    #region Properties

    public bool Shop
    {
      get
      {
        return _shop;
      }
      set
      {
        _shop = value;
      }
    }
    public bool Engineering
    {
      get
      {
        return _engineering;
      }
      set
      {
        _engineering = value;
      }
    }
    public bool Estimating
    {
      get
      {
        return _estimating;
      }
      set
      {
        _estimating = value;
      }
    }
    public bool Custom
    {
      get
      {
        return _custom;
      }
      set
      {
        _custom = value;
      }
    }
    public REVIEW_NOTES_IN_PROGRAM_MODE PrintReviewerNotes
    {
      get
      {
        return _printReviewerNotes;
      }
      set
      {
        _printReviewerNotes = value;
      }
    }
    public REVIEW_NOTES_TO PrintReviewerNotesTo
    {
      get
      {
        return _printReviewerNotesTo;
      }
      set
      {
        _printReviewerNotesTo = value;
      }
    }
    public EP_LC_PRINT_OPTIONS PrintAllLoadcases
    {
      get
      {
        return _printAllLoadcases;
      }
      set
      {
        _printAllLoadcases = value;
      }
    }
    public bool EngineeringOutput
    {
      get
      {
        return _engineeringOutput;
      }
      set
      {
        _engineeringOutput = value;
      }
    }

    #endregion Properties

    /// <summary>
    /// Constructor of PrintInfo, initializes to defaults.
    /// </summary>
    public PrintInfo()
    {
      // Building on Initialize keeps one list of defaults for both construction and reset.
      this.Initialize();
    }
    /// <summary>
    /// Initialize with defaults for correct program operation.
    /// </summary>
    public void Initialize()
    {
      this.Shop = true;
      this.Engineering = true;
      this.Estimating = true;
      // By default Shop, Engineering and Estimating are on, and Custom and EngineeringOutput are
      // off.
      this.Custom = false;
      this.PrintReviewerNotes = REVIEW_NOTES_IN_PROGRAM_MODE.rvw_none;
      this.PrintReviewerNotesTo = REVIEW_NOTES_TO.own_page;
      this.PrintAllLoadcases = EP_LC_PRINT_OPTIONS.PRINT_SOME_MODIFIED_LOAD_CASES;
      EngineeringOutput = false;
    }
    /// <summary>
    /// Object cloning operation.
    /// </summary>
    /// <returns>Cloned Object</returns>
    public virtual System.Object Clone()
    {
      // Every field is a value type, so the memberwise copy shares no state with the source. The
      // cast is discarded because the return type is object.
      return (PrintInfo)this.MemberwiseClone();
    }

    /// <summary>
    /// Implementation of Copy to copy data from 'from' to this object
    /// </summary>
    /// <param name="from">Object to copy</param>
    public virtual void Copy(PrintInfo from)
    {
      // A null source leaves this instance unchanged and throws nothing.
      if (from == null)
        return;
      // Copying from itself would change nothing, so it returns early.
      if (this == from)
        return;
      // Values are assigned through the property setters, field by field. A new field must be
      // added here as well as in Initialize, or Copy will leave it unchanged.
      this.Shop = from.Shop;
      this.Engineering = from.Engineering;
      this.Estimating = from.Estimating;
      this.Custom = from.Custom;
      this.PrintReviewerNotes = from.PrintReviewerNotes;
      this.PrintReviewerNotesTo = from.PrintReviewerNotesTo;
      this.PrintAllLoadcases = from.PrintAllLoadcases;
      this.EngineeringOutput = from.EngineeringOutput;
    }
  }
}

/*
 * Holds eighteen independent pass/fail flags for a panel, each a plain boolean property, and rolls
 * them into IsFailed, which is true when any one of them is set. Initialize clears them all, while
 * Copy and Clone duplicate them. The undo/redo memento methods pack the flags into a bool array
 * and unpack it by position. GetData and SetData share one fixed index order, so adding or
 * removing a flag means updating the field list, IsFailed, Initialize, Copy and both memento
 * methods together.
 */
using System;
using LormeNix.Persistence.Utilities;


namespace LormeNix.Analogs.Analysis
{
  [ Serializable ]
  sealed		public class PnlFailFlags : IPnlFailFlags,
                                          ICloneable,
                                          ISpecializedUndoRedoMemento
  {
    #region Field members

    /// <summary>
    /// Each field backs exactly one property below and starts false; none is computed from another.
    /// </summary>
    private bool _iPLoverD;
    private bool _oPLoverD;
    private bool _maxLength;
    private bool _limitedBraces;
    private bool _unbrLenTooSmall;
    private bool _defln;
    private bool _failedWebShear;
    private bool _elimFailed;
    private bool _atticFloorDepth;
    private bool _atticFloorDepthWarn;
    private bool _webBraceFailed;
    private bool _webBraceTooShort;
    private bool _webBraceTrimmedTooMuch;
    private bool _webBraceSizeNotMatchWeb;
    private bool _webBraceGradeNotMatchWeb;
    private bool _webBraceSpeciesNotMatchWeb;
    private bool _webBraceConditionNotMatchWeb;
    private bool _webBraceTreatmentNotMatchWeb;

    #endregion



    #region Properties
    /// <summary>
    /// Plain accessors with no validation; setting one flag never changes any other flag.
    /// </summary>
    public bool IsIPLoverDFailed
    {
      get { return _iPLoverD; }
      set { _iPLoverD = value; }
    }

    public bool IsOPLoverDFailed
    {
      get { return _oPLoverD; }
      set { _oPLoverD = value; }
    }

    public bool IsMaxLengthExceeded
    {
      get { return _maxLength; }
      set { _maxLength = value; }
    }

    public bool IsLimitedBracesExceeded
    {
      get { return _limitedBraces; }
      set { _limitedBraces = value; }
    }

    public bool IsUnbrLenTooSmall
    {
      get { return _unbrLenTooSmall; }
      set { _unbrLenTooSmall = value; }
    }

    public bool IsDeflectionFailed
    {
      get { return _defln; }
      set { _defln = value; }
    }

    public bool IsWebShearFailed
    {
      get { return _failedWebShear; }
      set { _failedWebShear = value; }
    }

    public bool IsEliminatorFailed
    {
      get { return _elimFailed; }
      set { _elimFailed = value; }
    }

    public bool IsAtticFloorDepthFailed
    {
      get { return _atticFloorDepth; }
      set { _atticFloorDepth = value; }
    }

    /// <summary>
    /// IsAtticFloorDepthWarn is also included in IsFailed, so setting it alone makes IsFailed true.
    /// </summary>
    public bool IsAtticFloorDepthWarn
    {
      get { return _atticFloorDepthWarn; }
      set { _atticFloorDepthWarn = value; }
    }

    public bool IsWebBraceFailed
    {
      get { return _webBraceFailed; }
      set { _webBraceFailed = value; }
    }

    public bool IsWebBraceTooShort
    {
      get { return _webBraceTooShort; }
      set { _webBraceTooShort = value; }
    }

    public bool IsWebBraceTrimmedTooMuch
    {
      get { return _webBraceTrimmedTooMuch; }
      set { _webBraceTrimmedTooMuch = value; }
    }

    public bool IsWebBraceSizeNotMatchWeb
    {
      get { return _webBraceSizeNotMatchWeb; }
      set { _webBraceSizeNotMatchWeb = value; }
    }

    public bool IsWebBraceGradeNotMatchWeb
    {
      get { return _webBraceGradeNotMatchWeb; }
      set { _webBraceGradeNotMatchWeb = value; }
    }

    public bool IsWebBraceSpeciesNotMatchWeb
    {
      get { return _webBraceSpeciesNotMatchWeb; }
      set { _webBraceSpeciesNotMatchWeb = value; }
    }

    public bool IsWebBraceConditionNotMatchWeb
    {
      get { return _webBraceConditionNotMatchWeb; }
      set { _webBraceConditionNotMatchWeb = value; }
    }

    public bool IsWebBraceTreatmentNotMatchWeb
    {
      get { return _webBraceTreatmentNotMatchWeb; }
      set { _webBraceTreatmentNotMatchWeb = value; }
    }

    /// <summary>
    /// Short-circuit OR over all eighteen fields, read directly rather than through the properties;
    /// for example, only _webBraceTooShort set gives true, and all cleared gives false.
    /// </summary>
    public bool IsFailed
    {
      get { 
        return (this._iPLoverD 
                || this._oPLoverD
                || this._maxLength
                || this._limitedBraces
                || this._unbrLenTooSmall
                || this._defln
                || this._failedWebShear
                || this._elimFailed
                || this._atticFloorDepth
                || this._atticFloorDepthWarn
                || this._webBraceFailed
                || this._webBraceTooShort
                || this._webBraceTrimmedTooMuch
                || this._webBraceSizeNotMatchWeb
                || this._webBraceGradeNotMatchWeb
                || this._webBraceSpeciesNotMatchWeb
                || this._webBraceConditionNotMatchWeb
                || this._webBraceTreatmentNotMatchWeb); }
    }

    #endregion



    #region IPnlFailFlags Interface Properties

    /// <summary>
    /// Read-only interface views of IsIPLoverDFailed and IsOPLoverDFailed; they have no setter, so
    /// callers holding only the interface cannot change the flags.
    /// </summary>
    public bool IsInPlaneLOverDFailed
    {
      get { return this.IsIPLoverDFailed; }
    }

    public bool IsOutPlaneLOverDFailed
    {
      get { return this.IsOPLoverDFailed; }
    }


    #endregion IPnlFailFlags Interface Properties



    #region Constructor

    /// <summary>
    /// Fields of a new instance are already false, so Initialize here only makes the starting state
    /// explicit.
    /// </summary>
    public PnlFailFlags()
    {
      this.Initialize();
    }

    #endregion



    #region Methods
    /// <summary>
    /// Resets every flag to false through its setter, leaving the object as if freshly constructed,
    /// which lets an existing instance be reused for a new check.
    /// </summary>
    public void Initialize()
    {
      this.IsIPLoverDFailed = false;
      this.IsOPLoverDFailed = false;
      this.IsMaxLengthExceeded = false;
      this.IsLimitedBracesExceeded = false;
      this.IsUnbrLenTooSmall = false;
      this.IsDeflectionFailed = false;
      this.IsWebShearFailed = false;
      this.IsEliminatorFailed = false;
      this.IsAtticFloorDepthFailed = false;
      this.IsAtticFloorDepthWarn = false;
      this.IsWebBraceFailed = false;
      this.IsWebBraceTooShort = false;
      this.IsWebBraceTrimmedTooMuch = false;
      this.IsWebBraceSizeNotMatchWeb = false;
      this.IsWebBraceGradeNotMatchWeb = false;
      this.IsWebBraceSpeciesNotMatchWeb = false;
      this.IsWebBraceConditionNotMatchWeb = false;
      this.IsWebBraceTreatmentNotMatchWeb = false;
    }



    /// <summary>
    /// Overwrites all eighteen flags of this instance with those of from; a null argument or the
    /// same instance returns with nothing changed, so a self-copy is a no-op.
    /// </summary>
    public void Copy( PnlFailFlags from )
    {
      if ( from == null || this == from )
        return;

      this.IsIPLoverDFailed = from.IsIPLoverDFailed;
      this.IsOPLoverDFailed = from.IsOPLoverDFailed;
      this.IsMaxLengthExceeded = from.IsMaxLengthExceeded;
      this.IsLimitedBracesExceeded = from.IsLimitedBracesExceeded;
      this.IsUnbrLenTooSmall = from.IsUnbrLenTooSmall;
      this.IsDeflectionFailed = from.IsDeflectionFailed;
      this.IsWebShearFailed = from.IsWebShearFailed;
      this.IsEliminatorFailed = from.IsEliminatorFailed;
      this.IsAtticFloorDepthFailed = from.IsAtticFloorDepthFailed;
      this.IsAtticFloorDepthWarn = from.IsAtticFloorDepthWarn;
      this.IsWebBraceFailed = from.IsWebBraceFailed;
      this.IsWebBraceTooShort = from.IsWebBraceTooShort;
      this.IsWebBraceTrimmedTooMuch = from.IsWebBraceTrimmedTooMuch;
      this.IsWebBraceSizeNotMatchWeb = from.IsWebBraceSizeNotMatchWeb;
      this.IsWebBraceGradeNotMatchWeb = from.IsWebBraceGradeNotMatchWeb;
      this.IsWebBraceSpeciesNotMatchWeb = from.IsWebBraceSpeciesNotMatchWeb;
      this.IsWebBraceConditionNotMatchWeb = from.IsWebBraceConditionNotMatchWeb;
      this.IsWebBraceTreatmentNotMatchWeb = from.IsWebBraceTreatmentNotMatchWeb;
   }

    #endregion



    #region crap

    /// <summary>
    /// MemberwiseClone gives a full, independent copy because every field is a bool value; the
    /// result is a PnlFailFlags returned as object.
    /// </summary>
    public Object Clone()
    {
      return this.MemberwiseClone();
    }

    #endregion



    #region ISpecializedUndoRedoMemento Implementation
    /// <summary>
    /// Snapshots the flags into a new bool array whose positions 0 to 17 follow the field
    /// declaration order, wrapped as the single element of an object array for the memento.
    /// </summary>
    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
      // The array holds copies of the values, so later flag changes do not alter a saved memento.
      bool[] failFlags = new bool[] {
          _iPLoverD,
          _oPLoverD,
          _maxLength,
          _limitedBraces,
          _unbrLenTooSmall,
          _defln,
          _failedWebShear,
          _elimFailed,
          _atticFloorDepth,
          _atticFloorDepthWarn,
          _webBraceFailed,
          _webBraceTooShort,
          _webBraceTrimmedTooMuch,
          _webBraceSizeNotMatchWeb,
          _webBraceGradeNotMatchWeb,
          _webBraceSpeciesNotMatchWeb,
          _webBraceConditionNotMatchWeb,
          _webBraceTreatmentNotMatchWeb
          };
      return new UndoRedoMemento( new object[] {failFlags}, true);
    }

    void ISpecializedUndoRedoMemento.SetData( UndoRedoMemento memento )
    {
      // Expects StateData to be an object array whose first element is the eighteen-entry bool
      // array made by GetData; a wrong type throws InvalidCastException before any field changes,
      // and a shorter array throws IndexOutOfRangeException after the earlier fields are already
      // overwritten.
      bool[] failFlags = (bool[])((object[])memento.StateData)[0];
        // Writes fields directly, bypassing the property setters, and each index must match the
        // position used in GetData; for example, index 5 restores _defln.
        _iPLoverD = failFlags[0];
      _oPLoverD = failFlags[1];
      _maxLength = failFlags[2];
      _limitedBraces = failFlags[3];
      _unbrLenTooSmall =failFlags[4];
      _defln = failFlags[5];
      _failedWebShear = failFlags[6];
      _elimFailed = failFlags[7];
      _atticFloorDepth = failFlags[8];
      _atticFloorDepthWarn = failFlags[9];
      _webBraceFailed = failFlags[10];
      _webBraceTooShort = failFlags[11];
      _webBraceTrimmedTooMuch = failFlags[12];
      _webBraceSizeNotMatchWeb = failFlags[13];
      _webBraceGradeNotMatchWeb = failFlags[14];
      _webBraceSpeciesNotMatchWeb = failFlags[15];
      _webBraceConditionNotMatchWeb = failFlags[16];
      _webBraceTreatmentNotMatchWeb = failFlags[17];
      }
    
    #endregion
    }
}

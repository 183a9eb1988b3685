/*
 * Drives the custom-length dialog, where the user enters either a single length or a
 * From/To/Increment range, plus usage flags. OK or Apply passes the usage flags and the active
 * length generator to the parent. Edits through the bound properties go into one of two length
 * objects held for the dialog's lifetime, and each edit recomputes savability from that object's
 * validity. The text-changed checks parse uncommitted text into a throwaway copy instead, so
 * IsSavable follows typing without altering stored values. Result records how the dialog ended,
 * and OnClose fills in Cancel when neither OK nor Cancel ran.
 */
namespace LormeNix.Materials.View
{
  using LormeNix.Foundation.Units;
  using LormeNix.Foundation.UI.Controls;
  using LormeNix.Foundation.UI.ViewModel;
  using LormeNix.Materials.Common;
  using LormeNix.Materials.ModelAccess;
  using LormeNix.MaterialManagement.Resources;
  using Prism.Commands;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq.Expressions;

  public class AddCustomLengthViewModel : ValidatableViewModel
  {
    private readonly ICreatesCustomLengths _parent;
    /// <summary>
    /// Points at whichever of the two instances below is active. IsSingle and IsRange swap it
    /// without discarding the values entered in the other mode.
    /// </summary>
    private LengthFactory _lengths;
    private readonly SingleLength _singleLength;
    private readonly RangeLength _rangeLength;
    private bool _isPrecut;
    private bool _isRegular = true;
    private bool _isTurboweb;
    private bool _showWarning;
    /// <summary>
    /// Raw validity of the current input; the IsSavable getter additionally requires Regular or
    /// Turboweb to be set.
    /// </summary>
    private bool _isSavable;

    private IExternalUnit _externalUnit;
    private IUnitConverter _unitConverter;

    private DelegateCommand<object> _oKCommand;
    private DelegateCommand<object> _cancelCommand;

    public AddCustomLengthViewModel(ICreatesCustomLengths parent, bool showCostsDifferWarning)
    {
      if (parent == null) throw new ArgumentNullException("parent");

      _parent = parent;
      ShowWarning = showCostsDifferWarning;
      Result = MessageBoxEx.ResultValue.None;
      _oKCommand = new DelegateCommand<object>(OnOK);
      _cancelCommand = new DelegateCommand<object>(OnCancel);
      CloseCommand = new DelegateCommand<object>(OnClose);
      ApplyCommand = new DelegateCommand<object>(OnApply);
      _singleLength = new SingleLength();
      _rangeLength = new RangeLength();
      _lengths = _singleLength;

      // Typed text is read in the large length unit and turned into internal units by this
      // converter before any validation.
      _externalUnit = ExternalUnits.LengthLarge.ToExternalUnit();
      _unitConverter = UnitsAPI.Instance.GetConverter(_externalUnit.MeasurementType);
    }

    public MessageBoxEx.ResultValue Result { get; private set; }

    public LengthFactory Lengths
    {
      get { return _lengths; }
      set
      {
        if (value == _lengths) return;

        _lengths = value;
        OnPropertyChanged("Lengths");
      }
    }

    /// <summary>
    /// IsSingle and IsRange are derived from which instance _lengths points at, so they behave as a
    /// radio pair. Each setter raises the other's change notice and revalidates.
    /// </summary>
    public bool IsSingle
    {
      get { return _lengths == _singleLength; }
      set
      {
        if (value == IsSingle) return;

        _lengths = _singleLength;
        OnPropertyChanged("IsSingle");
        OnPropertyChanged(() => IsRange);
        OnHasChanges(null, null);
      }
    }

    public bool IsRange
    {
      get { return _lengths == _rangeLength; }
      set
      {
        if (value == IsRange) return;

        _lengths = _rangeLength;
        OnPropertyChanged("IsRange");
        OnPropertyChanged(() => IsSingle);
        OnHasChanges(null, null);
      }
    }

    /// <summary>
    /// Length, From, To and Increment write straight into the held instances, so their values
    /// persist while the other mode is active.
    /// </summary>
    public float Length
    {
      get { return _singleLength.Length; }
      set
      {
        if (value == _singleLength.Length) return;

        _singleLength.Length = value;
        OnPropertyChanged("Length");
        OnHasChanges(null, null);
      }
    }

    public float From
    {
      get { return _rangeLength.From; }
      set
      {
        if (value == _rangeLength.From) return;

        _rangeLength.From = value;
        OnPropertyChanged("From");
        OnHasChanges(null, null);
      }
    }

    public float To
    {
      get { return _rangeLength.To; }
      set
      {
        if (value == _rangeLength.To) return;

        _rangeLength.To = value;
        OnPropertyChanged("To");
        OnHasChanges(null, null);
      }
    }

    public float Increment
    {
      get { return _rangeLength.Increment; }
      set
      {
        if (value == _rangeLength.Increment) return;

        _rangeLength.Increment = value;
        OnPropertyChanged("Increment");
        OnHasChanges(null, null);
      }
    }

    public bool IsPrecut
    {
      get { return _isPrecut; }
      set
      {
        if (value == _isPrecut) return;

        _isPrecut = value;
        OnPropertyChanged("IsPrecut");
        OnHasChanges(null, null);
      }
    }

    /// <summary>
    /// IsRegular and IsTurboweb refuse to clear the last remaining usage flag. Such a change is
    /// dropped with an error message, so at least one of the two stays set.
    /// </summary>
    public bool IsRegular
    {
      get { return _isRegular; }
      set
      {
        if (value == _isRegular) return;

        if (!value && !_isTurboweb)
        {
          MessageBoxEx.ShowErrorMessage(Resource.UMSError_CustomLength_Usage);
          return;
        }

        _isRegular = value;
        OnPropertyChanged("IsRegular");
        OnHasChanges(null, null);
      }
    }

    public bool IsTurboweb
    {
      get { return _isTurboweb; }
      set
      {
        if (value == _isTurboweb) return;

        if (!value && !_isRegular)
        {
          MessageBoxEx.ShowErrorMessage(Resource.UMSError_CustomLength_Usage);
          return;
        }

        _isTurboweb = value;
        OnPropertyChanged("IsTurboweb");
        OnHasChanges(null, null);
      }
    }

    public bool ShowWarning
    {
      get { return _showWarning; }
      private set
      {
        if (value == _showWarning) return;

        _showWarning = value;
        OnPropertyChanged("ShowWarning");
      }
    }

    public bool IsSavable
    {
      get { return _isSavable && (IsTurboweb || IsRegular); }
      // Used only by the text checks. OnApply and OnHasChanges write the field directly and raise
      // the notice themselves.
      private set
      {
        if (value != _isSavable)
        {
          _isSavable = value;
          OnPropertyChanged(() => IsSavable);
        }
      }
    }

    public DelegateCommand<object> OKCommand
    {
      get { return _oKCommand; }
    }

    public DelegateCommand<object> CancelCommand
    {
      get { return _cancelCommand; }
    }

    public DelegateCommand<object> CloseCommand { get; private set; }

    public DelegateCommand<object> ApplyCommand { get; private set; }

    private void OnOK(object parameter)
    {
      // Lengths are created only when the last edit or text check left the input valid. OK still
      // closes with Result OK when nothing is created.
      if (_isSavable)
      {
        _parent.CreateCustomLengths(GetUsage(), _lengths);
      }
      Result = MessageBoxEx.ResultValue.OK;
      base.OnRequestClose();
    }

    private void OnCancel(object parameter)
    {
      Result = MessageBoxEx.ResultValue.Cancel;
      base.OnRequestClose();
    }

    /// <summary>
    /// Keeps an OK or Cancel that is already recorded; otherwise records Cancel, so a dialog closed
    /// any other way reports Cancel.
    /// </summary>
    private void OnClose(object parameter)
    {
      if (Result == MessageBoxEx.ResultValue.None)
      {
        Result = MessageBoxEx.ResultValue.Cancel;
      }
    }

    /// <summary>
    /// Creates the lengths without checking validity, then clears the flag so IsSavable reads false
    /// until the next edit.
    /// </summary>
    private void OnApply(object parameter)
    {
      _parent.CreateCustomLengths(GetUsage(), _lengths);
      _isSavable = false;
      OnPropertyChanged(() => IsSavable);
    }

    /// <summary>
    /// Has the PropertyChangedEventHandler shape but is called here with nulls. It recomputes
    /// savability from the active generator and marks the dialog as changed.
    /// </summary>
    private void OnHasChanges(object sender, PropertyChangedEventArgs e)
    {
      _isSavable = _lengths.IsValid;
      HasChanges = true;
      OnPropertyChanged(() => IsSavable);
    }

    /// <summary>
    /// Text that fails unit conversion makes IsSavable false. Otherwise a fresh SingleLength is
    /// validated so the bound Length is not touched; for example, 0 or a negative value gives
    /// false.
    /// </summary>
    public void UpdateApplyButtonSingleLength(string text)
    {
      bool result = false;

      object inputValue;
      if (_unitConverter.ConvertToInternal(text, _externalUnit, out inputValue))
      {
        float inputSingleLengthValue = Convert.ToSingle(inputValue);

        var testSingleLength = new SingleLength() { Length = inputSingleLengthValue };

        result = testSingleLength.IsValid;
      }

      IsSavable = result;
    }

    public void UpdateApplyButtonFromLength(string text)
    {
      bool result = false;

      object inputValue;
      if (_unitConverter.ConvertToInternal(text, _externalUnit, out inputValue))
      {
        float inputFrom = Convert.ToSingle(inputValue);

        // Combines the typed From with the stored To and Increment. For example, From 500 against
        // a stored To of 300 fails the To > From rule.
        var testRange = new RangeLength { From = inputFrom, To = _rangeLength.To, Increment = _rangeLength.Increment };

        result = testRange.IsValid;
      }

      IsSavable = result;
    }

    public void UpdateApplyButtonToLength(string text)
    {
      bool result = false;

      object inputValue;
      if (_unitConverter.ConvertToInternal(text, _externalUnit, out inputValue))
      {
        float inputTo = Convert.ToSingle(inputValue);

        // Same check as for From, with the typed value replacing To.
        var testRange = new RangeLength { From = _rangeLength.From, To = inputTo, Increment = _rangeLength.Increment };

        result = testRange.IsValid;
      }

      IsSavable = result;
    }

    public void UpdateApplyButtonIncrementLength(string text)
    {
      bool result = false;

      object inputValue;
      if (_unitConverter.ConvertToInternal(text, _externalUnit, out inputValue))
      {
        float inputIncrement = Convert.ToSingle(inputValue);

        // Same check again, with the typed value replacing Increment; zero or a negative value
        // fails.
        var testRange = new RangeLength { From = _rangeLength.From, To = _rangeLength.To, Increment = inputIncrement };

        result = testRange.IsValid;
      }

      IsSavable = result;
    }

    private StockLengthUsageTypes GetUsage()
    {
      // Starts from Regular and ORs in Turboweb and Precut when their flags are set.
      StockLengthUsageTypes usage = StockLengthUsageTypes.Regular;

      if (_isRegular)
      {
        usage |= StockLengthUsageTypes.Regular; ;
      }
      if (_isTurboweb)
      {
        usage |= StockLengthUsageTypes.Turboweb;
      }
      if (_isPrecut)
      {
        usage |= StockLengthUsageTypes.Precut;
      }

      return usage;
    }

    /// <summary>
    /// Base for the length generators. Enumerating one yields the lengths to create, and IsValid
    /// says whether its current values may be used.
    /// </summary>
    public abstract class LengthFactory : HandleBase, IEnumerable<float>
    {
      public abstract bool IsValid { get; }

      public abstract IEnumerator<float> GetEnumerator();

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }
    }

    private class SingleLength : LengthFactory
    {
      public float Length { get; set; }

      public override IEnumerator<float> GetEnumerator()
      {
        // Yields exactly one value even when Length is not positive; callers check IsValid
        // separately.
        yield return Length;
      }

      public override bool IsValid
      {
        get { return Length > 0; }
      }
    }

    private class RangeLength : LengthFactory
    {
      public float From { get; set; }
      public float To { get; set; }
      public float Increment { get; set; }

      public override IEnumerator<float> GetEnumerator()
      {
        // Yields nothing unless valid, which also guarantees Increment > 0 so the loop ends. The
        // do-while always yields From first. SizeTolerance added to To lets a final step that
        // float addition pushes slightly past To still count: From 100, To 300, Increment 100
        // yields 100, 200, 300.
        if (IsValid)
        {
          float maxValue = To + MaterialsGeneralSettings.Instance.SizeTolerance;
          float length = From;
          do
          {
            yield return length;
            length += Increment;
          } while (length <= maxValue);
        }
      }

      public override bool IsValid
      {
        get { return From > 0 && To > From && Increment > 0; }
      }
    }
  }
}

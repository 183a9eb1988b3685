/*
 * Groups interchangeable units for one quantity, tracks which unit is current and at what
 * precision, and parses and formats values through the current unit. UnitCollection keeps its
 * units in insertion order. Setting CurrentUnit raises an event carrying UnitChangedEventArgs, and
 * setting Precision raises one with empty args. Parsing falls back to the other units when the
 * current one cannot read the text, and UnitAttribute only stores a unit name.
 */
using System;
using System.Collections.Generic;

namespace RallaVia.Report_Engine.Units;

public class UnitAttribute : Attribute
{
    private string _unitName = "";

    public string UnitName
    {
        get => _unitName;
        set => _unitName = value;
    }

    public UnitAttribute(string unitName)
    {
        _unitName = unitName;
    }
}

public class UnitChangedEventArgs : EventArgs
{
    private IUnitOfMeasurement _oldUnit;

    private IUnitOfMeasurement _newUnit;

    public IUnitOfMeasurement OldUnit => _oldUnit;

    public IUnitOfMeasurement NewUnit => _newUnit;

    public UnitChangedEventArgs(IUnitOfMeasurement oldUnit, IUnitOfMeasurement newUnit)
    {
        _oldUnit = oldUnit;
        _newUnit = newUnit;
    }
}

public class UnitCollection : IEnumerable<IUnitOfMeasurement>, System.Collections.IEnumerable, ICloneable
{
    public delegate void UnitCollectionEventHandler(UnitCollection unitGroup, UnitChangedEventArgs e);

    public const byte MaximalPrecision = 6;

    private IUnitOfMeasurement _currentUnit;

    private string _description = "";

    private byte _precision = 5;

    private System.Collections.Generic.List<IUnitOfMeasurement> _unitList = new System.Collections.Generic.List<IUnitOfMeasurement>();

    private string _format;

    public IUnitOfMeasurement CurrentUnit
    {
        get => _currentUnit;
        // Only a unit already in the list may become current, otherwise ArgumentException is
        // thrown; listeners are notified only when the reference actually changes.
        set
        {
            if ((object)_currentUnit != value)
            {
                if (_unitList.IndexOf(value) < 0)
                {
                    throw new ArgumentException("Specified unit (" + value.ToString() + ") is not part of this UnitCollection (" + ToString() + ")");
                }

                IUnitOfMeasurement oldUnit = _currentUnit;
                _currentUnit = value;
                UnitChangedEventArgs e = new UnitChangedEventArgs(oldUnit, value);
                OnUnitsChanged(e);
            }
        }
    }

    public byte Precision
    {
        get => _precision;
        // Values above MaximalPrecision are clamped to 6, so setting 9 while at 4 gives 6. Setting
        // the same value, or anything above 6 while already at 6, changes nothing and raises no
        // event.
        set
        {
            if (_precision == value)
            {
                return;
            }

            if (value <= 6)
            {
                _precision = value;
                OnPrecisionChanged(EventArgs.Empty);
            }
            else if (_precision < 6)
            {
                _precision = 6;
                OnPrecisionChanged(EventArgs.Empty);
            }
        }
    }

    public IUnitOfMeasurement this[int index]
    {
        get => _unitList[index];
        set => _unitList[index] = value;
    }

    public string Description
    {
        get => _description;
        set => _description = value;
    }

    /// <summary>
    /// Built lazily as "0." plus one zero per decimal, e.g. "0.00000" at the default precision of
    /// 5; OnPrecisionChanged rebuilds it.
    /// </summary>
    public string StringFormat
    {
        get
        {
            if (_format == null)
            {
                _format = "0.";
                for (byte b = 0; b < Precision; b++)
                {
                    _format += "0";
                }
            }

            return _format;
        }
    }

    public event UnitCollectionEventHandler CurrentUnitChanged;

    public event EventHandler PrecisionChanged;

    public UnitCollection(string Description)
    {
        _description = Description;
    }

    /// <summary>
    /// The first unit added becomes current without raising CurrentUnitChanged; a unit already in
    /// the list is not added twice.
    /// </summary>
    public void Add(IUnitOfMeasurement unit)
    {
        if (_currentUnit == null)
        {
            _currentUnit = unit;
        }

        if (!_unitList.Contains(unit))
        {
            _unitList.Add(unit);
        }
    }

    public void Remove(IUnitOfMeasurement unit)
    {
        // Removing the current unit makes the first remaining unit current, or none if the list
        // is empty.
        _unitList.Remove(unit);
        if ((object)_currentUnit == unit)
        {
            _currentUnit = _unitList.Count > 0 ? _unitList[0] : null;
        }
    }

    public override string ToString()
    {
        return _description;
    }

    /// <summary>
    /// Tries the current unit first. If that fails but the text is a plain number in the current
    /// culture, it stops and returns false with that raw number instead of letting another unit
    /// claim it. Otherwise each other unit is tried in list order, and on success the out value is
    /// in the base unit.
    /// </summary>
    public bool ParseStringInBaseUnit(string text, out double valueInCurrentUnit)
    {
        valueInCurrentUnit = double.NaN;
        if (_currentUnit != null && _currentUnit.TryParseInBaseUnit(text, out valueInCurrentUnit))
        {
            return true;
        }

        if (double.TryParse(text, out valueInCurrentUnit))
        {
            return false;
        }

        foreach (IUnitOfMeasurement unit in _unitList)
        {
            if ((object)unit != _currentUnit && unit.TryParseInBaseUnit(text, out valueInCurrentUnit))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Needs a current unit; the collection's precision sets the number of decimals.
    /// </summary>
    public string FormatInCurrentUnit(double valueInBaseUnit, bool symbol)
    {
        return _currentUnit.Format(valueInBaseUnit, _precision, symbol);
    }

    /// <summary>
    /// Uses the caller's format string instead of the precision and always appends the symbol.
    /// </summary>
    public string FormatInCurrentUnit(double valueInBaseUnit, string numberFormat)
    {
        valueInBaseUnit = _currentUnit.ConvertToUnit(valueInBaseUnit);
        return valueInBaseUnit.ToString(numberFormat) + " " + _currentUnit.DefaultSymbol;
    }

    /// <summary>
    /// Treats the converted value as decimal feet, truncates feet and inches toward zero and rounds
    /// the rest to 1/2^Precision inch. Example at precision 2: 5.75 gives 5 feet and 9.0 inches,
    /// printed as 5'-9" 0/4.
    /// </summary>
    private string FormatFeetAndInches(double valueInBaseUnit)
    {
        valueInBaseUnit = _currentUnit.ConvertToUnit(valueInBaseUnit);
        int num = (int)((!(valueInBaseUnit > 0.0)) ? Math.Ceiling(valueInBaseUnit) : Math.Floor(valueInBaseUnit));
        double num2 = (valueInBaseUnit - (double)num) * 12.0;
        if (Precision > 0)
        {
            int num3 = (int)((!(num2 > 0.0)) ? Math.Ceiling(num2) : Math.Floor(num2));
            double num4 = num2 - (double)num3;
            int num5 = (int)Math.Pow(2.0, Precision);
            int arg = (int)Math.Round(num4 * (double)num5, 0);
            return num + "'-" + num3 + "\" " + arg + "/" + num5;
        }

        int arg2 = (int)Math.Round(num2, 0);
        return num + "'-" + arg2 + "\"";
    }

    public static bool Convert(ref double value, IUnitOfMeasurement from, IUnitOfMeasurement to)
    {
        return DefaultUnitOfMeasurement.Convert(ref value, from, to);
    }

    /// <summary>
    /// Rebuilds the cached format before notifying, so handlers read the new StringFormat.
    /// </summary>
    protected void OnPrecisionChanged(EventArgs e)
    {
        _format = "0.";
        for (byte b = 0; b < Precision; b++)
        {
            _format += "0";
        }

        if (this.PrecisionChanged != null)
        {
            this.PrecisionChanged(this, e);
        }
    }

    protected void OnUnitsChanged(UnitChangedEventArgs e)
    {
        if (this.CurrentUnitChanged != null)
        {
            this.CurrentUnitChanged(this, e);
        }
    }

    /// <summary>
    /// Compares the text with each unit's ToString without regard to case and sets the first match
    /// through CurrentUnit, so the change event fires.
    /// </summary>
    public bool SetCurrentUnit(string description)
    {
        foreach (IUnitOfMeasurement unit in _unitList)
        {
            if (unit.ToString().ToLower().CompareTo(description.ToLower()) == 0)
            {
                CurrentUnit = unit;
                return true;
            }
        }

        return false;
    }

    public IEnumerator<IUnitOfMeasurement> GetEnumerator()
    {
        return _unitList.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return _unitList.GetEnumerator();
    }

    /// <summary>
    /// Copies the description and a clone of each unit, and the first clone becomes current; the
    /// precision, the original current choice and the event subscriptions are not copied.
    /// </summary>
    public object Clone()
    {
        UnitCollection unitCollection = new UnitCollection(_description);
        foreach (IUnitOfMeasurement item in this)
        {
            if (item.Clone() is IUnitOfMeasurement value)
            {
                unitCollection.Add(value);
            }
        }

        return unitCollection;
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;
using LormeNix.Foundation.Units;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// This class provides the inner properties for a composite DirectionalDistance object.
    /// </summary>
    /// <remarks>
    /// Because this class supports expandaable properties, there is no need for a DisplayProperties attribute.
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(ExpandableDistanceConverter))]
    [Editor(typeof(CalculatorEditor), typeof(UITypeEditor))]
    public class DirectionalDistance : DisplayPropertiesBase, IExpandableDistance, ICalculatorValue
    {
        #region Delegates

        /// <summary>
        /// Delegate function type to notify owner when value changes so that it can update itself.
        /// </summary>
        /// <param name="directionalValue">The calling object.</param>
        public delegate void DirectionalValueChangedDelegate(DirectionalDistance directionalValue);
        
        #endregion Delegates

        #region Fields
                        
        /// <summary>
        /// Function to notify owner when value changes so that it can update itself.
        /// The owner processes the assignment then notifies its listeners.
        /// </summary>
        private readonly DirectionalValueChangedDelegate _notifyOwnerOfChange;
                
        /// <summary>
        /// The directions apply to the value.
        /// </summary>
        private bool _doesVary;
                    
        /// <summary>
        /// Flag indicating if eight or four directions apply.
        /// </summary>
        private bool _isEight;

        /// <summary>
        /// For non-directional cases, the value.
        /// </summary>
        private float _value;

        /// <summary>
        /// The minimum value allowed for this object, all directions.
        /// </summary>
        private float _minValue;

        /// <summary>
        /// The maximum value allowed for this object, all directions.
        /// </summary>
        private float _maxValue;

        /// <summary>
        /// North direction value, computed distance.
        /// </summary>
        private float _valueNorth;

        /// <summary>
        /// South direction value, computed distance.
        /// </summary>
        private float _valueSouth;

        /// <summary>
        /// East direction value, computed distance.
        /// </summary>
        private float _valueEast;

        /// <summary>
        /// West direction value, computed distance.
        /// </summary>
        private float _valueWest;
        
        /// <summary>
        /// NorthEast direction value, computed distance.
        /// </summary>
        private float _valueNorthEast;

        /// <summary>
        /// NorthWest direction value, computed distance.
        /// </summary>
        private float _valueNorthWest;

        /// <summary>
        /// SouthEast direction value, computed distance.
        /// </summary>
        private float _valueSouthEast;

        /// <summary>
        /// SouthWest direction value, computed distance.
        /// </summary>
        private float _valueSouthWest;

        #endregion Fields

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the DirectionalDistance class.
        /// </summary>
        /// <param name="dd">The directional distance with which to initialize.</param>
        /// <remarks>This is a copy constructor which copies the data from the parameter object into this new object.</remarks>
        public DirectionalDistance(DirectionalDistance dd)
        {
            // Copies every field, including the owner delegate, so a copy reports its changes to
            // the same owner as the source. DoesVary is copied rather than recomputed, and no
            // notification is sent.
            _value = dd._value;
            _minValue = dd._minValue;
            _maxValue = dd._maxValue;
            _valueNorth = dd._valueNorth;
            _valueSouth = dd._valueSouth;
            _valueEast = dd._valueEast;
            _valueWest = dd._valueWest;
            _valueNorthEast = dd._valueNorthEast;
            _valueNorthWest = dd._valueNorthWest;
            _valueSouthEast = dd._valueSouthEast;
            _valueSouthWest = dd._valueSouthWest;
            _isEight = dd._isEight;
            _doesVary = dd._doesVary;
            _notifyOwnerOfChange = dd._notifyOwnerOfChange;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionalDistance"/> class.
        /// </summary>
        /// <param name="isEight">The eight or four direction indicator.</param>
        /// <param name="f">The float value for non-directional case.</param>
        /// <param name="minValue">The minimum value allowed for this object in all directions.</param>
        /// <param name="maxValue">The maximum value allowed for this object in all directions.</param>
        /// <param name="notifyOwnerOfChange">Function to notify owner when value changes so that it can update itself.</param>
        private DirectionalDistance(bool isEight, float f, float minValue, float maxValue, DirectionalValueChangedDelegate notifyOwnerOfChange)
        {
            // Builds a uniform value: every direction gets f, and DoesVary keeps its default of
            // false. CheckValues is not called, so the owner is not notified during construction.
            _value = f;
            _minValue = minValue;
            _maxValue = maxValue;
            _isEight = isEight;
            _notifyOwnerOfChange = notifyOwnerOfChange;

            // Set 4/8 directions to the same value as that of 'North' distance.
            SetAllDirectionsEqual();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionalDistance"/> class.
        /// </summary>
        /// <param name="directionalFloats">The directional floats with which to initialize.</param>
        /// <param name="minValue">The minimum value allowed for this object in all directions.</param>
        /// <param name="maxValue">The maximum value allowed for this object in all directions.</param>
        /// <param name="notifyOwnerOfChange">Function to notify owner when value changes so that it can update itself.</param>
        public DirectionalDistance(
            DirectionalFloats directionalFloats, 
            float minValue, 
            float maxValue, 
            DirectionalValueChangedDelegate notifyOwnerOfChange)
        {
            // North also seeds the uniform value. The source's IsDirectional is not read; DoesVary
            // is recomputed from the directions by CheckValues.
            _value = directionalFloats.North;
            _minValue = minValue;
            _maxValue = maxValue;
            _valueNorth = directionalFloats.North;
            _valueSouth = directionalFloats.South;
            _valueEast = directionalFloats.East;
            _valueWest = directionalFloats.West;
            _valueNorthEast = directionalFloats.NorthEast;
            _valueNorthWest = directionalFloats.NorthWest;
            _valueSouthEast = directionalFloats.SouthEast;
            _valueSouthWest = directionalFloats.SouthWest;
            _isEight = directionalFloats.IsEight;
            // This must be set before CheckValues runs, because CheckValues invokes it with no
            // null test. A null delegate makes construction throw, and a valid one is called
            // before the caller holds the object.
            _notifyOwnerOfChange = notifyOwnerOfChange;

            // Set 'varies' if four directions in use and any is not equal to the North distance.
            CheckValues();
        }

        /// <summary>
        /// Initializes a new instance of the DirectionalDistance class.
        /// </summary>
        /// <param name="valueNorth">The value in the north direction.</param>
        /// <param name="valueSouth">The value in the south direction.</param>
        /// <param name="valueEast">The value in the east direction.</param>
        /// <param name="valueWest">The value in the west direction.</param>
        /// <param name="minValue">The minimum value allowed for this object in all directions.</param>
        /// <param name="maxValue">The maximum value allowed for this object in all directions.</param>
        /// <param name="notifyOwnerOfChange">Function to notify owner when value changes so that it can update itself.</param>
        public DirectionalDistance(
            float valueNorth,
            float valueSouth, 
            float valueEast, 
            float valueWest, 
            float minValue, 
            float maxValue, 
            DirectionalValueChangedDelegate notifyOwnerOfChange)
        {
            // Four-direction form. The diagonal fields stay 0, and CheckValues ignores them while
            // IsEight is false.
            _value = valueNorth;
            _minValue = minValue;
            _maxValue = maxValue;
            _valueNorth = valueNorth;
            _valueSouth = valueSouth;
            _valueEast = valueEast;
            _valueWest = valueWest;
            _isEight = false;
            _notifyOwnerOfChange = notifyOwnerOfChange;

            // Set varies flag.
            CheckValues();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectionalDistance"/> class.
        /// </summary>
        /// <param name="valueNorth">The value in the north direction.</param>
        /// <param name="valueSouth">The value in the south direction.</param>
        /// <param name="valueEast">The value in the east direction.</param>
        /// <param name="valueWest">The value in the west direction.</param>
        /// <param name="valueNorthEast">The value in the north-east direction.</param>
        /// <param name="valueNorthWest">The value in the north-west direction.</param>
        /// <param name="valueSouthEast">The value in the south-east direction.</param>
        /// <param name="valueSouthWest">The value in the south-west direction.</param>
        /// <param name="minValue">The minimum value allowed for this object in all directions.</param>
        /// <param name="maxValue">The maximum value allowed for this object in all directions.</param>
        /// <param name="notifyOwnerOfChange">Function to notify owner when value changes so that it can update itself.</param>
        public DirectionalDistance(
            float valueNorth,
            float valueSouth,
            float valueEast,
            float valueWest,
            float valueNorthEast,
            float valueNorthWest,
            float valueSouthEast,
            float valueSouthWest,
            float minValue, 
            float maxValue,
            DirectionalValueChangedDelegate notifyOwnerOfChange)
        {
            // Eight-direction form. IsEight is forced true, so the diagonals take part in the
            // varies check.
            _value = valueNorth;
            _minValue = minValue;
            _maxValue = maxValue;
            _valueNorth = valueNorth;
            _valueSouth = valueSouth;
            _valueEast = valueEast;
            _valueWest = valueWest;
            _valueNorthEast = valueNorthEast;
            _valueNorthWest = valueNorthWest;
            _valueSouthEast = valueSouthEast;
            _valueSouthWest = valueSouthWest;
            _isEight = true;
            _notifyOwnerOfChange = notifyOwnerOfChange;

            // Set varies flag.
            CheckValues();
        }

        #endregion Constructor(s)

        #region Properties

        /// <summary>
        /// Gets the OnValueChanged delegate function.
        /// </summary>
        [Browsable(false)]
        public DirectionalValueChangedDelegate DirectionalValueChanged
        {
            get { return _notifyOwnerOfChange; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this value is directional yet same in all directions (false) 
        /// or are the values directional (true) (false is same in all directions).
        /// </summary>
        [Browsable(false)]
        public bool DoesVary
        {
            get
            {
                return _doesVary;
            }

            set
            {
                // Setting DoesVary directly neither touches the direction values nor notifies the
                // owner. The next CheckValues overwrites it.
                _doesVary = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this value is directional base on eight directions (true) (four is false).
        /// </summary>
        [Browsable(false)]
        public bool IsEight
        {
            get
            {
                return _isEight;
            }

            set
            {
                // Switching IsEight does not recompute DoesVary. The new mode takes effect at the
                // next CheckValues.
                _isEight = value;
            }
        }

        /// <summary>
        /// Gets or sets the internal float value when not directional.
        /// </summary>
        [Browsable(false)]
        public float Value
        {
            get
            {
                return _value;
            }

            set
            {
                // Setting Value makes the object uniform: all eight directions, not just the
                // active four, take the value. The owner is not notified here.
                _value = value;
                _doesVary = false;

                // Set 4/8 directions to the same value as that of 'North' distance.
                SetAllDirectionsEqual();
            }
        }

        /// <summary>
        /// Gets or sets the minimum permitted value for this type.
        /// </summary>
        [Browsable(false)]
        public float MinValue
        {
            get { return this._minValue; }
            // Changing a limit does not check the stored values. Limits only travel into the
            // Distance objects given to the grid and into the converter's range check.
            set { this._minValue = value; }
        }

        /// <summary>
        /// Gets or sets the maximum permitted value for this type.
        /// </summary>
        [Browsable(false)]
        public float MaxValue
        {
            get { return this._maxValue; }
            set { this._maxValue = value; }
        }

        /// <summary>
        /// Gets or sets the North float value.
        /// </summary>
        [Browsable(false)]
        public float NorthValue
        {
            get
            {
                return _valueNorth;
            }

            set
            {
                // This setter and the other raw setters through SouthWestValue store the number
                // only. Unlike North and its siblings, they neither recompute DoesVary and Value
                // nor notify the owner.
                _valueNorth = value;
            }
        }

        /// <summary>
        /// Gets or sets the South float value.
        /// </summary>
        [Browsable(false)]
        public float SouthValue
        {
            get
            {
                return _valueSouth;
            }

            set
            {
                _valueSouth = value;
            }
        }

        /// <summary>
        /// Gets or sets the East float value.
        /// </summary>
        [Browsable(false)]
        public float EastValue
        {
            get
            {
                return _valueEast;
            }

            set
            {
                _valueEast = value;
            }
        }

        /// <summary>
        /// Gets or sets the West float value.
        /// </summary>
        [Browsable(false)]
        public float WestValue
        {
            get
            {
                return _valueWest;
            }

            set
            {
                _valueWest = value;
            }
        }

        /// <summary>
        /// Gets or sets the NorthEast float value.
        /// </summary>
        [Browsable(false)]
        public float NorthEastValue
        {
            get
            {
                return _valueNorthEast;
            }

            set
            {
                _valueNorthEast = value;
            }
        }

        /// <summary>
        /// Gets or sets the NorthWest float value.
        /// </summary>
        [Browsable(false)]
        public float NorthWestValue
        {
            get
            {
                return _valueNorthWest;
            }

            set
            {
                _valueNorthWest = value;
            }
        }

        /// <summary>
        /// Gets or sets the SouthEast float value.
        /// </summary>
        [Browsable(false)]
        public float SouthEastValue
        {
            get
            {
                return _valueSouthEast;
            }

            set
            {
                _valueSouthEast = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the SouthWest float value.
        /// </summary>
        [Browsable(false)]
        public float SouthWestValue
        {
            get
            {
                return _valueSouthWest;
            }

            set
            {
                _valueSouthWest = value;
            }
        }

        /// <summary>
        /// Gets or sets the North value.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), SortHint(1), LocDisplayName(PropertyStrings.Compass_North), LocDescription(PropertyStrings.Compass_North)]
        public UnitDisplayTypes.Distance North
        {
            get
            {
                // A new Distance is built from the shared limits on every read, so changes to the
                // returned object do not write back. Edits come back through the setter.
                return new UnitDisplayTypes.Distance(_valueNorth, _minValue, _maxValue);
            }

            set
            {
                // Every direction setter stores its value, then calls CheckValues to update
                // DoesVary and Value and notify the owner. Repaint makes the grid redraw, so the
                // parent text can switch between a number and "varies".
                _valueNorth = value.Value;
                CheckValues();
            }
        }

        /// <summary>
        /// Gets or sets the South value.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), SortHint(2), LocDisplayName(PropertyStrings.Compass_South), LocDescription(PropertyStrings.Compass_South)]
        public UnitDisplayTypes.Distance South
        {
            get
            {
                return new UnitDisplayTypes.Distance(_valueSouth, _minValue, _maxValue);
            }

            set
            {
                _valueSouth = value.Value;
                CheckValues();
            }
        }
        
        /// <summary>
        /// Gets or sets the East value.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), SortHint(3), LocDisplayName(PropertyStrings.Compass_East), LocDescription(PropertyStrings.Compass_East)]
        public UnitDisplayTypes.Distance East
        {
            get
            {
                return new UnitDisplayTypes.Distance(_valueEast, _minValue, _maxValue);
            }

            set
            {
                _valueEast = value.Value;
                CheckValues();
            }
        }

        /// <summary>
        /// Gets or sets the West value.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), SortHint(4), LocDisplayName(PropertyStrings.Compass_West), LocDescription(PropertyStrings.Compass_West)]
        public UnitDisplayTypes.Distance West
        {
            get
            {
                return new UnitDisplayTypes.Distance(_valueWest, _minValue, _maxValue);
            }

            set
            {
                _valueWest = value.Value;
                CheckValues();
            }
        }

        /// <summary>
        /// Gets or sets the NorthEast value.
        /// </summary>
        [DynamicBrowsable("IsEight"), RefreshProperties(RefreshProperties.Repaint), SortHint(5), LocDisplayName(PropertyStrings.Compass_Northeast), LocDescription(PropertyStrings.Compass_Northeast)]
        public UnitDisplayTypes.Distance NorthEast
        {
            get
            {
                return new UnitDisplayTypes.Distance(_valueNorthEast, _minValue, _maxValue);
            }

            set
            {
                // Diagonal setters still run CheckValues and notify the owner while IsEight is
                // false, but their values do not count towards DoesVary in that mode.
                _valueNorthEast = value.Value;
                CheckValues();
            }
        }

        /// <summary>
        /// Gets or sets the NorthWest value.
        /// </summary>
        [DynamicBrowsable("IsEight"), RefreshProperties(RefreshProperties.Repaint), SortHint(6), LocDisplayName(PropertyStrings.Compass_Northwest), LocDescription(PropertyStrings.Compass_Northwest)]
        public UnitDisplayTypes.Distance NorthWest
        {
            get
            {
                return new UnitDisplayTypes.Distance(_valueNorthWest, _minValue, _maxValue);
            }

            set
            {
                _valueNorthWest = value.Value;
                CheckValues();
            }
        }

        /// <summary>
        /// Gets or sets the SouthEast value.
        /// </summary>
        [DynamicBrowsable("IsEight"), RefreshProperties(RefreshProperties.Repaint), SortHint(7), LocDisplayName(PropertyStrings.Compass_Southeast), LocDescription(PropertyStrings.Compass_Southeast)]
        public UnitDisplayTypes.Distance SouthEast
        {
            get
            {
                return new UnitDisplayTypes.Distance(_valueSouthEast, _minValue, _maxValue);
            }

            set
            {
                _valueSouthEast = value.Value;
                CheckValues();
            }
        }

        /// <summary>
        /// Gets or sets the SouthWest value.
        /// </summary>
        [DynamicBrowsable("IsEight"), RefreshProperties(RefreshProperties.Repaint), SortHint(8), LocDisplayName(PropertyStrings.Compass_Southwest), LocDescription(PropertyStrings.Compass_Southwest)]
        public UnitDisplayTypes.Distance SouthWest
        {
            get
            {
                return new UnitDisplayTypes.Distance(_valueSouthWest, _minValue, _maxValue);
            }

            set
            {
                _valueSouthWest = value.Value;
                CheckValues();
            }
        }

        #endregion Properties

        #region Overriding Methods

        /// <summary>
        /// Return the class or object name.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return this.GetType().Name;
            }
        }

        /// <summary>
        /// Return the type name.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return this.GetType().ToString(); }
        }

        /// <summary>
        /// Get all base properties.
        /// </summary>
        /// <returns>Always returns null since we don't have any base class(es).</returns>
        public override PropertiesBase GetBaseProperties()
        {
            return null;
        }

        /// <summary>
        /// Format the string for ToString.
        /// </summary>
        /// <returns>A formatted string.</returns>
        public override string ToString()
        {
            string ret;
            if (_doesVary)
            {
                // A varying object shows the localized "varies" text instead of a number.
                ret = Strings.Text(PropertyStrings.Varies);
            }
            else
            {
                // Otherwise the uniform value is shown in the user's "Small" length unit.
                ret = this.ConvertFromInternalToDisplay(this._value);
            }

            return ret;
        }

        /// <summary>
        /// Test for object equality.
        /// </summary>
        /// <param name="obj">The object to test for equality.</param>
        /// <returns>true if objects are considered "equal", or false otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (GetType() != obj.GetType())
            {
                return false;
            }

            var dd = (DirectionalDistance)obj;
            // Only the uniform value is compared; direction values, limits and mode are not. Two
            // varying objects that share the same last uniform value are equal.
            return this._value == dd.Value;
        }

        /// <summary>
        /// Get the hash code for this object.
        /// </summary>
        /// <returns>An integer representation of this object.</returns>
        public override int GetHashCode()
        {
            // The cast truncates toward zero, e.g. 12.7 gives 12. Values that are equal always
            // give equal hashes, so this agrees with Equals.
            return (int)this._value;
        }

        #endregion Overriding Methods

        #region Internal Methods

        /// <summary>
        /// This method assigns the 'North' distance to all directions (same value in all directions).
        /// </summary>
        private void SetAllDirectionsEqual()
        {
            // Always use north value.
            float f = _value;

            // Update all directions to be the same as the value.
            _valueNorth = f;
            _valueSouth = f;
            _valueEast = f;
            _valueWest = f;
            // Diagonals are set even in four-direction mode, so switching to eight later starts
            // uniform.
            _valueNorthEast = f;
            _valueNorthWest = f;
            _valueSouthEast = f;
            _valueSouthWest = f;
        }

        /// <summary>
        /// This method checks to see if all directional values are the same after there has been a change.
        /// </summary>
        /// <remarks>The method extends to the owner to determine if the values vary or not when in the directional scenario.</remarks>
        private void CheckValues()
        {
            if (this._isEight)
            {
                // Exact float comparison, so 12.0 and 12.0001 count as different.
                _doesVary = (_valueNorth != _valueSouth ||
                            _valueNorth != _valueEast ||
                            _valueNorth != _valueWest ||
                            _valueNorth != _valueNorthEast ||
                            _valueNorth != _valueNorthWest ||
                            _valueNorth != _valueSouthEast ||
                            _valueNorth != _valueSouthWest);
            }
            else
            {
                // The diagonals are ignored here. For example, N=S=E=W=10 with NorthEast=3 does
                // not vary.
                _doesVary = (_valueNorth != _valueSouth ||
                            _valueNorth != _valueEast ||
                            _valueNorth != _valueWest);
            }

            if (!_doesVary)
            {
                // Value follows North only while uniform; when varying it keeps the last uniform
                // value. Example: all four at 10 gives Value 10. Setting East to 8 then makes
                // DoesVary true while Value stays 10.
                _value = _valueNorth;
            }

            // Called on every check, including from the public constructors, with no null test.
            _notifyOwnerOfChange(this);
        }

        #endregion Internal Methods

        #region Conversion Methods

        /// <summary>
        /// Create a DirectionalFloats object that represents current values.
        /// </summary>
        /// <returns>A DirectionalFloats object.</returns>
        public DirectionalFloats GetDirectionalFloats()
        {
			var directionalFloats = new DirectionalFloats();
            directionalFloats.North = _valueNorth;
            directionalFloats.South = _valueSouth;
            directionalFloats.East = _valueEast;
            directionalFloats.West = _valueWest;
            directionalFloats.NorthEast = _valueNorthEast;
            directionalFloats.NorthWest = _valueNorthWest;
            directionalFloats.SouthEast = _valueSouthEast;
            directionalFloats.SouthWest = _valueSouthWest;
            directionalFloats.IsEight = _isEight;
            // IsDirectional is filled from DoesVary, so true means the directions differ.
            directionalFloats.IsDirectional = _doesVary;
            return directionalFloats;
        }

        IExpandableDistance IExpandableDistance.Copy()
        {
            return new DirectionalDistance(this);
        }

        IExpandableDistance IExpandableDistance.Copy(float updatedValue)
        {
            // The updated value becomes uniform across all directions. Mode, limits and owner
            // delegate are kept.
            return new DirectionalDistance(this.IsEight, updatedValue, this.MinValue, this.MaxValue, this.DirectionalValueChanged);
        }

        #endregion Conversion Methods

        #region ICalculatorValue

        private ExternalUnit<LengthMeasurementUnit> DisplayStyle
        {
            get
            {
                // Looked up on every use, so a change to the application's display units applies
                // at the next conversion.
                return ApplicationDisplaySettings.DisplayUnits.GetExternalUnit<LengthMeasurementUnit>("Small");
            }
        }

        IExternalUnit ICalculatorValue.DisplayStyle => DisplayStyle;
        
        public string ConvertFromInternalToDisplay(float valueInSuiteUnits)
        {
            var hnt = new UnitFormatHint<LengthMeasurementUnit>()
            {
                UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol
            };

            return UnitsAPI.ConvertToExternal(valueInSuiteUnits, DisplayStyle, hnt);
        }

        public float ConvertFromDisplayToInternal(string displayValue)
        { 
            // Text that cannot be parsed yields 0.
            return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(displayValue, DisplayStyle, out var tempValue) ? tempValue : 0.0F;
        }

        /// <summary>
        /// The calculator receives the uniform value. While DoesVary is true, that is the last
        /// uniform value rather than any one direction.
        /// </summary>
        [Browsable(false)]
        public float InternalValue => this.Value;

        [Browsable(false)]
        public bool IsADistanceValue => true;

        /// <summary>
        /// Starts empty, so the calculator offers no preset values unless a caller sets them.
        /// </summary>
        private IEnumerable<object> _standardValues = Enumerable.Empty<object>();

        [Browsable(false)]
        public IEnumerable<object> StandardValues { get => _standardValues; set => _standardValues = value; }

        #endregion ICalculatorValue
    }
}

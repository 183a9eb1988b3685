/*
 * Keeps one length in three synced forms: invariant neutral text for saving, display text in the
 * current culture, and a physical value in WPF units used for layout. Setting either text parses
 * it, converts it to WPF units and clamps it to the optional limits. It then rewrites the other
 * forms in the same unit. Setting the physical value reformats both texts in the unit of the
 * current display text. Text that cannot be parsed leaves the physical value NaN. Only a
 * neutral-text change is reported as a document change; the others are non-document notifications.
 */
using System.Globalization;
using System.Xml;

using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.ComposerModel.Document
{
    public class ComposerSize : ComposerBase
    {
        public const string DefaultSize = "0pt";
        private const double _defaultSizeValue = 0;

        #region Fields

        // Mask values for specifying what changes exist in recalculating a size...
        private const int PhysicalSizeMask = 1;
        /// <summary>
        /// Bit flags that are combined with OR and passed to SetSize to choose which forms it
        /// regenerates.
        /// </summary>
        private const int NeutralSizeMask = 2;
        private const int DisplaySizeMask = 4;

        private string _neutralSize;    // The neutral value, stored as a string, used for perfect round trips and serialization
        private string _displaySize;    // The display value, stored as a string, used for perfect round trips and localization
        private double _physicalSize;   // The physical size, which is the most important one; rendering requires it
        /// <summary>
        /// NaN in either limit means that side is unbounded.
        /// </summary>
        private double _minimumSize;    // The minimum WPF units to allow specification of
        private double _maximumSize;    // The maximum WPF units to allow specification of

        #endregion

        #region Properties

        public string NeutralSize
        {
            get { return _neutralSize; }
            set
            {
                if (_neutralSize != value)
                {
                    _neutralSize = value;
                    double sizeValue;
                    string units;
                    // The mask leaves out NeutralSizeMask, so the text just assigned stays exactly
                    // as given unless clamping changes the value.
                    if (TryParseSize(value, CultureInfo.InvariantCulture, out sizeValue, out units))
                        SetSize(sizeValue, units, DisplaySizeMask | PhysicalSizeMask);
                    else
                        _physicalSize = double.NaN;
                }
            }
        }

        public string DisplaySize
        {
            get { return _displaySize; }
            set
            {
                if (_displaySize != value)
                {
                    _displaySize = value;
                    double sizeValue;
                    string units;
                    if (TryParseSize(value, CultureInfo.CurrentCulture, out sizeValue, out units))
                        SetSize(sizeValue, units, NeutralSizeMask | PhysicalSizeMask);
                    else
                        _physicalSize = double.NaN;
                }
            }
        }

        public double PhysicalSize
        {
            get { return _physicalSize; }
            // The value is clamped first. When the unit is relative, the assignment is ignored and
            // no field changes.
            set
            {
                bool wasUpdated;
                double physical = ConstrainSize(value, out wasUpdated);
                // Always proceeds when the current value is NaN, so an invalid size can be
                // repaired by assigning a number.
                if (double.IsNaN(_physicalSize) || _physicalSize != physical)
                {
                    string units;
                    if (!TryGetUnits(_displaySize, out units))
                        units = "pt";        // Default to pt on failure
                    RSizeUnit rSizeUnit = RSize.GetUnitFromString(units);
                    if (!RSize.IsRelativeUnit(rSizeUnit))
                    {
                        _physicalSize = physical;
                        _displaySize = RSize.Format(physical, RSizeUnit.WpfUnits, rSizeUnit, CultureInfo.CurrentCulture);
                        _neutralSize = RSize.Format(physical, RSizeUnit.WpfUnits, rSizeUnit);
                        OnPropertyChanged("NeutralSize");
                        OnNonDocumentPropertyChanged("DisplaySize");
                        OnNonDocumentPropertyChanged("PhysicalSize");
                        OnNonDocumentPropertyChanged("PhysicalSizeOrDefault");
                    }
                }
            }
        }

        public double PhysicalSizeOrDefault
        {
            get { return !double.IsNaN(_physicalSize) ? _physicalSize : _defaultSizeValue; }
        }

        public bool IsValid
        {
            get { return !double.IsNaN(_physicalSize); }
        }

        /// <summary>
        /// A NaN size is not the default value, even though PhysicalSizeOrDefault maps it to 0.
        /// </summary>
        public bool IsDefaultValue
        {
            get { return _physicalSize == _defaultSizeValue; }
        }

        public double Minimum
        {
            get { return _minimumSize; }
            // Changing a limit does not re-clamp the current size; it applies from the next
            // assignment.
            set { _minimumSize = value; }
        }

        public double Maximum
        {
            get { return _maximumSize; }
            set { _maximumSize = value; }
        }
        #endregion

        #region Constructors

        public ComposerSize(ComposerBase parent, string sizeText)
            : base(parent)
        {
            // The limits are NaN before the first parse, so the initial text is never clamped. If
            // sizeText is null, the setter sees no change and the size stays NaN.
            _physicalSize = double.NaN;
            _minimumSize = double.NaN;
            _maximumSize = double.NaN;

            NeutralSize = sizeText;
        }

        public ComposerSize(ComposerBase parent, XmlReader reader)
            : this(parent, XmlInputHelper.ReadElementAsText(reader))
        {
        }

        #endregion

        #region Public Methods

        public static bool TryParseWpfUnitsSize(string sizeText, out double wpfUnits)
        {
            return RSize.TryEvaluate(sizeText, RSizeUnit.WpfUnits, out wpfUnits);
        }

        /// <summary>
        /// Returns true when RSize reports the text as parsed and valid. The intrinsic flag, base
        /// value and unit outputs are discarded.
        /// </summary>
        public static bool IsRelativeSize(string sizeText)
        {
            bool valid, isIntrinsic;
            double baseValue;
            RSizeUnit? unitType;
            return RSize.TryGetSizeProperties(sizeText, out valid, out isIntrinsic, out baseValue, out unitType) && valid;
        }

        static bool TryParseSize(string sizeText, CultureInfo culture, out double sizeValue, out string units)
        {
            // Text in any culture other than the invariant one is normalized before it is split
            // into number and unit.
            if (culture != CultureInfo.InvariantCulture)
                sizeText = RSize.ConvertSizeToInvariantFormat(sizeText);
            return RSize.DefineSizeValueAndUnit(sizeText, out sizeValue, out units);
        }
        static bool TryGetUnits(string sizeText, out string unitsText)
        {
            double sizeValue;
            return RSize.DefineSizeValueAndUnit(sizeText, out sizeValue, out unitsText);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Clamping forces all three forms to be rewritten. For example, with Maximum 96 and
        /// neutral text "2in", 192 is clamped to 96, and physical, display and neutral text all
        /// become one inch. If conversion to WPF units fails, nothing is updated and no
        /// notification is sent.
        /// </summary>
        void SetSize(double size, string units, int mask)
        {
            double wpfUnits;

            RSizeUnit rSizeUnit = RSize.GetUnitFromString(units);

            if (RSize.TryConvertToWpfUnits(size, units, out wpfUnits))
            {
                // Constrain the wpfunits within spec....
                bool wasUpdated;
                double physical = ConstrainSize(wpfUnits, out wasUpdated);                

                if (wasUpdated || (mask & PhysicalSizeMask) != 0)
                    _physicalSize = physical;

                // A NaN result leaves both texts untouched, so the entered text is still shown.
                if (!double.IsNaN(physical))
                {
                    if (wasUpdated || (mask & DisplaySizeMask) != 0)
                        _displaySize = RSize.Format(physical, RSizeUnit.WpfUnits, rSizeUnit, CultureInfo.CurrentCulture);
                    if (wasUpdated || (mask & NeutralSizeMask) != 0)
                        _neutralSize = RSize.Format(physical, RSizeUnit.WpfUnits, rSizeUnit);
                }

                // These four notifications fire after every successful conversion, even when no
                // stored value changed.
                OnPropertyChanged("NeutralSize");
                OnNonDocumentPropertyChanged("DisplaySize");
                OnNonDocumentPropertyChanged("PhysicalSize");
                OnNonDocumentPropertyChanged("PhysicalSizeOrDefault");
            }
        }

        /// <summary>
        /// The minimum is checked before the maximum. A NaN input passes through unchanged, with
        /// wasUpdated false.
        /// </summary>
        private double ConstrainSize(double updateSize, out bool wasUpdated)
        {
            wasUpdated = false;

            if (!double.IsNaN(updateSize))
            {
                if (!double.IsNaN(_minimumSize) && updateSize < _minimumSize)
                {
                    updateSize = _minimumSize;
                    wasUpdated = true;
                }
                else if (!double.IsNaN(_maximumSize) && updateSize > _maximumSize)
                {
                    updateSize = _maximumSize;
                    wasUpdated = true;
                }
            }

            return updateSize;
        }
        #endregion

        #region Protected Members
        protected override void DoCleanUp()
        {
            base.DoCleanUp();
        }

        public override string ToString()
        {
            // Returns the neutral text, which is null if the size was built from null text.
            return _neutralSize;
        }
        #endregion
    }
}

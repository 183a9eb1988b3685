/*
 * Wraps a report-engine RSize so a designer can edit a size string while keeping two text forms in
 * step. Original is the invariant-format text held by the RSize, and DisplayOriginal is the same
 * text in the local format. Every edit path (Original, DisplayOriginal, LayoutValue, Convert,
 * AdjustForNewParent) updates the RSize first, resets the cached display text, then raises
 * notifications for the dependent properties. Layout values come from the RSize in WPF units, and
 * static helpers validate, evaluate and re-culture size strings without an instance. Equality and
 * hashing use only the Original text.
 */
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LormeNix.Reporting.DesignerModel.Facade
{
// ReSharper disable InconsistentNaming
    [Serializable]
    public class DesignRSize : ObservableItem
// ReSharper restore InconsistentNaming
    {
        #region Member variables
        /// <summary>
        /// The wrapped engine size. All numeric and flag properties read through to it, and Update
        /// calls on it are where the size text changes.
        /// </summary>
        private RSize _rdlRSize;
        /// <summary>
        /// Cached local-format copy of Original. Every path that updates the RSize also resets this
        /// field, so ToString and DisplayOriginal match the stored size.
        /// </summary>
        private string _displayOriginal;
        #endregion
        #region Constructors
        /// <summary>
        /// Parses sizeText into a new RSize bound to the owner report and to the parent's RDL link;
        /// a null parent gives a null link. relativeTo picks the dimension a relative value is
        /// measured against, width by default.
        /// </summary>
        public DesignRSize(BaseDesignItem parent, string sizeText, RelativeTo relativeTo = RelativeTo.Width) : base(parent)
        {
            _rdlRSize = new RSize(this.GetOwnerReport(), parent?.Link, sizeText, relativeTo);
            // The display text is derived from the given text, not read back from the parsed
            // RSize.
            _displayOriginal = RSize.ConvertSizeToLocalFormat(sizeText);
        }

        /// <summary>
        /// Adopts an existing RSize rather than parsing text. When rdlRSize is null, the display
        /// text is left null.
        /// </summary>
        internal DesignRSize(BaseDesignItem parent, RSize rdlRSize) : base(parent)
        {
            _rdlRSize = rdlRSize;
            if (_rdlRSize != null)
            {
                var original = _rdlRSize.Original;
                _displayOriginal = RSize.ConvertSizeToLocalFormat(original);
            }
        }
        #endregion
        #region Properties
        [Expandable(ExpansionMode.NotVisible)]
        public string Original
        {
            get { return _rdlRSize.Original; }
            set
            {
                // Only a real change writes through; equal text raises no notifications.
                if (_rdlRSize.Original != value)
                {
                    _rdlRSize.Update(value);
                    _displayOriginal = RSize.ConvertSizeToLocalFormat(value);
                    // Each edit raises one OnPropertyChanged, naming the other text form. The
                    // edited member and LayoutValue are reported through the non-design
                    // notification.
                    this.OnPropertyChanged(nameof(DisplayOriginal));
                    this.OnNonDesignPropertyChanged(nameof(Original));
                    this.OnNonDesignPropertyChanged(nameof(LayoutValue));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public string DisplayOriginal
        {
            get { return _displayOriginal; }
            set
            {
                if (_displayOriginal != value)
                {
                    // The incoming text is in local format, so it is converted to invariant form
                    // before the RSize parses it. The cache keeps the text as given.
                    _rdlRSize.Update(RSize.ConvertSizeToInvariantFormat(value));
                    _displayOriginal = value;
                    this.OnPropertyChanged(nameof(Original));
                    this.OnNonDesignPropertyChanged(nameof(DisplayOriginal));
                    this.OnNonDesignPropertyChanged(nameof(LayoutValue));
                }
            }
        }

        /// <summary>
        /// Renders the WPF value
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public double LayoutValue
        {
            get
            {
                // Negative sizes are reported as zero, so layout never receives a negative extent.
                return Math.Max(0, _rdlRSize.WpfUnits);
            }
            set
            {
                // The comparison is done in points, so a new value that equals the current size in
                // points writes nothing.
                var points = RSize.ConvertDouble(value, RSizeUnit.WpfUnits, RSizeUnit.Points);
                if (points != _rdlRSize.PointsDouble)
                {
                    // Goes through the Original setter, which updates the RSize and the display
                    // cache and raises its notifications. LayoutValue is then raised here as a
                    // design change.
                    this.Original = _rdlRSize.GetAdjustedSize(points);
                    this.OnPropertyChanged(nameof(LayoutValue));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // A null or empty Original counts as unpopulated.
                return !string.IsNullOrEmpty(_rdlRSize.Original);
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal double Points
        {
            get { return _rdlRSize.PointsDouble; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal bool IsEmpty
        {
            get { return _rdlRSize.IsEmpty; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal bool IsRelative
        {
            get { return _rdlRSize.IsRelative; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal bool IsExpression
        {
            get { return _rdlRSize.IsExpression; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal bool IsStarSize
        {
            get { return _rdlRSize.IsStarSize; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal double StarSizeMagnitude
        {
            get { return _rdlRSize.StarSizeMagnitude; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public RelativeTo RelativeDimension
        {
            get { return _rdlRSize.RelativeDimension; }
        }

        /// <summary>
        /// If this is a relative size, returns zero so all relative items get laid out in a stack, otherwise same as LayoutValue
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal double MinimumLayoutValue
        {
            get
            {
                return _rdlRSize.IsRelative ? 0 : this.LayoutValue;
            }
        }

        /// <summary>
        /// Private access to the wrapped RSize, used by TryGetRelativeUnitSize to unwrap the
        /// facades of other instances.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        private RSize Link
        {
            get { return _rdlRSize; }
        }
        #endregion
        #region Methods
        public static bool IsValidSize(string value)
        {
            // The error message is discarded; only the validity result is returned.
            string message;
            return RSize.IsValidSize(value, out message);
        }

        public static bool IsValidSize(string value, out string errorMessage)
        {
            return RSize.IsValidSize(value, out errorMessage);
        }

        /// <summary>
        /// Determines a relative unit size such that layout size of (sizes[i]/relativeUnitSize)*1pt is constant.
        /// For relative sizing, all items are laid out in a stack, such that
        ///  sum(layoutSizes) = sum(sizes[i]/relativeUnitSize) = 1.
        /// </summary>
        public static bool TryGetRelativeUnitSize(IList<DesignRSize> sizes, out double relativeUnitSize)
        {
            // Null or empty input returns false with a unit size of zero. Otherwise the facades
            // are unwrapped into their RSize objects, in the same order, and the engine computes
            // the result.
            relativeUnitSize = 0;
            if (sizes != null && sizes.Count > 0)
            {
                var sizesList = new List<RSize>(sizes.Count);
                foreach (var size in sizes)
                {
                    sizesList.Add(size.Link);
                }
                return RSize.TryGetRelativeUnitSize(sizesList, out relativeUnitSize);
            }
            return false;
        }

        public static string ConvertSizeToCurrentCulture(string size)
        {
            return ConvertSizeCulture(size, CultureInfo.InvariantCulture, CultureInfo.CurrentCulture);
        }

        public static string ConvertSizeToInvariantCulture(string size)
        {
            return ConvertSizeCulture(size, CultureInfo.CurrentCulture, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Swaps decimal and group separators between two cultures in a size string. Text that is
        /// null or whitespace is returned unchanged, and so is text containing no source separator
        /// that differs from its target.
        /// </summary>
        private static string ConvertSizeCulture(string size, CultureInfo sourceCulture, CultureInfo targetCulture)
        {
            var sourceDecimalSeparator = sourceCulture.NumberFormat.NumberDecimalSeparator;
            var sourceGroupSeparator = sourceCulture.NumberFormat.NumberGroupSeparator;

            var targetDecimalSeparator = targetCulture.NumberFormat.NumberDecimalSeparator;
            var targetGroupSeparator = targetCulture.NumberFormat.NumberGroupSeparator;

            if (!string.IsNullOrWhiteSpace(size) &&
                ((sourceDecimalSeparator != targetDecimalSeparator && size.Contains(sourceDecimalSeparator)) || (sourceGroupSeparator != targetGroupSeparator && size.Contains(sourceGroupSeparator))))
            {
                string converted;
                // When the cultures use each other's separators, plain replacement would undo
                // itself. So the text is split on the decimal separator, groups are swapped within
                // each piece, and the pieces are rejoined. Take a source with decimal ',' and
                // group '.', and a target the reverse: "1.234,5pt" splits into "1.234" and "5pt",
                // becomes "1,234" and "5pt", and joins to "1,234.5pt".
                if (sourceDecimalSeparator == targetGroupSeparator && sourceGroupSeparator == targetDecimalSeparator)
                {
                    var values = size.Split(new[] { sourceDecimalSeparator }, StringSplitOptions.None);
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = values[i].Replace(sourceGroupSeparator, targetGroupSeparator);
                    }
                    converted = string.Join(targetDecimalSeparator, values);
                }
                else if (sourceDecimalSeparator == targetGroupSeparator)
                {
                    // Decimals are replaced first here, because the source decimal equals the
                    // target group. Replacing groups first would create new group separators that
                    // the decimal replacement would then rewrite.
                    converted = size.Replace(sourceDecimalSeparator, targetDecimalSeparator);
                    converted = converted.Replace(sourceGroupSeparator, targetGroupSeparator);
                }
                else
                {
                    // Groups are replaced first so that newly written group separators cannot be
                    // caught by the decimal replacement.
                    converted = size.Replace(sourceGroupSeparator, targetGroupSeparator);
                    converted = converted.Replace(sourceDecimalSeparator, targetDecimalSeparator);
                }

                return converted;
            }
            return size;
        }

        public bool TryGetRelativeResizeDelta(out double relativeUnitSize)
        {
            return _rdlRSize.TryGetRelativeResizeDelta(out relativeUnitSize);
        }

        public override void OnParentPropertyChanged(string propertyName)
        {
            base.OnParentPropertyChanged(propertyName);
            // Each parent change is re-raised twice, once as named and once with a "Canvas"
            // prefix, so "Width" also reaches listeners of "CanvasWidth".
            base.OnParentPropertyChanged("Canvas" + propertyName);
        }

        internal override void ToXml(System.Xml.XmlWriter writer)
        {
            // Writes the invariant Original text as element content, never the local display form.
            writer.WriteString(_rdlRSize.Original);
        }

        internal void Refresh()
        {
            // LayoutValue is raised only when the RSize reports that refreshing changed it.
            if (_rdlRSize.Refresh())
            {
                this.OnNonDesignPropertyChanged(nameof(LayoutValue));
            }
        }

        public bool Convert(RSizeConvertOptions convertOptions)
        {
            // A conversion that leaves the RSize unchanged returns false and raises nothing. A
            // change resyncs the display cache from the new Original.
            if (_rdlRSize.Convert(convertOptions))
            {
                _displayOriginal = RSize.ConvertSizeToLocalFormat(_rdlRSize.Original);
                this.OnPropertyChanged(nameof(DisplayOriginal));
                this.OnNonDesignPropertyChanged(nameof(Original));
                this.OnNonDesignPropertyChanged(nameof(LayoutValue));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adjusts this size to look the same when a parent is resized.
        /// </summary>
        /// <param name="offset">Offset from new parent boundary</param>
        /// <param name="newParentWidth"></param>
        /// <param name="newParentHeight"></param>
        public void AdjustForNewParent(double offset, double newParentWidth, double newParentHeight)
        {
            // Star sizes skip the adjustment entirely, so their text is left as it is.
            if (this.IsStarSize)
                return; // no adjustment required

            RSizeUnit unitType;
            // A size with a known unit keeps it. Otherwise the unit comes from the designer's
            // insertion settings: for width, insertAsUnits selects Percent over Points; for any
            // other dimension, isAddingRelativeItem does.
            if (_rdlRSize.UnitType.HasValue)
            {
                unitType = _rdlRSize.UnitType.Value;
            }
            else
            {
                bool insertAsUnits, isAddingRelativeItem;
                ReportDesignerSettings.Instance.GetInsertionDetails(false, out insertAsUnits, out isAddingRelativeItem);

                if (_rdlRSize.RelativeDimension == RelativeTo.Width)
                {
                    unitType = insertAsUnits ? RSizeUnit.Percent : RSizeUnit.Points;
                }
                else
                {
                    unitType = isAddingRelativeItem ? RSizeUnit.Percent : RSizeUnit.Points;
                }
            }

            // The value is treated as points and shifted by offset before being re-expressed in
            // the chosen unit.
            var adjustedSizeInPoints = _rdlRSize.Value - offset;

            string updatedSize;
            if (!RSize.IsRelativeUnit(unitType))
            {
                // Points unit; reformat string from points size.
                updatedSize = RSize.Format(adjustedSizeInPoints, RSizeUnit.Points, unitType);
            }
            else
            {
                // relativeBoundary is how many points one unit is worth under the new parent. For
                // example, a Percent width size with newParentWidth 400, Value 150 and offset 50
                // gets a boundary of 4 and is formatted from 25.
                double relativeBoundary;
                switch (unitType)
                {
                    case RSizeUnit.Percent:
                        // Plain Percent follows the size's own dimension. A dimension that is
                        // neither width nor height uses a boundary of 1, which formats the shifted
                        // value unchanged.
                        if (_rdlRSize.RelativeDimension == RelativeTo.Width)
                            relativeBoundary = newParentWidth / 100;
                        else if (_rdlRSize.RelativeDimension == RelativeTo.Height)
                            relativeBoundary = newParentHeight / 100;
                        else
                            relativeBoundary = 1;
                        break;
                    case RSizeUnit.PercentWidth:
                        relativeBoundary = newParentWidth / 100;
                        break;
                    case RSizeUnit.PercentHeight:
                        relativeBoundary = newParentHeight / 100;
                        break;
                    case RSizeUnit.Star:
                    case RSizeUnit.PercentPageWidth:
                    case RSizeUnit.PercentPageHeight:
                        // Star and page-percent units get their points per unit from
                        // RSize.GetUnitSize rather than from the new parent's extent.
                        relativeBoundary = RSize.GetUnitSize(unitType, _rdlRSize, RSizeUnit.Points, _rdlRSize.RelativeDimension);
                        break;
                    default:
                        // Any other relative unit uses a boundary of 1, so the shifted value is
                        // formatted as is.
                        relativeBoundary = 1;
                        break;
                }

                updatedSize = RSize.Format(adjustedSizeInPoints / relativeBoundary, unitType);
            }

            _rdlRSize.Update(updatedSize);
            _displayOriginal = RSize.ConvertSizeToLocalFormat(_rdlRSize.Original);
            // Follows the Original setter's pattern: OnPropertyChanged for Original, and
            // non-design changes for DisplayOriginal and LayoutValue.
            this.OnPropertyChanged("Original");
            this.OnNonDesignPropertyChanged(nameof(DisplayOriginal));
            this.OnNonDesignPropertyChanged(nameof(LayoutValue));
        }

        public override string ToString()
        {
            // Returns the local-format text, which DesignSize uses to build its "width, height"
            // text.
            return _displayOriginal;
        }

        public static float ConvertSizeToPoints(string size, CultureInfo culture)
        {
            // If we're in a culture that doesn't use invariant formatting, ensure invariant formatting
            string invariantSize = size;
            // This is a reference comparison with the invariant instance. Any other culture object
            // routes the text through RSize.ConvertSizeToInvariantFormat before evaluation.
            if (culture != CultureInfo.InvariantCulture)
                invariantSize = RSize.ConvertSizeToInvariantFormat(size);

            // The engine result is narrowed to float.
            return (float)RSize.Evaluate(invariantSize, RSizeUnit.Points);
        }

        public static bool ConvertSizeToWpfUnit(string sizeText, out double wpfUnits, CultureInfo culture)
        {
            // If we're in a culture that doesn't use invariant formatting, ensure invariant formatting
            string invariantSize = sizeText;
            if (culture != CultureInfo.InvariantCulture)
                invariantSize = RSize.ConvertSizeToInvariantFormat(sizeText);

            // Returns whether evaluation succeeded; wpfUnits holds the value set by TryEvaluate.
            return RSize.TryEvaluate(invariantSize, RSizeUnit.WpfUnits, out wpfUnits);
        }

        /// <summary>
        /// Equality uses only the Original text, so two sizes with the same text compare equal
        /// regardless of parent or relative dimension.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to DesignRSize return false.
            DesignRSize p = obj as DesignRSize;
            if ((System.Object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            return _rdlRSize.Original == p._rdlRSize.Original;
        }

        public bool Equals(DesignRSize rhs)
        {
            // If parameter is null return false:
            if (rhs == null)
            {
                return false;
            }

            // Return true if the fields match:
            return _rdlRSize.Original == rhs._rdlRSize.Original;
        }

        public override int GetHashCode()
        {
            // Hashes the same text that Equals compares, so equal sizes hash alike.
            return _rdlRSize.Original.GetHashCode();
        }
        #endregion
    }
}

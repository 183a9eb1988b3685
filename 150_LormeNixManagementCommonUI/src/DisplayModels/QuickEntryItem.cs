/*
 * An observable row holding an actual measurement, a stock length and a total quantity. The two
 * float properties publish their names as constants, so listeners can compare a change event's
 * property name against them.
 */
using LormeNix.Foundation.Utilities;

namespace LormeNix.Management.Common.UI.DisplayModels
{
    public class QuickEntryItem : ObservableObject
    {
        /// <summary>
        /// Built with nameof, so the constants follow any rename of the properties.
        /// </summary>
        public const string StockLengthProperty = nameof(StockLength);
        public const string ActualMeasurementProperty = nameof(ActualMeasurement);

        private float _actualMeasurement;
        private float _stockLength;
        private int _totalQuantity;

        public float ActualMeasurement
        {
            get { return _actualMeasurement; }
            set { Set(ref _actualMeasurement, value, ActualMeasurementProperty); }
        }
        public float StockLength
        {
            get { return _stockLength; }
            set { Set(ref _stockLength, value, StockLengthProperty); }
        }
        public int TotalQuantity
        {
            get { return _totalQuantity; }
            set { Set(ref _totalQuantity, value); }
        }
    }
}

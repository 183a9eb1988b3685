/*
 * Converts a bound value one way by returning its entry from the Mappings dictionary, which
 * callers fill before use.
 */
using System.Collections.Specialized;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.TransferCenter.Logic.UI
{
    internal sealed class MappedValueConverter : OneWayToTargetValueConverter
    {
        #region Public Properties

        public HybridDictionary Mappings
        {
            get { return _mappings; }
        }

        #endregion

        #region OneWayToTargetValueConverter Members

        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            // A missing key yields null from HybridDictionary. String keys match regardless of
            // case, and a null value throws ArgumentNullException.
            return _mappings[value];
        }

        #endregion

        #region Instance Data

        /// <summary>
        /// Created with caseInsensitive set, so string keys that differ only in case count as the
        /// same key.
        /// </summary>
        private HybridDictionary _mappings = new HybridDictionary(caseInsensitive: true);

        #endregion
    }
}

/*
 * Carries the settings for one calculated-value grid column: the required CalculatedValue, which
 * the constructor rejects with ArgumentNullException when null, plus optional date filter and
 * display-text converter slots. CalculatedValueCellTemplateCreator reads the value and sets
 * DisplayTextConverter for length columns.
 */
using System;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.UI.FilterConfiguration
{
    public class CalculatedValueGridColumnData
    {
        #region Private Members

        private readonly CalculatedValue _calculatedValue;
        private IValueConverter _displayTextConverter;
        private object _displayTextConverterParameter;
        private Func<DateTime, bool> _dateFilter;

        #endregion

        #region Public Constructors

        public CalculatedValueGridColumnData(CalculatedValue calculatedValue)
        {
            _calculatedValue = calculatedValue ?? throw new ArgumentNullException("calculatedValue");
        }

        #endregion

        #region Public Properties

        public CalculatedValue CalculatedValue
        {
            get { return _calculatedValue; }
        }

        /// <summary>
        /// Null until assigned. The date editor template binds to a DateFilter through the column's
        /// Tag.
        /// </summary>
        public Func<DateTime, bool> DateFilter
        {
            get { return _dateFilter; }
            set { _dateFilter = value; }
        }

        public IValueConverter DisplayTextConverter
        {
            get { return _displayTextConverter; }
            set { _displayTextConverter = value; }
        }

        public object DisplayTextConverterParameter
        {
            get { return _displayTextConverterParameter; }
            set { _displayTextConverterParameter = value; }
        }

        #endregion
    }
}

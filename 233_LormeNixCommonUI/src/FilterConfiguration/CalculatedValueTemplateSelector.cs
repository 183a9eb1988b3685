/*
 * Chooses the cell template for a calculated-value column, building both candidates once in the
 * constructor from one CalculatedValueCellTemplateCreator.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Common.UI.FilterConfiguration
{
    internal class CalculatedValueTemplateSelector :  DataTemplateSelector
    {
        #region Private Members

        private readonly DataTemplate _cellTemplate;
        private readonly DataTemplate _readOnlyTemplate;

        #endregion

        #region Public Constructors

        public CalculatedValueTemplateSelector(CalculatedValueGridColumnData columnData)
        {
            var creator = new CalculatedValueCellTemplateCreator(columnData);
            _cellTemplate = creator.CreateCellTemplate();
            _readOnlyTemplate = creator.CreateReadOnlyTemplate();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Ignores item and container: boolean columns always get the read-only template, and every
        /// other column gets the cell template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return _readOnlyTemplate ?? _cellTemplate;
        }

        #endregion
    }
}

/*
 * Picks between an editable cell template and a read-only one, both built once in the constructor
 * from the column data, according to whether the grid view allows editing.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace LormeNix.Common.UI.FilterConfiguration
{
    internal class BusinessPropertyTemplateSelector : DataTemplateSelector
    {
        #region Fields

        private readonly DataTemplate _cellTemplate;

        private readonly DataTemplate _readOnlyTemplate;

        #endregion Fields

        #region Constructors

        public BusinessPropertyTemplateSelector(BusinessPropertyGridColumnData columnData, bool allowEditing=false, bool isUnbound = false)
        {
            var cellTemplateCreator = new BusinessPropertyCellTemplateCreator(columnData,allowEditing,isUnbound);
            _cellTemplate = cellTemplateCreator.CreateCellTemplate();
            _readOnlyTemplate = cellTemplateCreator.CreateReadOnlyTemplate();
        }

        #endregion Constructors

        #region Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Casts the item to EditGridCellData without a check; when editing is off and no
            // read-only template exists, it falls back to the editable template.
            return ((EditGridCellData)item).View.AllowEditing ? _cellTemplate : _readOnlyTemplate ?? _cellTemplate;
        }

        #endregion Methods
    }
}

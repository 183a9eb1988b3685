using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Behaviors;

namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// How a grid column shows and edits one business property: the bindings of its cells and
    /// the filters and checks its editors apply (see <see cref="BusinessPropertyGridColumnDataBase"/>).
    /// </summary>
    public interface IBusinessPropertyGridColumnData
    {
        BusinessPropertyMetadata Property { get; }

        Func<DateTime, bool> DateFilter { get; set; }

        IValueConverter DisplayTextConverter { get; set; }

        object DisplayTextConverterParameter { get; set; }

        Action<BulkGridUpdateRowFilter> CheckEditRowFilter { get; set; }

        Action<BulkGridUpdateRowFilter> TextEditRowFilter { get; set; }

        Action<BulkGridUpdateRowFilter> DateEditRowFilter { get; set; }

        Action<BulkGridUpdateRowFilter> LookUpEditRowFilter { get; set; }

        Action<BulkGridUpdateRowFilter> ComboBoxRowFilter { get; set; }

        bool AllowNullInput { get; set; }

        string CellValueBindingPath { get; }

        IMultiValueConverter CellEnabledConverter { get; }

        List<(string path, string source)> CellEnabledConverterBindings { get; }

        IMultiValueConverter LookUpItemsSourceConverter { get; }

        List<(string path, string source)> LookUpItemsSourceBindings { get; }

        ICommand LookUpOpeningCommand { get; }

        string LookUpOpeningCommandParameter { get; }

        ICommand DateEditGotFocusCommand { get; }

        string DateEditGotFocusCommandParameter { get; }

        string ForegroundColorBindingPath { get; }

        string BackgroundColorBindingPath { get; }

        string FontStyleBindingPath { get; }

        string FontWeightBindingPath { get; }

        string TextDecorationsBindingPath { get; }
    }
}

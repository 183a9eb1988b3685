// Stand-in for DevExpress.Xpf.ExpressionEditor (DevExpress.Xpf.ExpressionEditor.v22.1): the editor of
// an unbound column's expression, in its plain or auto-complete form, with the functions it offers.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.Xpf.Editors.ExpressionEditor;

namespace DevExpress.Xpf.ExpressionEditor
{
    /// <summary>An editor of an expression's text.</summary>
    public class ExpressionEditorControl : Control
    {
        public static readonly DependencyProperty ExpressionProperty =
            DependencyProperty.Register("Expression", typeof(string), typeof(ExpressionEditorControl), new PropertyMetadata(string.Empty));

        public string Expression
        {
            get { return (string)GetValue(ExpressionProperty); }
            set { SetValue(ExpressionProperty, value); }
        }
    }
}

namespace DevExpress.Xpf.Editors.ExpressionEditor
{
    public enum ExpressionEditorMode
    {
        Standard,
        AutoComplete,
    }

    /// <summary>What an auto-complete expression editor offers: its functions.</summary>
    public class AutoCompleteExpressionEditorContextWrapper
    {
        private static readonly string[] StandardFunctions =
        {
            "Iif", "IsNull", "IsNullOrEmpty", "Abs", "Round", "Floor", "Ceiling", "Min", "Max", "Concat", "Len", "Substring",
            "Upper", "Lower", "Trim", "Now", "Today", "AddDays", "AddMonths", "AddYears", "DateDiffDay", "DateDiffMonth",
            "DateDiffYear", "GetYear", "GetMonth", "GetDay",
        };

        public AutoCompleteExpressionEditorContextWrapper()
        {
            Functions = new ObservableCollection<FunctionInfo>(StandardFunctions.Select(name => new FunctionInfo(name)));
        }

        public ObservableCollection<FunctionInfo> Functions { get; }
    }

    /// <summary>An expression editor that completes what is typed.</summary>
    public class AutoCompleteExpressionEditorControl : DevExpress.Xpf.ExpressionEditor.ExpressionEditorControl
    {
        public AutoCompleteExpressionEditorContextWrapper Context { get; } = new AutoCompleteExpressionEditorContextWrapper();
    }
}

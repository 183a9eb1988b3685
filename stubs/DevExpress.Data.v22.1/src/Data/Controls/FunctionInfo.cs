// Stand-in for DevExpress.Data.Controls.ExpressionEditor.FunctionInfo (DevExpress.Data.v22.1): a
// function an expression editor offers, with the text it inserts.
namespace DevExpress.Data.Controls.ExpressionEditor
{
    public class FunctionInfo
    {
        public FunctionInfo(string name)
        {
            Name = name;
            DisplayName = name + "()";
            CaretOffset = 1;
        }

        public string Name { get; }

        /// <summary>The text inserted for the function.</summary>
        public string DisplayName { get; set; }

        /// <summary>How far back from the inserted text's end the caret goes.</summary>
        public int CaretOffset { get; set; }
    }
}

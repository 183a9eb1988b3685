using DevExpress.XtraEditors.Filtering;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Offers access to the DevExpress class ClauseNode, a condition of a filter control.
    /// </summary>
    public class LormeNixDevExClauseNode
    {
        private readonly ClauseNode _wrappedClauseNode;

        public LormeNixDevExClauseNode(ClauseNode wrapped)
        {
            _wrappedClauseNode = wrapped;
        }

        internal ClauseNode WrappedClauseNode => _wrappedClauseNode;

        /// <summary>
        /// The property the condition tests (its first operand).
        /// </summary>
        public LormeNixDevExOperandProperty FirstOperand => new LormeNixDevExOperandProperty(_wrappedClauseNode.FirstOperand);
    }
}

namespace LormeNix.Foundation.Validation
{
    public partial class BrokenRule
    {
        /// <summary>
        /// The message of the exception behind the rule's exception (the model import shows it
        /// when an import fails): the inner exception's message, else the exception's own; null
        /// when the rule carries no exception.
        /// </summary>
        public string InnerExceptionMessage
        {
            get { return Exception == null ? null : (Exception.InnerException ?? Exception).Message; }
        }
    }
}

using System.Collections.Generic;

namespace LormeNix.Foundation.Validation
{
    public partial class BrokenRule
    {
        /// <summary>
        /// A rule that one property of validatedObject breaks, with the parameters its message is
        /// formatted with.
        /// </summary>
        public BrokenRule(IValidateableObject validatedObject, string propertyName, string messageOrMessageId, IEnumerable<string> parameters)
            : this(messageOrMessageId, parameters, null)
        {
            ValidatedObject = validatedObject;
            PropertyName = propertyName;
        }
    }
}

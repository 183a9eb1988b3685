/*
 * A BrokenRule for group validation, holding a message or message id with optional error details
 * and passing null for the remaining base argument.
 */
using LormeNix.Foundation.Validation;

namespace LormeNix.ProjectManagement.BusinessLogic.Groups
{
    public class GroupsValidationBrokenRule : BrokenRule
    {
        public GroupsValidationBrokenRule(string messageOrMessageID)
            : base(messageOrMessageID, null, null)
        {
        }
        public GroupsValidationBrokenRule(string messageOrMessageID, string[] errorDetails)
            : base(messageOrMessageID, errorDetails, null)
        {
        }
    }
}

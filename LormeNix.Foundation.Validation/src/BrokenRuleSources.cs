using System;

namespace LormeNix.Foundation.Validation
{
    public partial class BrokenRule
    {
        /// <summary>A rule broken by an exception: its message, with the exception behind it.</summary>
        public BrokenRule(Exception exception) : this(exception.Message, null, exception)
        {
        }

        /// <summary>A rule that validatedObject breaks, with a message or the resource id of one.</summary>
        public BrokenRule(IValidateableObject validatedObject, string messageOrMessageId) : this(messageOrMessageId)
        {
            ValidatedObject = validatedObject;
        }

        /// <summary>The object the rule is reported for, if one was given.</summary>
        public IValidateableObject ValidatedObject { get; private set; }

        /// <summary>The entity the rule is reported for: the validated object.</summary>
        public IValidateableObject Entity
        {
            get => ValidatedObject;
            set => ValidatedObject = value;
        }
    }
}

namespace LormeNix.Foundation.Validation
{
    public partial class BrokenRule
    {
        /// <summary>A rule that one property of validatedObject breaks.</summary>
        public BrokenRule(IValidateableObject validatedObject, string propertyName, string messageOrMessageId)
            : this(validatedObject, messageOrMessageId)
        {
            PropertyName = propertyName;
        }

        /// <summary>The name of the property that breaks the rule, if one was given.</summary>
        public string PropertyName { get; set; }
    }
}

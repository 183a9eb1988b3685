using System.Collections.Generic;

namespace LormeNix.Reporting.View.Selectors
{
    /// <summary>
    /// Defines a simple name/value map. A collection used by ContextualTemplateSelector
    /// to hold a collection of template context string/template resource key pairs.
    /// </summary>
    public class DataTemplateMap : Dictionary<string, string>
    {
        /// <summary>
        /// The tildes keep this key from matching an ordinary item's ToString text.
        /// </summary>
        private const string _defaultTemplateContext = "~default~";

        /// <summary>
        /// Gets the Default Template context.
        /// </summary>
        /// <value>The default template context.</value>
        public static string DefaultTemplateContext
        {
            get { return _defaultTemplateContext; }
        }
    }
}

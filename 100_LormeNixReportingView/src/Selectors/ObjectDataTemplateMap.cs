/*
 * Maps type names to ObjectDataProvider entries for ContextualDataTemplateSelector, with one
 * reserved key for the fallback template.
 */
namespace LormeNix.Reporting.View.Selectors
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    #region [ Supporting class for context-based data template selector ]

    public class ObjectDataTemplateMap : Dictionary<string, object>
    {
        /// <summary>
        /// Key of the entry used when an item is null or its type name has no usable entry.
        /// </summary>
        private const string _defaultTemplateContext = "~default~";

        public static string DefaultTemplateContext
        {
            get
            {
                return _defaultTemplateContext;
            }
        }
    }
    #endregion
}

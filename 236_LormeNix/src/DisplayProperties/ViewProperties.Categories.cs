using System;
using System.Collections.Generic;

namespace LormeNix.DisplayProperties
{
    public partial class ViewProperties
    {
        private List<string> collapsedCategories = new List<string>();

        /// <summary>
        /// The property grid categories the user keeps collapsed, each as "properties type name|
        /// category label" (the main window's properties pane opens them collapsed).
        /// </summary>
        public List<string> CollapsedCategories
        {
            get { return collapsedCategories ?? (collapsedCategories = new List<string>()); }
            set { collapsedCategories = value ?? new List<string>(); }
        }

        /// <summary>
        /// Whether the category of the properties type is kept collapsed (labels compared without
        /// regard to case).
        /// </summary>
        public bool IsCategoryCollapsed(string propertiesTypeName, string category)
        {
            string key = CategoryKey(propertiesTypeName, category);
            return CollapsedCategories.Exists(c => string.Equals(c, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Keeps the category of the properties type collapsed, or no longer.
        /// </summary>
        public void SetCategoryCollapsed(string propertiesTypeName, string category, bool collapsed)
        {
            string key = CategoryKey(propertiesTypeName, category);
            CollapsedCategories.RemoveAll(c => string.Equals(c, key, StringComparison.OrdinalIgnoreCase));
            if (collapsed)
            {
                CollapsedCategories.Add(key);
            }
        }

        private static string CategoryKey(string propertiesTypeName, string category)
        {
            return (propertiesTypeName ?? string.Empty) + "|" + (category ?? string.Empty).Trim();
        }
    }
}

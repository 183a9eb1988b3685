using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.Engineering.DisplayProperties
{
    /// <summary>
    /// Groups configurable property settings under one category name with a sort hint.
    /// </summary>
    public class DisplayCategory
    {
        private string _categoryName;
        private List<IConfigurablePropertyDisplaySetting> _properties;
        private short _sortHint;

        /// <summary>
        /// The name of this category
        /// </summary>
        public string CategoryName
        {
            get
            {
                return _categoryName;
            }
        }

        /// <summary>
        /// The list of properties under this category
        /// </summary>
        public List<IConfigurablePropertyDisplaySetting> Properties => _properties;

        ///     <param name="categoryName">The name of this category</param>
        public DisplayCategory(string categoryName)
            : this(categoryName, -1)
        {
        }

        /// <summary>
        /// A category built without an order has a sort hint of -1.
        /// </summary>
        public short SortHint
        {
            get { return _sortHint; }
            set { _sortHint = value; }
        }

        /// <param name="categoryName">The name of this category</param>
        /// <param name="orderID">The order this category should appear in its parent grid.</param>   
        public DisplayCategory(string categoryName, short orderID)
        {
            _categoryName = categoryName;
            _properties = new List<IConfigurablePropertyDisplaySetting>();
            _sortHint = orderID;
        }

        /// <summary>
        /// Add a property to this category.
        /// </summary>
        /// <param name="property">The property</param>
        public void Add(IConfigurablePropertyDisplaySetting property)
        {
            _properties.Add(property);            
        }

        /// <summary>
        /// Add a property to this category and update it's fields with this category
        /// </summary>
        /// <param name="property">The property</param>
        public void AddAndUpdateProperty(IConfigurablePropertyDisplaySetting property)
        {
            _properties.Add(property);

            // Set the property's category and category sort hint, and place it
            // at the end of this category.
            property.SetCategory(CategoryName, _sortHint);
            // The sort order is the new count, so properties are numbered 1, 2, 3 in the order
            // they are added.
            property.SetSortOrder(_properties.Count);
        }
    }

}

/*
 * Marks an enum type with a product name, which DatasetInfo's single-argument constructor reads.
 */
using System;

namespace LormeNix.Foundation.Core
{
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false, Inherited = false)]
    public sealed class ProductNameAttribute : Attribute
    {
        private readonly string _productName;

        // Constructors ------------------------------------------------
        public ProductNameAttribute(string productName)
        {
            // The name is trimmed, so " Demo " is stored as "Demo". Null, empty or whitespace-only
            // input throws ArgumentNullException.
            _productName = (productName == null) ? null : productName.Trim();
            if (string.IsNullOrEmpty(_productName))
            {
                throw new ArgumentNullException("productName");
            }
        }

        // ProductName Property ----------------------------------------
        public string ProductName { get { return _productName; } }
    }
}

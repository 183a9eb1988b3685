/*
 * Identifies a dataset by a product name plus an enum member's integer value and name. One
 * constructor reads the product name from a ProductNameAttribute on the enum's type; the other
 * takes it as an argument. Equality and hashing use only the product name, ignoring case, and the
 * integer id.
 */
using System;
using System.Linq;

namespace LormeNix.Foundation.Core
{
    public sealed class DatasetInfo : IEquatable<DatasetInfo>
    {
        private readonly string _productName;
        private readonly int _id;
        private readonly string _name;
        public DatasetInfo(Enum @enum)
        {
            if (@enum == null) { throw new ArgumentNullException("enum"); }

            // The attribute is looked up on the enum type itself, not on the member, so every
            // member of one enum shares one product name.
            var attr = @enum.GetType().GetCustomAttributes(typeof(ProductNameAttribute), false).FirstOrDefault() as ProductNameAttribute;
            if (attr == null) { throw new ArgumentException("The '" + @enum.GetType().Name + "' enum must be decorated with a 'ProductNameAttribute' for this particular constructor."); }

            _productName = attr.ProductName;
            _id = Convert.ToInt32(@enum);
            // Enum.GetName returns null for a value that is not a named member, such as a combined
            // flags value, so Name may be null.
            _name = Enum.GetName(@enum.GetType(), @enum);
        }
        public DatasetInfo(string productName, Enum @enum)
        {
            if (string.IsNullOrWhiteSpace(productName)) { throw new ArgumentNullException("productName"); }
            if (@enum == null) { throw new ArgumentNullException("enum"); }

            _productName = productName;
            _id = Convert.ToInt32(@enum);
            _name = Enum.GetName(@enum.GetType(), @enum);
        }

        // Public Properties --------------------------------------------------
        public string ProductName { get { return _productName; } }
        public int Id { get { return _id; } }
        public string Name { get { return _name; } }

        // Equality Comparison Implementation ---------------------------------
        public bool Equals(DatasetInfo other) { return (other != null) && (other.Id == _id) && string.Equals(other.ProductName, _productName, StringComparison.InvariantCultureIgnoreCase); }
        public override bool Equals(object obj) { return Equals(obj as DatasetInfo); }
        public override int GetHashCode()
        {
            int hash = StringComparer.InvariantCultureIgnoreCase.GetHashCode(_productName);
            hash = ((hash << 5) + hash) ^ _id.GetHashCode();
            return hash;
        }
    }
}

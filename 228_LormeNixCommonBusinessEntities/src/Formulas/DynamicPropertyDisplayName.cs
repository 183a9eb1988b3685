using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Common.BusinessEntities.Formulas
{
    /// <summary>
    /// Defines the full name of a dynamic property.  This is commonly used when the property
    /// is to be shown in the formula editor UI.
    /// </summary>
    [Serializable]
    public sealed class DynamicPropertyDisplayName : IEquatable<DynamicPropertyDisplayName>
    {
        private string _fullyQualifiedName;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicPropertyDisplayName"/> class.
        /// </summary>
        /// <param name="fullyQualifiedName">
        /// The fully qualified name of the item.  This is a string containing the name of the
        /// object (column), followed by a period, followed by the actual property name.  Any
        /// combination of case, white space, and names may be used, so long as the string
        /// contains at least one non-whitespace character other than the period, as expected by
        /// the object and property names checking that occurs in this constructor.  Parts of the
        /// provided name that are entirely whitespace will be removed.
        /// </param>
        public DynamicPropertyDisplayName(string fullyQualifiedName)
        {
            // Rejects null, empty, and strings made only of periods and whitespace, such as ". .".
            if (!ValidateName(fullyQualifiedName))
                throw new ArgumentException("The name must contain at least one non-whitespace character other than the period.", "fullyQualifiedName");

            // Remove the parts of the name that are entirely white space.
            _fullyQualifiedName = StandardizeName(fullyQualifiedName);
        }

        #endregion

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as DynamicPropertyDisplayName);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Case-sensitive: "Obj.Len" and "obj.len" are different names and hash differently.
            return FullyQualifiedName.GetHashCode();
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return FullyQualifiedName;
        }

        /// <inheritdoc/>
        public bool Equals(DynamicPropertyDisplayName other)
        {
            if (other == null)
                return false;

            if ((object)other == (object)this)
                return true;

            if (!FullyQualifiedName.Equals(other.FullyQualifiedName))
                return false;

            return true;
        }

        #region Public Properties
        /// <summary>
        /// Gets the fully qualified name of the dynamic property.
        /// </summary>
        public string FullyQualifiedName
        {
            get { return _fullyQualifiedName; }
        }
        #endregion

        /// <summary>
        /// Splits up the name.
        /// </summary>
        public IEnumerable<string> SplitName()
        {
            return SplitName(FullyQualifiedName);
        }

        #region Private Methods

        private static bool ValidateName(string fullyQualifiedName)
        {
            if (string.IsNullOrEmpty(fullyQualifiedName))
                return false;
            foreach (char temporary in fullyQualifiedName)
            {
                var c = temporary;

                // One ordinary character is enough; the name does not have to be well formed
                // otherwise.
                if (!c.Equals('.') && !char.IsWhiteSpace(c))
                    return true;
            }
            return false;
        }

        private static IEnumerable<string> SplitName(string fullyQualifiedName)
        {
            // Splitting on '.' yields empty segments for leading, trailing or doubled periods;
            // StandardizeName removes them.
            return fullyQualifiedName.Split(new[] { '.' });
        }

        private static string StandardizeName(string fullyQualifiedName)
        {
            IEnumerable<string> names = SplitName(fullyQualifiedName);
            // Segments are dropped only if wholly whitespace, and inner spaces are kept: " A . B
            // ..C" becomes " A . B .C".
            return string.Join(".", names.Where(name => !string.IsNullOrWhiteSpace(name)));
        }

        #endregion
    }
}

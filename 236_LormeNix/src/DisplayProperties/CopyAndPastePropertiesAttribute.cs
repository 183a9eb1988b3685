using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// Specify if a type can be copy and pasted or not
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class CopyAndPastePropertiesAttribute : Attribute
    {
        /// <summary>
        /// Copy and paste stays off unless it is set to true.
        /// </summary>
        private bool canCopyAndPasteProperties;

        /// <summary>
        /// We can copy and paste properties
        /// </summary>
        public bool CanCopyAndPasteProperties
        {
            get { return canCopyAndPasteProperties; }
            set { canCopyAndPasteProperties = value; }
        }

        /// <summary>
        /// Create an attribute with copy and paste turned off
        /// </summary>
        public CopyAndPastePropertiesAttribute()
        {
        }


        /// <summary>
        /// Create an attribute that specifies a type that can copy and paste
        /// </summary>
        public CopyAndPastePropertiesAttribute(bool canCopyAndPaste)
        {
            // Inherited is false, so derived types must carry their own attribute.
            canCopyAndPasteProperties = canCopyAndPaste;
        }
    }
}

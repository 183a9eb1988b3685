using System;
using System.Linq;

namespace LormeNix.Materials.Common
{
    /// <summary>
    ///  These are global manufacturer GUIDs from the form table. 
    /// </summary>
    public static class ManufacturerIds
    {
        /// <summary>
        /// Guid for the Simpson Manufacturer in the form table.
        /// </summary>
        public static Guid SimpsonId
        {
            get
            {
                // The GUID is rebuilt from this fixed string on every read, so all reads compare
                // equal. Changing the text changes the identity that stored manufacturer
                // references match against.
                return new Guid("231D4B35-D439-46E1-BE8E-D6457BE37B22");
            }
        }

        /// <summary>
        /// Guid for the BRAVERIASimpson brand in the form table
        /// </summary>
        public static Guid BRAVERIASimpsonId
        {
            get
            {
                return new Guid("06C8E0F7-B28D-1011-8AE6-C0CB38ADE558");
            }
        }
    }
}

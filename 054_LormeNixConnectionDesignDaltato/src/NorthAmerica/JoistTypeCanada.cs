/*
 * Named accessors for Canada-specific members of the platform's JoistType enum. Each getter
 * resolves its value by member name through EnumPlatformHelper on every read rather than caching
 * it.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class JoistTypeCanada
    {
        #region Public Methods and Operators

        public static System.Enum GlulamSPF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "GlulamSPF"); }
        }

        public static System.Enum LVL_SPF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "LVL_SPF"); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The IJoistDF names here are the same strings JoistTypeUS passes, so both classes look up
        /// the same JoistType members for these entries. Values come back as System.Enum, so
        /// compare them with IsEqual rather than ==.
        /// </summary>
        public static System.Enum IJoistDF1125
        {
            get
            {
                return EnumPlatformHelper.GetEnumValue("JoistType", "IJoistDF1125");
            }
        }

        public static System.Enum IJoistDF1250
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "IJoistDF1250"); }
        }

        public static System.Enum IJoistDF1313
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "IJoistDF1313"); }
        }

        public static System.Enum IJoistDF1375
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "IJoistDF1375"); }
        }

        public static System.Enum IJoistDF1500
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "IJoistDF1500"); }
        }

        public static System.Enum IJoistSPF1500
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "IJoistSPF1500"); }
        }
        #endregion
    }
}

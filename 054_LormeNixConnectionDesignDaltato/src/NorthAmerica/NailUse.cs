/*
 * Named accessors for members of the platform's NailUse enum, each looked up by name through
 * EnumPlatformHelper on every read. Results are System.Enum, so compare them with IsEqual rather
 * than ==.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class NailUse
    {
        #region Public Methods and Operators

        public static System.Enum None
        {
            get { return EnumPlatformHelper.GetEnumValue("NailUse", "None"); }
        }

        public static System.Enum Header
        {
            get { return EnumPlatformHelper.GetEnumValue("NailUse", "Header"); }
        }

        public static System.Enum Joist
        {
            get { return EnumPlatformHelper.GetEnumValue("NailUse", "Joist"); }
        }

        public static System.Enum TF
        {
            get { return EnumPlatformHelper.GetEnumValue("NailUse", "TF"); }
        }

        #endregion
    }
}

/*
 * Named accessors for members of the platform's SkewType enum. Each property resolves its value by
 * member name through EnumPlatformHelper on every access, returning it as System.Enum.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class SkewType
    {
        #region Public Methods and Operators

        public static System.Enum None
        {
            get { return EnumPlatformHelper.GetEnumValue("SkewType", "None"); }
        }

        public static System.Enum Left
        {
            get { return EnumPlatformHelper.GetEnumValue("SkewType", "Left"); }
        }

        public static System.Enum Right
        {
            get { return EnumPlatformHelper.GetEnumValue("SkewType", "Right"); }
        }

        #endregion
    }
}

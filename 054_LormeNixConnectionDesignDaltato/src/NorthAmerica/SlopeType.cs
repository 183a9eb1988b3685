/*
 * Named accessors for members of the platform's SlopeType enum. Each property resolves its value
 * by member name through EnumPlatformHelper on every access, returning it as System.Enum.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class SlopeType
    {
        #region Public Methods and Operators

        public static System.Enum None
        {
            get { return EnumPlatformHelper.GetEnumValue("SlopeType", "None"); }
        }

        public static System.Enum Up
        {
            get { return EnumPlatformHelper.GetEnumValue("SlopeType", "Up"); }
        }

        public static System.Enum Down
        {
            get { return EnumPlatformHelper.GetEnumValue("SlopeType", "Down"); }
        }

        #endregion
    }
}

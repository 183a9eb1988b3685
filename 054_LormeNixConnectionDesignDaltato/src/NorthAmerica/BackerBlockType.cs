/*
 * Exposes the Yes and No members of the platform's BackBlock enum, looked up by name through
 * EnumPlatformHelper on each access.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class BackerBlockType
    {
        #region Public Methods and Operators
        public static System.Enum Yes { get { return EnumPlatformHelper.GetEnumValue("BackBlock", "Yes"); } }
        public static System.Enum No { get { return EnumPlatformHelper.GetEnumValue("BackBlock", "No"); } }
        #endregion
    }
}

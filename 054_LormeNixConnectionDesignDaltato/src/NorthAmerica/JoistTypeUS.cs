/*
 * Named accessors for US-specific JoistType members, each resolved by name through
 * EnumPlatformHelper on every read. The five IJoistDF entries pass the same member names as
 * JoistTypeCanada, and StructuralSteel appears only here.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class JoistTypeUS
    {
        #region Public Methods and Operators

        public static System.Enum IJoistDF1125
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "IJoistDF1125"); }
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

        public static System.Enum StructuralSteel
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "StructuralSteel"); }
        }
        #endregion
    }
}

/*
 * Named accessors for the JoistType members shared across North America, covering sawn lumber,
 * trusses, engineered wood, masonry and concrete. Each getter passes the enum name and a member
 * name to EnumPlatformHelper on every access, so these strings must match the platform enum's
 * member names exactly.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class JoistTypeNA
    {
        #region Public Methods and Operators

        /// <summary>
        /// Values are boxed as System.Enum, so the == operator compares references. Use the IsEqual
        /// extension instead, which checks the runtime type and then calls CompareTo.
        /// </summary>
        public static System.Enum None
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "None"); }
        }

        public static System.Enum SawnDF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "SawnDF"); }
        }

        public static System.Enum SawnHF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "SawnHF"); }
        }

        public static System.Enum SawnSP
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "SawnSP"); }
        }

        public static System.Enum SawnSPF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "SawnSPF"); }
        }

        public static System.Enum TrussDF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "TrussDF"); }
        }

        public static System.Enum TrussHF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "TrussHF"); }
        }

        public static System.Enum TrussSP
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "TrussSP"); }
        }

        public static System.Enum TrussSPF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "TrussSPF"); }
        }

        public static System.Enum GlulamDFSP
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "GlulamDFSP"); }
        }

        public static System.Enum LSL
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "LSL"); }
        }

        public static System.Enum LVL_DFSP
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "LVL_DFSP"); }
        }

        public static System.Enum PSL
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "PSL"); }
        }

        public static System.Enum Masonry
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "Masonry"); }
        }

        public static System.Enum TrussLVL_DF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "TrussLVL_DF"); }
        }

        public static System.Enum TrussLVL_SF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "TrussLVL_SF"); }
        }

        public static System.Enum Concrete
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "Concrete"); }
        }

        /// <summary>
        /// FloorTrussDF and FloorTrussSPF are looked up under member names distinct from TrussDF
        /// and TrussSPF, so a check against one set does not match the other.
        /// </summary>
        public static System.Enum FloorTrussDF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "FloorTrussDF"); }
        }

        public static System.Enum FloorTrussSPF
        {
            get { return EnumPlatformHelper.GetEnumValue("JoistType", "FloorTrussSPF"); }
        }

        #endregion
    }
}

/*
 * Holds the string keys that the ExternalUnit attributes in UnitOutput use to give each output a
 * size class of unit. They cover the general Tiny to ExtraLarge scale plus the Specialized keys
 * for particular quantities.
 */
namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Each value spells its own member name. The members are const because attribute arguments
    /// must be compile-time constants, and a const value is copied into every assembly that uses
    /// it, so changing a string means rebuilding those callers.
    /// </summary>
    public static class StandardExternalUnits
    {
        public const string Default = "Default";
     
        public const string Tiny = "Tiny";

        public const string Small = "Small";

        public const string Medium = "Medium";

        public const string Large = "Large";
        
        public const string ExtraLarge = "ExtraLarge";

        public static class Specialized
        {
            public const string LengthSpecial = "LengthSpecial";

            public const string LengthExtra001 = "LengthExtra001";

            public const string LengthExtra002 = "LengthExtra002";

            public const string DistanceSmall = "DistanceSmall";

            public const string DistanceLarge = "DistanceLarge";

            public const string AngleRegular = "AngleRegular";
         
            public const string AngleSpecial = "AngleSpecial";

            public const string ForceMass = "ForceMass";

            public const string PressureExtra001 = "PressureExtra001";
            
            public const string PressureExtra002 = "PressureExtra002";
            
            public const string PressureExtra003 = "PressureExtra003";

            public const string VolumeExtra001 = "VolumeExtra001";

            public const string VolumeSpecial = "VolumeSpecial";

            public const string FlexuralRigidity = "FlexuralRigidity";
        }
    }
}

/*
 * Named accessors for members of the platform's NoteType enum, each resolved by member name
 * through EnumPlatformHelper whenever it is read.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class NoteType
    {
        #region Public Methods and Operators

        public static System.Enum None
        {
            get { return EnumPlatformHelper.GetEnumValue("NoteType", "None"); }
        }

        public static System.Enum WebStiffenerRequired
        {
            get { return EnumPlatformHelper.GetEnumValue("NoteType", "WebStiffenerRequired"); }
        }

        #endregion
    }
}

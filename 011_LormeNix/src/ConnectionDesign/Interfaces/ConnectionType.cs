/*
 * Integer codes for connection types, where Unknown (-1) is kept apart from None (0).
 */
namespace LormeNix.ConnectionDesign.Interfaces
{
    public static partial class ConnectionType
    {
        public const int Unknown = -1;
        public const int None = 0;
        public const int Butt = 1;
        public const int Cross = 2;
    }
}

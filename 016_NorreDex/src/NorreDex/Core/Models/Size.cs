/*
 * Plain record of one member size. The constructor copies its ten arguments straight into public
 * fields, and the SIZE_FLAG_ constants are single-bit masks for testing flag with bitwise AND.
 */
namespace NorreDex.Core.Models
{
    /// <summary>
    /// Defines wood, steel and structural elements disposable
    /// to connect with a hanger.
    /// </summary>
    public class Size
    {
        public const int SIZE_FLAG_NOTF = 0x0001;
        public const int SIZE_FLAG_HEADER = 0x0002;
        public const int SIZE_FLAG_JOIST = 0x0004;
        public const int SIZE_FLAG_DOUBLE = 0x0008;
        public const int SIZE_FLAG_TRIPLE = 0x0010;
        public const int SIZE_FLAG_QUAD = 0x0020;
        public const int SIZE_FLAG_CHORD2 = 0x0040;
        public const int SIZE_FLAG_DRY = 0x0080;
        public const int SIZE_FLAG_CCB = 0x0100;
        public const int SIZE_FLAG_CCC = 0x0200;
        public const int SIZE_FLAG_MS = 0x0400;
        public const int SIZE_FLAG_CBC = 0x0800;
        public const int SIZE_FLAG_HDC = 0x1000;
        public const int SIZE_FLAG_LGR = 0x2000;
        public const int SIZE_FLAG_NAILER = 0x4000;
        public const int SIZE_FLAG_HCA = 0x8000;
        /// <summary>
        /// The highest mask, 0x10000, needs a seventeenth bit, which a ushort cannot hold; the uint
        /// flag field can.
        /// </summary>
        public const int SIZE_FLAG_PENT = 0x10000;

        /// <summary>
        /// No checks are made, so hMin above hMax or wMin above wMax is stored as given.
        /// </summary>
        public Size(ushort w,
                    ushort h,
                    ushort ndsw,
                    ushort ndsh,
                    ushort hMin,
                    ushort hMax,
                    ushort wMin,
                    ushort wMax,
                    SSTHGR_MATL type,
                    uint flag)
        {
            this.w = w;
            this.h = h;
            this.ndsw = ndsw;
            this.ndsh = ndsh;
            this.hMin = hMin;
            this.hMax = hMax;
            this.wMin = wMin;
            this.wMax = wMax;
            this.type = type;
            this.flag = flag;
        }

        public ushort w;
        public ushort h;
        public ushort ndsw;
        public ushort ndsh;
        public ushort hMin;
        public ushort hMax;
        public ushort wMin;
        public ushort wMax;
        /// <summary>
        /// Uses the same SSTHGR_MATL enum that Load and TrussLoad collect in their material sets.
        /// </summary>
        public SSTHGR_MATL type;
        public uint flag;
    }
}

/*
 * Describes one connector record as public, mutable fields grouped by the hip, jack, bc and king
 * prefixes, plus two static lookups that turn a numeric index into a product name. The array
 * fields are created at construction with fixed lengths, so every new Truss has its own zeroed
 * arrays. Each lookup covers one region with its own contiguous range of indexes. Each returns an
 * empty string for any index without a case, so an index only has meaning together with the table
 * for the matching region.
 */
using GalraRen.Enums;

namespace NorreDex.Core.Models
{
    public class Truss
    {
        /// <summary>
        /// Stored as a 16-bit unsigned number (0–65535), not as text.
        /// </summary>
        public ushort name;
        /// <summary>
        /// A 64-bit unsigned field, unlike the narrower byte and ushort fields around it.
        /// </summary>
        public ulong materialType;
        /// <summary>
        /// A byte, so values run from 0 to 255.
        /// </summary>
        public byte configType;
        public ushort h;
        public ushort effH;
        public byte flag;
        public ushort catNo;
        public ushort ici;
        
        /// <summary>
        /// The hip values are independent public fields, and this class enforces no relation
        /// between a min field and its matching max field.
        /// </summary>
        public ushort hipWidth;
        public ushort hipMinHeight;
        public ushort hipMaxHeight;
        public byte hipMinSlope;
        public byte hipMaxSlope;
        public byte hipMinSkew;
        public byte hipMaxSkew;
        /// <summary>
        /// The four elements start at zero, and indexes 0 to 3 are the only valid ones on a freshly
        /// constructed Truss.
        /// </summary>
        public ushort[] hipLoad = new ushort[4];  // normal load, special load 1, special load 2, Special Load 3
        /// <summary>
        /// Two ushort fields declared on one line; each starts at zero like the other numeric
        /// fields.
        /// </summary>
        public ushort hipUplift133, hipUplift160;
        public byte hipNailQty;
        /// <summary>
        /// Nail types use the DALTATO_NAIL enum from GalraRen.Enums rather than a raw number, as
        /// does the jack nail type below.
        /// </summary>
        public DALTATO_NAIL hipNailType;
        /// <summary>
        /// The jack group repeats the hip layout of width, height range, slope range, four loads,
        /// two uplift values, nail count and nail type, but has no skew fields.
        /// </summary>
        public ushort jackWidth;
        public ushort jackMinHeight;
        public ushort jackMaxHeight;
        public byte jackMinSlope;
        public byte jackMaxSlope;
        /// <summary>
        /// Created with its own four-element array, kept separate from hipLoad, so changing one
        /// never touches the other.
        /// </summary>
        public ushort[] jackLoad = new ushort[4];  // normal load, special load 1, special load 2, Special Load 3
        public ushort jackUplift133, jackUplift160;
        public byte jackNailQty;
        public DALTATO_NAIL jackNailType;
        /// <summary>
        /// The bc group has only width and height ranges plus per-dimension nail data, with no
        /// load, uplift or slope fields.
        /// </summary>
        public ushort bcMinWidth;
        public ushort bcMaxWidth;
        public ushort bcMinHeight;
        public ushort bcMaxHeight;
        /// <summary>
        /// Both bc arrays have length two, so the same index reads the count from this array and
        /// the type from the next.
        /// </summary>
        public byte[] bcNailQty = new byte[2];  // (width / height)
        public DALTATO_NAIL[] bcNailType = new DALTATO_NAIL[2];  // (width / height)
        /// <summary>
        /// The king group has only width and height ranges, with no nail or load data.
        /// </summary>
        public ushort kingMinWidth;
        public ushort kingMaxWidth;
        public ushort kingMinHeight;
        public ushort kingMaxHeight;
        public ushort b;

        /// <summary>
        /// Maps an index to a name through a switch with one case for each value from 0 to 67, 68
        /// names in all. For example, GetNameUS(43) returns "THGB2" and GetNameUS(0) returns
        /// "LTHMA". The parameter is a ushort, so callers may pass any value up to 65535. Most of
        /// that range has no case and ends at the fallback below.
        /// </summary>
        public static string GetNameUS(ushort index)
        {
            switch (index)
            {
                case 0:
                    return "LTHMA";
                case 1:
                    return "C17242";
                case 2:
                    return "LTHJA26";
                case 3:
                    return "C17246";
                case 4:
                    return "THJA26";
                case 5:
                    return "C17247";
                case 6:
                    return "MTHMQ-SDS3";
                case 7:
                    return "C17248X";
                case 8:
                    return "MTHMQ-2-SDS3";
                case 9:
                    return "HTHMQ-SDS";
                case 10:
                    return "C17258X";
                case 11:
                    return "HTHMQ-2-SDS";
                case 12:
                    return "HTHMQN-SDS";
                case 13:
                    return "HTHMQN-2-SDS";
                case 14:
                    return "HTHMQR-SDS";
                case 15:
                    return "HTHMQL-SDS";
                case 16:
                    return "HTHMQR-2-SDS";
                case 17:
                    return "HTHMQL-2-SDS";
                case 18:
                    return "THJU26";
                case 19:
                    return "C17243";
                case 20:
                    return "THJU26-W";
                case 21:
                    return "THJU26X W1=6-3/8";
                case 22:
                    return "TJC37";
                case 23:
                    return "C17244X";
                case 24:
                    return "TJC57";
                case 25:
                    return "THGQ2-SDS3";
                case 26:
                    return "C17251X";
                case 27:
                    return "THGQH2-SDS3";
                case 28:
                    return "THGQH2X-SDS3";
                case 29:
                    return "THGQ3-SDS4.5";
                case 30:
                    return "THGQH3-SDS4.5";
                case 31:
                    return "THGQH3X-SDS4.5";
                case 32:
                    return "THGQH4-SDS6";
                case 33:
                    return "THGQH4X-SDS6";
                case 34:
                    return "THGQ3.62-SDS";
                case 35:
                    return "THGQH3.62-SDS";
                case 36:
                    return "THGQ5.50-SDS";
                case 37:
                    return "THGQH5.50-SDS";
                case 38:
                    return "THGQH7.25-SDS";
                case 39:
                    return "HTHGQ2-SDS";
                case 40:
                    return "HTHGQ3-SDS";
                case 41:
                    return "HTHGQ4-SDS";
                case 42:
                    return "HTHGQ5-SDS";
                case 43:
                    return "THGB2";
                case 44:
                    return "C17256X";
                case 45:
                    return "THGBH2";
                case 46:
                    return "THGB3";
                case 47:
                    return "THGBH3";
                case 48:
                    return "THGBH4";
                case 49:
                    return "THGW3-3";
                case 50:
                    return "THGW3-4";
                case 51:
                    return "THGW4-3";
                case 52:
                    return "THGW4-4";
                case 53:
                    return "THGBV3.62/11";
                case 54:
                    return "C17254X";
                case 55:
                    return "THGBV3.62/9";
                case 56:
                    return "THGBHV3.62/11";
                case 57:
                    return "THGBHV3.62/9";
                case 58:
                    return "THGBV5.50/11";
                case 59:
                    return "THGBV5.50/9";
                case 60:
                    return "THGBHV5.50/11";
                case 61:
                    return "THGBHV5.50/9";
                case 62:
                    return "THGBHV7.25/11";
                case 63:
                    return "THGBHV7.25/9";
                case 64:
                    return "THGWV5.50/11";
                case 65:
                    return "THGWV5.50/9";
                case 66:
                    return "THGWV7.25/11";
                case 67:
                    return "THGWV7.25/9";
            }

            // Any index above 67 returns an empty string, not an exception, so callers cannot tell
            // an unknown index from a missing name.
            return "";
        }
        /// <summary>
        /// Maps an index to a name for the CA table, with cases from 0 to 76, 77 names in all. The
        /// order differs from the US table. For example, index 0 gives "THGB2" here but "LTHMA" in
        /// GetNameUS, and "THGB2" sits at 43 there. Some names exist in only one table: the CGH
        /// entries at 26 to 34 appear only here, and "LTHMA" appears only in the US table. An index
        /// taken from one table must not be read through the other.
        /// </summary>
        public static string GetNameCA(ushort index)
        {
            switch (index)
            {
                case 0:
                    return "THGB2";
                case 1:
                    return "CDN15170";
                case 2:
                    return "THGB3";
                case 3:
                    return "THGBH2";
                case 4:
                    return "THJU26";
                case 5:
                    return "CDN15161";
                case 6:
                    return "THJU26-W";
                case 7:
                    return "THGBH3";
                case 8:
                    return "THJU26X W1=6-3/8";
                case 9:
                    return "CDN15234";
                case 10:
                    return "THGBH4";
                case 11:
                    return "THGQH2X-SDS3";
                case 12:
                    return "CDN15239";
                case 13:
                    return "THGQH3X-SDS4.5";
                case 14:
                    return "THGQH4X-SDS6";
                case 15:
                    return "THGW3-3";
                case 16:
                    return "THGW3-4";
                case 17:
                    return "THGW4-3";
                case 18:
                    return "THGW4-4";
                case 19:
                    return "LTHJA26";
                case 20:
                    return "CDN15162";
                case 21:
                    return "THJA26";
                case 22:
                    return "MTHMQ-SDS3";
                case 23:
                    return "CDN15165";
                case 24:
                    return "MTHMQ-2-SDS3";
                case 25:
                    return "CDN15163";
                case 26:
                    // Indexes 26 through 34 form the CGH run, which has no counterpart anywhere in
                    // the US table.
                    return "CGH5.5S-S";
                case 27:
                    return "CDN15166";
                case 28:
                    return "CGH5.5S-D";
                case 29:
                    return "CGH5.5D-S";
                case 30:
                    return "CGH5.5D-D";
                case 31:
                    return "CGH7S-S";
                case 32:
                    return "CGH7S-D";
                case 33:
                    return "CGH7D-S";
                case 34:
                    return "CGH7D-D";
                case 35:
                    return "THGQ2-SDS3";
                case 36:
                    return "CDN15168X";
                case 37:
                    return "THGQ3-SDS4.5";
                case 38:
                    return "THGQH2-SDS3";
                case 39:
                    return "THGQH3-SDS4.5";
                case 40:
                    return "THGQH4-SDS6";
                case 41:
                    return "TJC37";
                case 42:
                    return "THGBV3.62/9";
                case 43:
                    return "CDN15171";
                case 44:
                    return "THGBV3.62/11";
                case 45:
                    return "THGBV5.50/9";
                case 46:
                    return "THGBV5.50/11";
                case 47:
                    return "THGBHV3.62/9";
                case 48:
                    return "THGBHV3.62/11";
                case 49:
                    return "THGBHV5.50/9";
                case 50:
                    return "THGBHV5.50/11";
                case 51:
                    return "THGBHV7.25/9";
                case 52:
                    return "THGBHV7.25/11";
                case 53:
                    return "THGWV5.50/9";
                case 54:
                    return "THGWV5.50/11";
                case 55:
                    return "THGWV7.25/9";
                case 56:
                    return "THGWV7.25/11";
                case 57:
                    return "HTHGQ2-SDS";
                case 58:
                    return "HTHGQ3-SDS";
                case 59:
                    return "HTHGQ4-SDS";
                case 60:
                    return "HTHGQ5-SDS";
                case 61:
                    return "THGQ3.62-SDS";
                case 62:
                    return "CDN15168";
                case 63:
                    return "THGQH3.62-SDS";
                case 64:
                    return "THGQ5.50-SDS";
                case 65:
                    return "THGQH5.50-SDS";
                case 66:
                    return "THGQH7.25-SDS";
                case 67:
                    return "HTHMQ-SDS";
                case 68:
                    return "CDN15164X";
                case 69:
                    return "HTHMQ-2-SDS";
                case 70:
                    return "HTHMQN-SDS";
                case 71:
                    return "HTHMQN-2-SDS";
                case 72:
                    return "HTHMQR-SDS";
                case 73:
                    return "HTHMQL-SDS";
                case 74:
                    return "HTHMQR-2-SDS";
                case 75:
                    return "HTHMQL-2-SDS";
                case 76:
                    return "TJC57";
            }

            // Any index above 76 returns an empty string, as in the US lookup.
            return "";
        }
    }
}

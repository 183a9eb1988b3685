/*
 * A single load row for a hanger model. The constructor copies each argument into a public field
 * without checking ranges or nulls, and HangerModel keeps a list of these rows in its Loads
 * property. The bit masks are constants here so callers can test the packed nailer, flag and extf
 * fields with bitwise AND; the type does not interpret those fields itself.
 */
using GalraRen.Enums;
using System.Collections.Generic;

namespace NorreDex.Core.Models
{
    public class Load
    {
        /// <summary>
        /// Distinct single-bit masks for the nailer byte, so several can be set at once. For
        /// example, nailer = 1 | 8 = 9 has LOAD_NAILER_NDF and LOAD_NAILER_NSF set, and (nailer
        /// &amp; LOAD_NAILER_NHF) is zero.
        /// </summary>
        public const byte LOAD_NAILER_NDF = 1;
        public const byte LOAD_NAILER_NHF = 2;
        public const byte LOAD_NAILER_NLS = 4;
        public const byte LOAD_NAILER_NSF = 8;
        public const byte LOAD_NAILER_NSP = 16;

        /// <summary>
        /// Single-bit masks for the flag field. Bit 0x0080 has no constant, so the named bits run
        /// from 0x0001 to 0x0040 and from 0x0100 to 0x0400.
        /// </summary>
        public const ushort LOAD_FLAG_TYPEC = 0x0001;
        public const ushort LOAD_FLAG_TYPECWP = 0x0002;
        public const ushort LOAD_FLAG_TYPEPT = 0x0004;
        public const ushort LOAD_FLAG_NOPENREDUP = 0x0008;
        public const ushort LOAD_FLAG_IJOISTWSR = 0x0010;
        public const ushort LOAD_FLAG_IJOISTNA = 0x0020;
        public const ushort LOAD_FLAG_IJOISTNOI = 0x0040;
        public const ushort LOAD_FLAG_JDF = 0x0100;
        public const ushort LOAD_FLAG_NOPENREDDN = 0x0200;
        public const ushort LOAD_FLAG_JSPF = 0x0400;

        /// <summary>
        /// LOAD_EXTF is zero, so extf &amp; LOAD_EXTF is always zero. It can only be matched by
        /// comparing extf == LOAD_EXTF, which holds when no other bit is set.
        /// </summary>
        public const ushort LOAD_EXTF = 0x0000;
        public const ushort LOAD_EXTF_00 = 0x0001;
        public const ushort LOAD_EXTF_71 = 0x0002;
        public const ushort LOAD_EXTF_88 = 0x0004;
        public const ushort LOAD_EXTF_90 = 0x0008;
        public const ushort LOAD_EXTF_LSL15_00 = 0x0010;
        public const ushort LOAD_EXTF_LSL15_88 = 0x0020;
        public const ushort LOAD_EXTF_LSL15_90 = 0x0040;
        public const ushort LOAD_EXTF_LVL15_00 = 0x0100;
        public const ushort LOAD_EXTF_LVL15_88 = 0x0200;
        public const ushort LOAD_EXTF_LVL15_90 = 0x0400;

        /// <summary>
        /// Field initializers run before this body. The default empty set and four-element array
        /// are therefore replaced by whatever the caller passes, null included.
        /// </summary>
        public Load(int ID,
                    ushort ici,
                    HashSet<SSTHGR_MATL> hMat,
                    ushort extf,
                    ushort hdrxmin,
                    ushort hdrxmax,
                    uint hdrymin,
                    uint hdrymax,
                    byte tfNailQty,
                    DALTATO_NAIL tfNailType,
                    byte fNailQty,
                    DALTATO_NAIL fNailType,
                    byte jNailQty,
                    DALTATO_NAIL jNailType,
                    ushort jBrg,
                    float jNailStl,
                    byte jNailWd,
                    ushort upliftStd,
                    ushort upliftMax,
                    ushort testUp,
                    ushort up100,
                    ushort flag,
                    ushort hiJoistHole,
                    byte nailer,
                    string catalog,
                    ushort[] load)
        {
            this.ID = ID;
            this.ici = ici;
            this.hMat = hMat;
            this.extf = extf;
            this.hdrxmin = hdrxmin;
            this.hdrxmax = hdrxmax;
            this.hdrymin = hdrymin;
            this.hdrymax = hdrymax;
            this.tfNailQty = tfNailQty;
            this.tfNailType = tfNailType;
            // The f-prefixed arguments are stored in the hNailQty and hNailType fields.
            this.hNailQty = fNailQty;
            this.hNailType = fNailType;
            this.jNailQty = jNailQty;
            this.jNailType = jNailType;
            this.jBrg = jBrg;
            this.jNailStl = jNailStl;
            this.jNailWd = jNailWd;
            this.upliftStd = upliftStd;
            this.upliftMax = upliftMax;
            this.testUp = testUp;
            this.up100 = up100;
            this.flag = flag;
            this.hiJoistHole = hiJoistHole;
            this.nailer = nailer;
            this.catalog = catalog;
            this.load = load;
        }

        public int ID;
        public ushort ici;

        /// <summary>
        /// The constructor stores the caller's set itself, not a copy, so adding to it later
        /// through either reference changes both.
        /// </summary>
        public HashSet<SSTHGR_MATL> hMat = new HashSet<SSTHGR_MATL>();
        public ushort extf;
        /// <summary>
        /// Header X-Min. (Min Width)
        /// </summary>
        public ushort hdrxmin;
        /// <summary>
        /// Header X-Max. (Max Width)
        /// </summary>
        public ushort hdrxmax;
        /// <summary>
        /// Header Y-Min. (Min Height)
        /// </summary>
        public uint hdrymin;
        /// <summary>
        /// Header Y-Max. (Max Height)
        /// </summary>
        public uint hdrymax;
        public byte tfNailQty;
        public DALTATO_NAIL tfNailType;
        /// <summary>
        /// Head Nail Quantity.
        /// </summary>
        public byte hNailQty;
        /// <summary>
        /// Head Nail type.
        /// </summary>
        public DALTATO_NAIL hNailType;
        /// <summary>
        /// Joist Nail Quantity.
        /// </summary>
        public byte jNailQty;
        /// <summary>
        /// Joist nail type.
        /// </summary>
        public DALTATO_NAIL jNailType;
        public ushort jBrg;
        public float jNailStl;
        public byte jNailWd;
        /// <summary>
        /// Uplift for 133% of the chosen loads.
        /// </summary>
        public ushort upliftStd;
        /// <summary>
        /// Uplift for 160% of the chosen loads.
        /// </summary>
        public ushort upliftMax;
        public ushort testUp;
        public ushort up100;
        /// <summary>
        /// Only the reference is kept, so later changes to the caller's array show through here. No
        /// length check is made, so readers cannot rely on four entries.
        /// </summary>
        public ushort[] load = new ushort[4];
        public ushort flag;
        public ushort hiJoistHole;
        public byte nailer;
        public string catalog;
    }
}

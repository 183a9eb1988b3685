using System;
using System.Collections.Generic;

namespace NorreDex.Core.Models
{
    /// <summary>
    /// Rating row for a truss connection. It covers the hip (head), jack, back chord and king post
    /// members, each with its own size, slope, skew, uplift and nailing limits.
    /// </summary>
    public class TrussLoad
    {
        /// <summary>
        /// Inline notes label the constructor parameters. The parameter order must match callers
        /// exactly, because most adjacent parameters share a type and a swap would compile.
        /// </summary>
        public TrussLoad(int id,
                         HashSet<SSTHGR_MATL> materialType,
                         byte configType,
                         byte flag,
                         ushort ici,
                         ushort effectiveHeight,
                         ushort hipWidth,		// Head Max Width
                         ushort hipMinHeight,	// Head Min Height
                         ushort hipMaxHeight,	// Head Max Height
                         byte hipMinSlope,		// Head Slope Max
                         byte hipMaxSlope,		// Head Slope Min
                         byte hipMinSkew,		// Head Skew Max
                         byte hipMaxSkew,		// Head Skew Min
                         ushort hipUplift133,//Uplift Unmodified
                         ushort hipUplift160,	// Uplift 125% modified
                         ushort[] hipLoad,	// Gravity 1.15, 1.25, 1.6
                         byte hipNailQty,	// Head Nail Quantity
                         GalraRen.Enums.DALTATO_NAIL hipNailType,	// Head Nail Type
                         ushort jackWidth,	// Jack Max Width
                         ushort jackMinHeight,	// Jack Min Height
                         ushort jackMaxHeight,	// Jack Max Height
                         byte jackMinSlope,	// Jack.Slope Max
                         byte jackMaxSlope,	// Jack.Slope Min
                         ushort jackUplift133,	// Uplift Unmodified
                         ushort jackUplift160,	// Uplift 160
                         ushort[] jackLoad,	// Gravity 1.6, 1.15, 1.25
                         byte jackNailQty,	// Jack Nail Qty.
                         GalraRen.Enums.DALTATO_NAIL jackNailType,	// Jack Nail Type
                         ushort bcMinWidth,	// BackChord Min Width
                         ushort bcMaxWidth,	// BackChord Max Width
                         ushort bcMinHeight,	// BackChord Min Height
                         ushort bcMaxHeight,	// BackChord Max Height
                         byte[] bcNailQty,	// BackChord Nail Qty.
                         GalraRen.Enums.DALTATO_NAIL[] bcNailType,	// Backchord Nail Type
                         ushort kingMinWidth,	// KingPost Min Width
                         ushort kingMaxWidth,	// KingPost Max Width
                         ushort kingMinHeight,	// KingPost Min Height
                         ushort kingMaxHeight)
        {
            this.id = id;
            this.materialType = materialType;
            this.configType = configType;
            this.flag = flag;

            this.ici = ici;
            this.EffectiveHeight = effectiveHeight;
            this.hipWidth = hipWidth;
            this.hipMinHeight = hipMinHeight;
            this.hipMaxHeight = hipMaxHeight;
            this.hipMinSlope = hipMinSlope;
            this.hipMaxSlope = hipMaxSlope;
            this.hipMinSkew = hipMinSkew;
            this.hipMaxSkew = hipMaxSkew;
            this.hipUplift133 = hipUplift133;
            this.hipUplift160 = hipUplift160;
            // Arrays are stored by reference, so later changes to the caller's arrays show up
            // here.
            this.hipLoad = hipLoad;
            this.hipNailQty = hipNailQty;
            this.hipNailType = hipNailType;
            this.jackWidth = jackWidth;
            this.jackMinHeight = jackMinHeight;
            this.jackMaxHeight = jackMaxHeight;
            this.jackMinSlope = jackMinSlope;
            this.jackMaxSlope = jackMaxSlope;
            this.jackUplift133 = jackUplift133;
            this.jackUplift160 = jackUplift160;
            this.jackLoad = jackLoad;
            this.jackNailQty = jackNailQty;
            this.jackNailType = jackNailType;
            this.bcMinWidth = bcMinWidth;
            this.bcMaxWidth = bcMaxWidth;
            this.bcMinHeight = bcMinHeight;
            this.bcMaxHeight = bcMaxHeight;
            this.bcNailQty = bcNailQty;
            this.bcNailType = bcNailType;
            this.kingMinWidth = kingMinWidth;
            this.kingMaxWidth = kingMaxWidth;
            this.kingMinHeight = kingMinHeight;
            this.kingMaxHeight = kingMaxHeight;
        }

        public int id;						// Hanger ID
        public byte configType;					// Stirrup ID
        public byte flag;						// Hanger Flags
        public ushort ici;						// IMT Cycle Count

        /// <summary>
        /// Replaced by the constructor's set, so this default only holds if a future constructor
        /// skips the assignment.
        /// </summary>
        public HashSet<SSTHGR_MATL> materialType = new HashSet<SSTHGR_MATL>();
        public ushort EffectiveHeight;				// Effective Height
        public ushort hipWidth;						// Head Max Width
        public ushort hipMinHeight;					// Head Min Height
        public ushort hipMaxHeight;					// Head Max Height
        public byte hipMinSlope;					// Head Slope Max
        public byte hipMaxSlope;					// Head Slope Min
        public byte hipMinSkew;						// Head Skew Max
        public byte hipMaxSkew;						// Head Skew Min
        public ushort hipUplift133;					// Uplift Unmodified
        public ushort hipUplift160;					// Uplift 125% modified
        /// <summary>
        /// The two inline labels list the load cases in different orders (hip 1.15, 1.25, 1.6; jack
        /// 1.6, 1.15, 1.25). Confirm the index order before reading either array.
        /// </summary>
        public ushort[] hipLoad = new ushort[4];	// Gravity 1.15, 1.25, 1.6
        public byte hipNailQty;						// Head Nail Quantity
        public GalraRen.Enums.DALTATO_NAIL hipNailType;					// Head Nail Type
        public ushort jackWidth;					// Jack Max Width
        public ushort jackMinHeight;				// Jack Min Height
        public ushort jackMaxHeight;				// Jack Max Height
        public byte jackMinSlope;					// Jack.Slope Max
        public byte jackMaxSlope;					// Jack.Slope Min
        public ushort jackUplift133;				// Uplift Unmodified
        public ushort jackUplift160;				// Uplift 160
        public ushort[] jackLoad = new ushort[4];	// Gravity 1.6, 1.15, 1.25
        public byte jackNailQty;					// Jack Nail Qty.
        public GalraRen.Enums.DALTATO_NAIL jackNailType;				// Jack Nail Type
        public ushort bcMinWidth;					// BackChord Min Width
        public ushort bcMaxWidth;					// BackChord Max Width
        public ushort bcMinHeight;					// BackChord Min Height
        public ushort bcMaxHeight;					// BackChord Max Height
        public byte[] bcNailQty = new byte[2];		// BackChord Nail Qty.
        public GalraRen.Enums.DALTATO_NAIL[] bcNailType = new GalraRen.Enums.DALTATO_NAIL[2];	// Backchord Nail Type
        public ushort kingMinWidth;					// KingPost Min Width
        public ushort kingMaxWidth;					// KingPost Max Width
        public ushort kingMinHeight;				// KingPost Min Height
        public ushort kingMaxHeight;				// KingPost Max Height

        /// <summary>
        /// Minimum height for the current model.
        /// </summary>
        public const byte TRUSS_FLAG_MINH = 1;
        /// <summary>
        /// The TRUSS_FLAG values are distinct powers of two that fit the byte flag and combine with
        /// a bitwise OR. They are separate from the HangerModel flags, which use the same bits for
        /// other meanings.
        /// </summary>
        public const byte TRUSS_FLAG_HIPSKX = 2;
        public const byte TRUSS_FLAG_JACKSLX = 4;
        /// <summary>
        /// Model has enum.
        /// </summary>
        public const byte TRUSS_FLAG_ENUM = 8;
        public const byte TRUSS_FLAG_MAXJACKW = 16;
    };
}

using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Values are stored by number; members after TRIMMABLE_MEMBER are implicit, so PNL_STUD is 29
    /// and each later one adds one.
    /// </summary>
    public enum MemberType
    {
        INVALID_MEMBER = -1,
        ORIGIN_MEMBER = 0,
        REF_MEMBER = 1,                 // Reference for all rafter type members
        TOP_CHORD_MEMBER = 2,       // Top chord
        BOTTOM_CHORD_MEMBER = 3, // Bottom chord
        WEB_MEMBER = 4,                 // A web
        WEDGE_MEMBER = 5,           // Wedge
        RNFRMBR_MEMBER = 6,         // Rafter member
        BLOCK_MEMBER = 7,           // Block
        DTREF_MEMBER = 8,           // Double top chord reference
        DBREF_MEMBER = 9,           // Double bottom chord reference 
        DREF_MEMBER = 10,               // Web reference
        OTHER_MEMBER = 11,          // Other member
        CONNECTOR_MEMBER = 12,  // used for stacking trusses
        RNFRWEB_MEMBER = 13,        // Rafter web member
        SCAB_MEMBER = 14,               // Scab
        SPLREF_MEMBER = 15,         // Reference member for splice blocks
        NIBBLOCK_MEMBER = 16,       // Nib block
        GREF_MEMBER = 17,               // Gable reference
        BREF_MEMBER = 18,               // Block reference member for pt-pt
        WALL_MEMBER = 19,               // Wall line in Parking garage
        COLLAR_MEMBER = 20,         // All Collar members
        APEX_REF_MEMBER = 21,       // Reference member for apex
        HINGE_GAP_MEMBER = 22,  // HINGE GAP
        HINGE_REFERENCE_MEMBER = 23,    // Hinge references
        FIELD_GAP_MEMBER = 24,  // Field Gap
        POSIBLOCK_MEMBER = 25,      // POSIBLOCK
        SAHEEL_MEMBER = 26,     // Saheel Members which are developed as Felds using DFT
        DCHREF_MEMBER = 27,                     // Dropped chord reference
        TRIMMABLE_MEMBER = 28,                  // TRIMMABLE MEMBERS WHICH: 
        //      WITH ATTACHED MBRS WILL BE TRIMMED AFTER BLD/CALC/LABEL
        //      TO ACCOMODATE CORBELS
        PNL_STUD,               /// shear panel                 
        PNL_TOPPLT,
        PNL_BTMPLT,
        PNL_VTP, 
        PNL_VBP, 
        PNL_JUNCTION_STUD,
        PNL_BLOCK,
        PNL_CRITICAL_STUD,      /// wind panel
        PNL_TRIMSTUD,
        PNL_UNDERSTUD,
        PNL_LINTEL,
        PNL_SILL,
        PNL_TOPJACK,
        PNL_BTMJACK,
        PNL_PACKER,             /// gable panel
        PNL_TRIMMER,
        PNL_PAD,
        PNL_NOG,
        RIBBON_BLOCK_MEMBER,    /// Ribbon Block member 10Nov2009
        FIELD_CUT_MEMBER,        /// Field cut member
        HINGE_BLOCK_MEMBER,     /// Hinge Block Member
        BORDER_MEMBER,
        T_I_BRACING_MEMBER,  /// blk units
        FRAME_MEMBER,		
        SPLICE_BLOCK_MEMBER,    /// blk units support
        WEB_BRACE_MEMBER,
        WEB_STIFFENER,
        CHORD_BRACE_MEMBER,
        SCAB_WEB_BRACE_MEMBER,
        T2T_CONN_REF_MEMBER,    // reference member to represent t2t connections.
        MECHANICAL_ZONE_REF_MEMBER, // Reference members for Mechanical Zone 
        /// <summary>
        /// Keeps its slot so the members after it keep their numbers.
        /// </summary>
        RESERVED_MEMBER_60,   // this one is not used  
        STRBACK_MEMBER,   // StrongBack member type added for Bracing
        DTFREF_MEMBER,              //Double top chord (DC) 
        DBFREF_MEMBER,              //Double bottom chord(DC) 
        RIPPED_BLOCK_MEMBER,    // RIPPED_BLOCK member type added for Rip-units
        RBREF_MEMBER,		/// refernce member for rip units
        WALP_MEMBER,				/// WALP type

        WEB_TURBO_MEMBER, //  web turbo Webber
        WEB_TURBO_RTL_MEMBER, //  web turbo RTL
        WEB_TURBO_LEFT_MEMBER, // web turbo join left
        WEB_TURBO_RIGHT_MEMBER, // web turbo join right

        PT_PT_SQUARE_ENDCUT_REF_MBR,
        USP_JOINTER, // USP connections
        USP_STIFFNER, // USP connections
        T_I_MEMBER, // T-I BLOCK

        ELIMINATOR_MEMBER,// Eliminator Block
        SITE_CUT_MEMBER,
        RAKING_TOP_CHORD,
        PNL_TRIFOLD,
        PNL_LINTEL_CAP,
        PNL_LINTEL_SILL,

        UNSPECIFIED_BRG_MEMBER_TYPE,
        PNL_RUNG,// SPP-8054
        /// <summary>
        /// Count sentinel; keep it last and append new kinds just above it.
        /// </summary>
        MAX_MEMBER_TYPE,
    }
}

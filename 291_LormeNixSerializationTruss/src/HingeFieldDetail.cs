using System;

namespace LormeNix.Serialization.Truss
{
    //Equiivalent to HINGE_FIELD_DETAILS in HINGE.H
    public enum HingeFieldDetail
    {
        /// <summary>
        /// Codes 0 to 33 are explicit and fixed in stored data.
        /// </summary>
        NONE_HFD = 0,
        GAP_JOINT_HINGE_HFD = 1,
        BUTT_JOINT_HINGE_HFD = 2,
        FLIP_TOP_JOINT_HINGE_HFD = 3,
        KNEE_WALL_HINGE_HFD = 4,
        SQR_BUTT_HINGE_HFD = 5,
        FIELD_SPLICE_HFD = 6,
        FIELD_BREAK_HFD = 7,
        FIELD_VERTBREAK_HFD = 8,
        FIELD_SINGLEWEB_HFD = 9,
        FIELD_OVERLAP_HFD = 10,
        FIELD_SPLICE_HINGE_HFD = 11,
        FIELD_BREAK_HINGE_HFD = 12,    //Break Point with Cuts
        FIELD_VERTBREAK_HINGE1_HFD = 13,    //Vert Break Hinge 1
        FIELD_VERTBREAK_HINGE2_HFD = 14,    //Vert Break Hinge 2
        FIELD_PERP_KNEE_WALL_HINGE_HFD = 15,//Precut End Knee wall
        FIELD_PAR_KNEE_WALL_HINGE1_HFD = 16,//324 & 16, 920			
        FIELD_PAR_KNEE_WALL_HINGE2_HFD = 17,//KP End Knee Wall with Spec Web, 620			
        DOUBLE_HINGE_JOINT_HFD = 18,		//Double hinge, notch cuts or angle cuts			
        LEFT_BENT_HINGE_JOINT_HFD = 19,      // Scissors Hinge			
        RIGHT_BENT_HINGE_JOINT_HFD = 20,     // Reverse Scissors Hinge
        PEAK_BUTT_JOINT_HINGE_HFD = 21,
        KNEE_WALL_JOINT_HINGE_HFD = 22,
        FIELD_VERTBREAK_MITRE_HFD = 23,
        FIELD_VERTBREAK_MITRE_HINGE1_HFD = 24,    //Vert Break Hinge 1
        FIELD_VERTBREAK_MITRE_HINGE2_HFD = 25,    //Vert Break Hinge 2
        KNEEWALL_KP_SSP_HFD = 26,
        KNEEWALL_KP_MITRE_SSP_HFD = 27,
        KNEEWALL_BC_SSP_HFD = 28,
        KNEEWALL_KP_SSPR_HFD = 29,
        KNEEWALL_KP_MITRE_SSPR_HFD = 30,
        KNEEWALL_BC_SSPR_HFD = 31,
        DOUBLE_HINGE_JOINT_NOTCHCUT_HFD = 32,
        DOUBLE_HINGE_JOINT_ANGLECUT_HFD = 33,
        /// <summary>
        /// MAX_HINGE_FIELD_DETAILS is 34, one past the last detail, so it can serve as a count.
        /// </summary>
        MAX_HINGE_FIELD_DETAILS,
    }
}

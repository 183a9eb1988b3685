using System;

namespace LormeNix.Truss
{
    /// <summary>
    /// The heel top chord member enum.
    /// </summary>
    [Serializable]
    public enum HeelTopChordMemberEnum
    {
        /// <summary>
        /// Not_A_Heel_TopChord is 0, so an unset value means not a heel top chord.
        /// </summary>
        Not_A_Heel_TopChord, 
        Left_Heel_TopChord,
        Right_Heel_TopChord
    }
}

/*
 * Marks a top chord as no heel chord (0), the left heel chord (1) or the right heel chord (2).
 */
namespace LormeNix.Serialization.Truss
{
    public enum HeelTopChordMemberEnum
    {
        Not_A_Heel_TopChord = 0, Left_Heel_TopChord = 1, Right_Heel_TopChord = 2
    };
}

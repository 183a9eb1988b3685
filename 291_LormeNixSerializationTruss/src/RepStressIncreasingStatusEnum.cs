/*
 * Who set the stress increase; SET_BY_PROGRAM, at 0, is the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum RepStressIncreasingStatusEnum
    {
        SET_BY_PROGRAM,
        USER_TURN_ON_REP_STRESS_INCREASE_CHBX,
        USER_TURN_OFF_REP_STRESS_INCREASE_CHBX,
    }
}

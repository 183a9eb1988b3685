/*
 * Partial gable infill styles: None is 0, LetInMember 1 and DualRidge 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum InfillPartialGableStyle
    {
        None = 0,
        LetInMember,
        DualRidge
    }
}

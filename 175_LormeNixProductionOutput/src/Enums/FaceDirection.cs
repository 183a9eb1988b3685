/*
 * Names a part's front, edge and rear faces as the integers 0 to 2.
 */
namespace LormeNix.Production.Output.Enums
{
    public enum FaceDirection : int 
    {
        Front = 0,
        Edge = 1,
        Rear = 2
    }
}

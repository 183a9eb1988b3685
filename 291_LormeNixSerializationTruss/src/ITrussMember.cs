namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Marks the serialized member kinds (wood, metal web, sheathing, truss member) that a bearing
    /// can snap to or reach.
    /// </summary>
    public interface ITrussMember
    {
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    // Part 266's plan picture adds an entity's drawing to a level's group.
    public partial class PrimitiveBuffer
    {
        public void AddRange(DrawingBuffer buffer)
        {
            AddRange(buffer.Primitives);
        }
    }
}

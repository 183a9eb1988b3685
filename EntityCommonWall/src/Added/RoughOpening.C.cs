namespace Daldaren.Entity
{
    public partial class RoughOpening
    {
        /// <summary>Turns the opening's door to open to the other side (its wall mirrored).</summary>
        public void FlipDoorSwingDirection()
        {
            Properties.FlipDoorSwingDirection();
        }
    }
}

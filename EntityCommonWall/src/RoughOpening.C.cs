namespace Daldaren.Entity
{
    public partial class RoughOpening
    {
        /// <summary>Turns the opening's door to open to the other side (its wall mirrored).</summary>
        public void FlipDoorSwingDirection()
        {
            Properties.FlipDoorSwingDirection();
        }

        /// <summary>The opening's line kind in the drawing: a door's, else (a window or a custom
        /// opening) a window's.</summary>
        public Daldaren.ServiceInterfaces.WallOpeningLineID LineID
        {
            get
            {
                return Type == OpeningType.Door ? Daldaren.ServiceInterfaces.WallOpeningLineID.Door : Daldaren.ServiceInterfaces.WallOpeningLineID.Window;
            }
        }
    }
}

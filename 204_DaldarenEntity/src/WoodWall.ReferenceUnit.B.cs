namespace Daldaren.Entity
{
    internal partial class WoodWall
    {
        /// <summary>
        /// Whether the wall stands in a level reference (a unit of a referenced job, as in a
        /// multi-family building) and joins, at one of its ends, a wall of that same unit: its
        /// labels then take the multi-family label settings.
        /// </summary>
        public bool ContainedAndConnectedToReferenceUnit
        {
            get
            {
                Daldaren.ServiceInterfaces.BribeLioReferenceEntity unit = ContainingReferenceUnit;
                if (unit == null)
                {
                    return false;
                }
                foreach (WallInputEnd end in new[] { WallInputEnd.Start, WallInputEnd.End })
                {
                    IWall other = GetConnectingWall(end);
                    if (other != null && ReferenceEquals(other.ContainingReferenceUnit, unit))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}

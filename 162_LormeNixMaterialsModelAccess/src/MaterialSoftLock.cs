namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The soft lock of the materials screens: the zone of the materials data a screen edits, by
    /// which a check for changed data is limited to what the screen holds locked.
    /// </summary>
    public class MaterialSoftLock
    {
        public enum LockingZone
        {
            NotLocked,
        }
    }
}

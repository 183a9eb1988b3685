namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Joint Lock Status
    /// 
    /// Need to mantain order since joint lock needs values as byte
    /// </summary>
    public enum JointLockStatus
    {
        /// <summary>
        /// Free
        /// </summary>
        Free = 0,
        /// <summary>
        /// Locked
        /// </summary>
        Locked,
        /// <summary>
        /// Fixed
        /// </summary>
        Fixed,

    }
}

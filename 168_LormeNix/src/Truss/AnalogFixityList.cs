using System;

namespace LormeNix.Truss
{
    /// <summary>
    /// The user's fixities of a truss's analog, which the analog modifications keep and clone.
    /// </summary>
    [Serializable]
    public class AnalogFixityList : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}

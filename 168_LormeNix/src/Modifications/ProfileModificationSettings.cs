using System;

namespace LormeNix.Modifications
{
    /// <summary>
    /// The valley settings of a truss.
    /// </summary>
    [Serializable]
    public class ValleySettings
    {
    }

    /// <summary>
    /// The standard web set a truss was webbed with; a shape name of "NONE" (or none) means none.
    /// </summary>
    [Serializable]
    public class StandardWebSetInfo : ICloneable
    {
        public string ShapeName { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public void Copy(StandardWebSetInfo from)
        {
            if (from == null || from == this)
                return;
            ShapeName = from.ShapeName;
        }
    }

    /// <summary>
    /// The profile information of a truss.
    /// </summary>
    [Serializable]
    public class ProfInfo : ICloneable
    {
        public object Clone()
        {
            return MemberwiseClone();
        }

        public void Copy(ProfInfo from)
        {
        }
    }
}

using System;

namespace Daldaren.Entity
{
    /// <summary>Where a genuine common stud stands along its wall (its centre's x).</summary>
    [Serializable]
    public class CommonStudLocation
    {
        public float Position { get; set; }
    }
}

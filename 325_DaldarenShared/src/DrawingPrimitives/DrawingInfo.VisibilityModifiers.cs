using System;

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingInfo
    {
        /// <summary>
        /// What a visibility check leaves aside.
        /// </summary>
        [Flags]
        public enum VisibilityModifiers
        {
            None = 0
        }
    }
}

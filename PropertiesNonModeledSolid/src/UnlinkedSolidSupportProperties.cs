using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The end of a non-modelled solid that a support placed on it is measured from.
    /// </summary>
    public enum SupportReference
    {
        FromLeft,
        FromRight
    }

    /// <summary>
    /// The settings of a support placed by hand on a non-modelled solid (part 087): which end it
    /// keeps its distance from when the solid's length changes.
    /// </summary>
    [Serializable]
    public class UnlinkedSolidSupportProperties
    {
        public SupportReference Reference { get; set; }
    }
}

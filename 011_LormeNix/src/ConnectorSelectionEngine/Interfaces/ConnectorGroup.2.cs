/*
 * Lists mount groups that can be combined; All is TopMount|FaceMount|Embedded, which is 7.
 */
using System;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    [FlagsAttribute]
    public enum ConnectorGroup
    {
        None = 0,
        TopMount = 1,
        FaceMount = 2,
        Embedded = 4,
        All = TopMount | FaceMount | Embedded
    }
}

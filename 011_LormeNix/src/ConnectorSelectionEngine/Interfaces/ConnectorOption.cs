/*
 * Lists connector orientation options as flags; BothFlangesReversed is 3, while StubSide 4 and
 * ConnectingSide 8 are separate bits.
 */
using System;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    [FlagsAttribute]
    public enum ConnectorOption
    {
        None = 0,
        ReversedLeft = 1,
        ReversedRight = 2,
        BothFlangesReversed = ReversedLeft | ReversedRight,
        StubSide = 4,
        ConnectingSide = 8
    }
}

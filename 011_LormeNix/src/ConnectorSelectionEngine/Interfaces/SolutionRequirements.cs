/*
 * Lists as flags the extras a solution needs; BackerBlocksRequired is 0x0C, so HasFlag needs both
 * backer bits, while (value & BackerBlocksRequired) != 0 finds either.
 */
using System;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    [FlagsAttribute]
    public enum SolutionRequirements
    {
        None = 0x00,
        WebStiffenersRequired = 0x01,
        FillerBlocksRequired = 0x02,
        OneBackerBlockRequired = 0x04,
        TwoBackerBlocksRequired = 0x08,
        BackerBlocksRequired = OneBackerBlockRequired | TwoBackerBlocksRequired,
        Bearing = 0x10,
        HorizontalWebFiller = 0x20,
        VerticalWebFillerAndStiffener = 0x40,
        VerticalWebFiller = 0x80
    }
}

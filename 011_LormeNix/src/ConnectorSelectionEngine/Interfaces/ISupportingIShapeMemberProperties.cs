/*
 * Settable flange depth and web thickness for I-shaped supporting members.
 */
using System;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface ISupportingIShapeMemberProperties : ISupportingMemberProperties
    {
        Single FlangeDepth { get; set; }
        Single WebThickness { get; set; }
    }
}

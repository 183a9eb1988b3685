/*
 * Pairs message text with one status code from each of the hanger design, product usage and
 * standard connection enums.
 */
using LormeNix.ConnectionDesign.Interfaces;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public interface IErrorMessage
    {
        string GetErrorMessage { get; }

        HangerDesignStatus HangerDesignStatus { get; }
        ProductUsageCheckStatus ProductUsageCheckStatus { get; }
        StandardConnectionCheckStatus StandardConnectionCheckStatus { get; }
    }
}

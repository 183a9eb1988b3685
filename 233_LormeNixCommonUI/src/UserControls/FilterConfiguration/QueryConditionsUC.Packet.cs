using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    public partial class QueryConditionsUC
    {
        /// <summary>
        /// The packet with the value still held in an open cell editor written into its filter, so
        /// a caller reading the conditions gets what the user typed last.
        /// </summary>
        private IConditionsPacket GetConditionsPacket()
        {
            if (_tableView != null && _tableView.ActiveEditor != null)
            {
                _tableView.CloseEditor();
            }

            return (IConditionsPacket)GetValue(ConditionsPacketProperty);
        }
    }
}

using System;

namespace LormeNix.BuilderProducts.Connectors.API.Dialogs.ScheduleSelector
{
    /// <summary>
    /// What the connector schedule selector chose: the connector product, if any.
    /// </summary>
    public class ScheduleSelectorOptions
    {
        public Guid? SelectedProductId { get; set; }
    }
}

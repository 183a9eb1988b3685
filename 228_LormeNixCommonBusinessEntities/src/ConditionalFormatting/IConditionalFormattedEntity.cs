using System;
using System.Collections.Generic;

namespace LormeNix.Common.BusinessEntities.ConditionalFormatting {

    /// <summary>
    /// A row-level entity whose background color applies across all its formatted properties.
    /// </summary>
    public interface IConditionalFormattedEntity {
        Guid EntityId { get; }
        IList<IConditionalFormattedProperty> Properties { get; }
        // ugly - currently the only property is the background color
        object BackgroundColorValue { get; set; }
    }
}

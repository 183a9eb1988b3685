using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;

namespace LormeNix.Common.BusinessManagers.ConditionalFormatting
{
    /// <summary>
    /// Applies a screen's conditional formatting to the entities it shows (the scheduling bulk
    /// window, part 183, formats the scheduled entries it reads): each entity's formatted values,
    /// such as its background colour, are set from the conditions they meet. No implementation is
    /// written yet: the scheduling window's controller, which would register one, is missing.
    /// </summary>
    public interface IConditionalFormattingController
    {
        void FormatEntities(IEnumerable<IConditionalFormattedEntity> entities);
    }
}

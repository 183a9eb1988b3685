/*
 * An entity's fixed localization id, plus a settable UI name and description.
 */
using System;

namespace LormeNix.Reporting.BusinessEntities
{
    public interface ILocalizableEntity
    {
        Guid LocalizationId { get; }

        string UiName { get; set; }

        string UiDescription { get; set; }
    }
}

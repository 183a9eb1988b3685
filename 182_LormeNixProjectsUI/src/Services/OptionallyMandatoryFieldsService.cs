/*
 * Reads, through reflection, the Description attribute text attached to an
 * OptionallyMandatoryFieldsEnum member.
 */
namespace LormeNix.Projects.UI.Services
{
    using LormeNix.Projects.UI.Dialogs.JobCreator;
    using System.ComponentModel;
    using System.Reflection;

    /// <summary>
    /// The Optionally Mandatory Fields Service.
    /// </summary>
    public sealed class OptionallyMandatoryFieldsService : IOptionallyMandatoryFieldService
    {
        public string GetDescription(OptionallyMandatoryFieldsEnum optionallyMandatoryFieldsEnum)
        {
            // The member is found by its name, and the result is null when that member carries no
            // DescriptionAttribute.
            return (typeof(OptionallyMandatoryFieldsEnum).GetField(optionallyMandatoryFieldsEnum.ToString()).GetCustomAttribute(typeof(DescriptionAttribute)) as DescriptionAttribute)?.Description;
        }
    }
}

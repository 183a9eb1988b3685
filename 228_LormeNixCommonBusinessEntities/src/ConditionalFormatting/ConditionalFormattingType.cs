/*
 * Formatting kinds numbered from zero; None is 5, so an unset value reads as TextColor.
 */
namespace LormeNix.Common.BusinessEntities.ConditionalFormatting
{
    public enum ConditionalFormattingType
    {
        TextColor,
        FontWeight,
        FontStyle,
        BackgroundColor,
        TextDecoration,
        None
    }
}

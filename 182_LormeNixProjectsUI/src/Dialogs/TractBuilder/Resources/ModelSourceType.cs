/*
 * Model source choice whose only member is UseStructure.
 */
namespace LormeNix.Projects.UI.Dialogs.TractBuilder.Resources
{
    public enum ModelSourceType
    {
        UseStructure,
    }
}

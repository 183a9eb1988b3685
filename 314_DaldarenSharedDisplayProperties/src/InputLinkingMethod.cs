/*
 * Chooses whether input linking is done manually or automatically.
 */
namespace Daldaren.Shared.DisplayProperties
{
    public enum InputLinkingMethod
    {
        Manual,
        Automatic,
    }
}

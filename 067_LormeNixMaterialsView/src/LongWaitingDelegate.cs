/*
 * An internal delegate type that takes no arguments and returns nothing.
 */
namespace LormeNix.Materials.View
{
    internal delegate void LongWaitingDelegate();
}

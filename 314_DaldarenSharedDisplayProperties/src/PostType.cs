/*
 * Post kinds with fixed values: standard, adjustable and C4Junction.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
    public enum PostType
    {
        Standard = 0,
        Adjustable = 1,
        C4Junction = 2
    }
}

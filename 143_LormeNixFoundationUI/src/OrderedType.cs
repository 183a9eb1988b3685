/*
 * A type paired with an integer position; PresentationManager sorts types by it in ascending
 * order.
 */
namespace LormeNix.Foundation.UI
{
    using System;

    public sealed class OrderedType
    {
        public Type Type { get; set; }
        public int Order { get; set; }
    }
}

using System;

namespace LormeNix.Foundation.Validation
{
    /// <summary>
    /// An object whose rules can be broken: the owner a <see cref="BrokenRule"/> is reported for.
    /// Business entities carry it; their id keys the errors of their properties.
    /// </summary>
    public interface IValidateableObject
    {
        Guid Id { get; }
    }
}

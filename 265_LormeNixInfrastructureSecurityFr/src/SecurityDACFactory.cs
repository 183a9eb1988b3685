#region

using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
    /// <summary>
    /// A generic factory implementing the Factory design pattern.
    /// Owns factories for data access classes relating to security framework concrete implementations.
    /// </summary>
    public class SecurityDACFactory : BaseDACFactory
    {
    }
}

using System;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The kind of a pressure case (balanced snow, unbalanced snow for a wind direction, …); two
    /// cases of one kind answer IsEqual.
    /// </summary>
    public interface IPressureCaseType
    {
        bool IsEqual(IPressureCaseType pressureCaseType);
    }

    /// <summary>
    /// The base of the case kinds that belong to a wind direction.
    /// </summary>
    [Serializable]
    public abstract class PressureCaseType : IPressureCaseType
    {
        public abstract Direction WindDirection { get; }

        public abstract bool IsEqual(IPressureCaseType pressureCaseType);
    }
}

using System;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A line whose display switch starts on (the truss design engine's lines, part 215).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SwitchOnByDefaultAttribute : Attribute
    {
    }
}

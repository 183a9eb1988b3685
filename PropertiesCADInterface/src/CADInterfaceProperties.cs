using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The CAD interface's display properties (part 192): the entity holds them and hands them
    /// out; its callers read none of their members yet.
    /// </summary>
    [Serializable]
    public class CADInterfaceProperties
    {
    }
}

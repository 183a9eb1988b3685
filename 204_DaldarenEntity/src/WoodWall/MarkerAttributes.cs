using System;

namespace Daldaren.XmlModel
{
    /// <summary>
    /// Marks a member whose value the entity's XML model does not keep (an action or a value worked
    /// out again from the rest). Written from its uses in part 204's opening assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Field, Inherited = true)]
    public sealed class NotRetainedAttribute : Attribute
    {
    }
}

namespace Daldaren.DebugDisplay
{
    /// <summary>
    /// Marks a field that the debug display leaves out when it fills in an entity's fields.
    /// Written from its uses in part 204's subassembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
    public sealed class PopulateIgnoreAttribute : Attribute
    {
    }
}

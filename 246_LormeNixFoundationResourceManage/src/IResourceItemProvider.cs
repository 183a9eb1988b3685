/*
 * Metadata shared by resource providers: the kind of key each accepts and an identifier.
 */
using System;

namespace LormeNix.Foundation.ResourceManagement
{
    public enum ResourceKeyType
    {
        Enumeration, String, EnumAndString
    }

    public interface IResourceItemProvider
    {
        ResourceKeyType ResourceKeyType { get; }
        string ProviderId { get; }
    }
}

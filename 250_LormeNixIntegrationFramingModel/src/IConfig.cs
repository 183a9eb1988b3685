/*
 * Gives two string collections, one of model names and one of model types.
 */
using System.Collections.Specialized;

namespace LormeNix.Integration.FramingModel
{
    public interface IConfig
    {
        StringCollection ModelNames { get; }
        StringCollection ModelTypes { get; }
    }
}

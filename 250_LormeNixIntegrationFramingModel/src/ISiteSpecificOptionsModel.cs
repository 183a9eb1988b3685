/*
 * Names an options model by id and name, lists included and excluded option ids, and nests
 * sub-options of the same type.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface ISiteSpecificOptionsModel
    {
        Guid Id { get; }
        string Name { get; }
        List<Guid> ExcludedOptions { get; }
        List<Guid> IncludedOptions { get; }
        List<ISiteSpecificOptionsModel> SubOptions { get; }
    }
}

using System;
using System.Collections.Generic;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// One report field as last generated, with every value it took (part 329 keeps them; part
    /// 332's macro validation compares them): written from those callers.
    /// </summary>
    public interface IMacroReportingFieldInfo
    {
        string DisplayName { get; }

        string InternalName { get; }

        string Description { get; }

        string DataSet { get; }

        Type Type { get; }

        IEnumerable<string> Values { get; }
    }
}

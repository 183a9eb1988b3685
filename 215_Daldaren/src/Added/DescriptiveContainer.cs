using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// The job's holder of the trusses designed on their own (a truss file's trusses, part 185's
    /// extraction and part 295's import find them here).
    /// </summary>
    [Serializable]
    public class DescriptiveContainer : EntityBase
    {
        public override string EntityName => nameof(DescriptiveContainer);

        public override string EntityTypeName => nameof(DescriptiveContainer);

        public List<TrussDesignITruss> EngineeredTrusses { get; } = new List<TrussDesignITruss>();
    }
}

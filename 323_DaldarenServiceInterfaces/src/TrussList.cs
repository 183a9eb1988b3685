using System;
using System.Collections.Generic;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The trusses a job (and its file) keeps, with the extra data objects saved beside them, as the
    /// truss reader-writer writes them (the job file reader, part 296, fills one; part 294 exports
    /// one; part 185 copies chosen trusses into one).
    /// </summary>
    [Serializable]
    public class TrussList : List<ITruss>, ITrussDesignEngineReaderWriterTrussList
    {
        private readonly List<object> extraData = new List<object>();

        public void AddExtraData(object extraData)
        {
            this.extraData.Add(extraData);
        }

        public IEnumerable<object> GetExtraData()
        {
            return extraData;
        }
    }
}

using System;
using System.Collections.Generic;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// A plain list of trusses with the extra data objects saved beside them (the job file reader,
    /// part 296, fills one; part 185 copies chosen trusses into one).
    /// </summary>
    [Serializable]
    public class TrussList : List<ITruss>, ITrussList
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

using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Truss
{
    /// <summary>
    /// The extra data objects a truss file carries with its trusses (e.g. the user defined materials),
    /// saved with the list.
    /// </summary>
    public partial class MDSMTrussList
    {
        private List<object> _extraData = new List<object>();

        public void AddExtraData(object extraData)
        {
            _extraData.Add(extraData);
        }

        public IEnumerable<object> GetExtraData()
        {
            return _extraData ?? Enumerable.Empty<object>();
        }
    }
}

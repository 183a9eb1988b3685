using System.Collections;

namespace Daldaren.ServiceInterfaces
{
    public partial class EntityCollection
    {
        /// <summary>Orders the entities by the comparer (part 204's wall sorts its components so).</summary>
        public void Sort(IComparer comparer)
        {
            InnerList.Sort(comparer);
        }
    }
}

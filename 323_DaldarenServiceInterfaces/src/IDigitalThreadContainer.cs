/*
 * A digital thread item that also holds child items.
 */
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
   public interface IDigitalThreadContainer : IDigitalThreadItem
   {
      IEnumerable<IDigitalThreadItem> Items {get;}
   }
}

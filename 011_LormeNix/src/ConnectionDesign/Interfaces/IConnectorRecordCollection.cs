/*
 * Gives a read-only list of connector records that can be indexed, enumerated typed or untyped,
 * and cloned; the interface offers no way to add or replace entries.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace LormeNix.ConnectionDesign.Interfaces
{
   public interface IConnectorRecordCollection : IEnumerable<IConnectorDesignRecord>, 
		                                         IEnumerable, 
		                                         ICloneable
   {
       IConnectorDesignRecord this[int index]
       {
           get;
       }

       int Count
       {
           get;
       }
    }
}

/*
 * Gives a read-only set of hanger design records that can be indexed and enumerated, plus a
 * PreferredConnector property.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace LormeNix.ConnectionDesign.Interfaces
{
   public interface IHangerRecordCollection : IEnumerable<IHangerDesignRecord>, 
		                                         IEnumerable, 
		                                         ICloneable
   {
       IHangerDesignRecord this[int index]
       {
           get;
       }

       /// <summary>
       /// Returns a single record and no index, so a caller who needs its position has to search
       /// the collection.
       /// </summary>
       IHangerDesignRecord PreferredConnector { get; }

       int Count
       {
           get;
       }
    }
}

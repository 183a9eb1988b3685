/*
 * Gives a read-only list of fixing design records that can be indexed and enumerated;
 * IHangerDesignRecord.FixingList returns one of these.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace LormeNix.ConnectionDesign.Interfaces
{
   public interface IFixingRecordCollection : IEnumerable<IFixingDesignRecord>, 
		                                         IEnumerable, 
		                                         ICloneable
   {
       IFixingDesignRecord this[int index]
       {
           get;
       }

       int Count
       {
           get;
       }
    }
}

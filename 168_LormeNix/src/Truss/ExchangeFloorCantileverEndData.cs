/*
 * Implements the cantilever-end interface with a fixed zero count of backspan support verticals
 * and no stored state.
 */
using System;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    [Serializable()]
    public class ExchangeFloorCantileverEndData : IFloorCantileverEndData
    {
        public int BackspanSupportVerticals
        {
            get
            {
                return 0;
            }
        }
    }
}

using Daldaren.Interfaces;
using Daldaren.Shared;
using System;

namespace Daldaren.Entity
{
    /// <summary>
    /// Summary description for TrussWebBracingLegendListFactory.
    /// </summary>
    public class TrussWebBracingLegendListFactory
    {//************************************************************
        /// <summary>
        /// NewInstance
        /// </summary>
        /// <param name="viewTypeCreatedIn"></param>
        /// <param name="creationID"></param>
        /// <returns></returns>
        public static ITrussWebBracingLegendList NewInstance(ViewType viewTypeCreatedIn, Guid creationID)
        {
            // The view type is ignored; every list is built with only the creation ID, which
            // becomes its grouping ID.
            return new TrussWebBracingLegendList(creationID);
        }
    }
}

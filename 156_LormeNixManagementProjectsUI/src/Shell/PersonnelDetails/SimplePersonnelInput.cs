/*
 * Carries what a personnel detail builder needs: which record and type, the fallback facility, the
 * related structure ids and the unit of work to query through.
 */
using System;
using System.Collections.Generic;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.Management.Projects.UI.Shell.PersonnelDetails
{
    public struct SimplePersonnelInput
    {
        #region Fields
        /// <summary>
        /// Record id read by the builder chosen for BusinessObjectType, either a structure id or an
        /// order transaction id.
        /// </summary>
        public long DatabaseId { get; set; }
        public BusinessObjectType BusinessObjectType { get; set; }
        public Guid FacilityId { get; set; }
        public IEnumerable<long> StructureIds { get; set; }

        public SchedulingUnitOfWork UnitOfWork { get; set; }
    }
    #endregion Fields
}

/*
 * Marks each entity or job as seen the first time a report passes it, so it is listed once. The
 * filters pass an item only the first time its ID turns up. The seen IDs live in an instance set
 * that keeps growing across IsValid calls until ReportFinished empties it. The concrete subclasses
 * add nothing but a fixed filter id and the context type to apply to. All of them share one
 * display name.
 */
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataCollation;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.Filters
{
    /// <summary>
    /// Filter to remove duplicate entries of an item
    /// </summary>
    internal abstract class DuplicateEntityFilter : DataFilter
    {
        // The name is common so a static object can be reused.
        private static readonly string name = ReportStrings.Text(ReportStrings.ID.Reporting_Filter_DuplicateFilterName);
        // List of entity keys that were previously processed
        private readonly HashSet<Guid> previouslySeen = new HashSet<Guid>();

        #region Constructors
        /// <summary>
        /// Constructs an object
        /// </summary>
        /// <param name="id">The id of the filter</param>
        /// <param name="type">The type of context that this should be applied to.</param>
        protected DuplicateEntityFilter(Guid id, DataContextType type)
            : base(id, name, type, DataFilterRelationship.Duplicate, false)
        {
        }
        #endregion

        #region Overridable Abstract
        /// <summary>
        /// <see cref="DataFilter.IsValid"/>
        /// </summary>
        /// <param name="item"></param>
        /// <param name="configuredValue"></param>
        /// <returns></returns>
        public override bool IsValid(DataContextPart item, string configuredValue)
        {
            // Default is reject: an item whose ApplicationData is neither an IEntity nor an IJob
            // never passes.
            bool isValid = false;
            IEntity entity = item.ApplicationData as IEntity;
            if (entity != null)
            {
                // An entity must also implement IEntityID or this cast throws. For items with IDs
                // A, B, A, the calls return true, true, false.
                if (!this.previouslySeen.Contains(((IEntityID)entity).ID))
                {
                    isValid = true;
                    this.previouslySeen.Add(((IEntityID)entity).ID);
                }
            }
            else
            {
                // Jobs are checked against the same set as entities, so a job whose ID matches an
                // entity already seen is also rejected.
                IJob job = item.ApplicationData as IJob;
                if (job != null && !this.previouslySeen.Contains(job.ID))
                {
                    isValid = true;
                    this.previouslySeen.Add(job.ID);
                }
            }
            return isValid;
        }
        
        /// <summary>
        /// <see cref="DataFilter.ReportFinished"/>
        /// </summary>
        public override void ReportFinished()
        {
            base.ReportFinished();
            // Clearing after the base call resets the filter for the next report; without it, IDs
            // from an earlier report would hide items in the next one.
            this.previouslySeen.Clear();
        }
        #endregion
    }

    /// <summary>
    /// Each subclass only fixes the filter id and the DataContextType it filters; all duplicate
    /// logic is inherited.
    /// </summary>
    internal class MultiFramilyUnitDuplicateFilter : DuplicateEntityFilter
    {
        private static readonly Guid id = new Guid("2046ddb4-43e5-4755-918a-bce25182d02e");
        public MultiFramilyUnitDuplicateFilter() : base(id, DataContextType.MultiFamilyUnit) { }
    }

    internal class BundleDuplicateFilter : DuplicateEntityFilter
    {
        private static readonly Guid id = new Guid("348CF70F-43AD-41CF-93F6-0023B45655FD");
        public BundleDuplicateFilter() : base(id, DataContextType.Bundle) { }
    }

    internal class FloorContainerDuplicateFilter : DuplicateEntityFilter
    {
        private static readonly Guid id = new Guid("0BBE7328-2BCE-46ED-AAA7-10B08BC3658B");
        public FloorContainerDuplicateFilter() : base(id, DataContextType.FloorContainer) { }
    }
    internal class FloorPanelDuplicateFilter : DuplicateEntityFilter
    {
        private static readonly Guid id = new Guid("0C70AED4-6A19-4A6C-A037-0DB74D039737");
        public FloorPanelDuplicateFilter() : base(id, DataContextType.FloorPanel) { }
    }
    internal class MemberDuplicateFilter : DuplicateEntityFilter
    {
        private static readonly Guid id = new Guid("CE52D1CB-0CAE-46E0-B8E3-F87C61CA51CC");
        public MemberDuplicateFilter() : base(id, DataContextType.Member) { }
    }
    internal class PlaneDuplicateFilter : DuplicateEntityFilter
    {
        private static readonly Guid id = new Guid("CE0C9C1A-980E-4045-B2EE-5E3821AD9006");
        public PlaneDuplicateFilter() : base(id, DataContextType.Plane) { }
    }
}

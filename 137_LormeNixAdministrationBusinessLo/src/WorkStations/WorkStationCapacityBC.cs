/*
 * Validates WorkStationCapacity child entities. On insert and update, a capacity date must fall
 * exactly on midnight. On insert, the DAC must also report the capacity as unique. Both rules
 * attach to the CapacityDate property.
 */
using System.Collections.Generic;

using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.DataAccess.WorkStations;
using LormeNix.Common;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.WorkStations
{
    public class WorkStationCapacityBC : ChildEntityBC<WorkStationCapacity>
    {
        /// <summary>
        /// Resource keys for the two broken rules; both attach to the property named by
        /// CapacityDatePropertyName.
        /// </summary>
        private const string WorkStationCapacityDateNotUnique = "WorkStationCapacity_Date_NotUnique";
        private const string WorkStationCapacityDateNotMidNight = "WorkStationCapacity_Date_NotMidNight";
        private const string CapacityDatePropertyName = "CapacityDate";
        public override List<BrokenRule> ValidateForDatabaseInsert( BaseEntity entity )
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            WorkStationCapacity capacity = entity as WorkStationCapacity;
            if( capacity != null )
            {
                // Only hours, minutes and seconds are checked. 08:30:00 fails on Hour, while
                // 00:00:00.500 passes because milliseconds are ignored.
                if (capacity.CapacityDate.Hour > 0 || capacity.CapacityDate.Minute > 0 || capacity.CapacityDate.Second > 0)
                {
                    brokenRules.Add(new BrokenRule(capacity, CapacityDatePropertyName, WorkStationCapacityDateNotMidNight));
                }
                // Unlike update, insert also asks the DAC whether this capacity is unique. The
                // as-cast gives null if the DAC is not a WorkStationCapacityDAC.
                if( !( DAC as WorkStationCapacityDAC ).IsWorkStationCapacityUnique( capacity ) )
                {
                    brokenRules.Add( new BrokenRule( capacity, CapacityDatePropertyName, WorkStationCapacityDateNotUnique ) );
                }
            }
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate( BaseEntity entity )
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            WorkStationCapacity capacity = entity as WorkStationCapacity;
            if(capacity!=null)
            {
                // Update repeats only the midnight rule; no uniqueness query runs here.
                if (capacity.CapacityDate.Hour > 0 || capacity.CapacityDate.Minute > 0 || capacity.CapacityDate.Second > 0)
                {
                    brokenRules.Add(new BrokenRule(capacity, CapacityDatePropertyName, WorkStationCapacityDateNotMidNight));
                }
            }
            return brokenRules;
        }
    }
}

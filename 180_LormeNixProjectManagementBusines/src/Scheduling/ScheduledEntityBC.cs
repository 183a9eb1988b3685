/*
 * Runs the scheduling operations on scheduled entities and keeps tracking points in step with
 * them. ExecuteCustomFunction is the entry point for named calls: it checks the enum value and the
 * parameter types, casts the object array, and hands off either to a private method here or
 * straight to ScheduledEntityDAC. Scheduling, unscheduling and completing each write the entity
 * through the DAC first. They then pass the tracking point IDs, the owner database ID and a date
 * (null when unscheduling) to TrackingPointBC, fetched from BCMapper with the same DataContext.
 * The other public and internal methods wrap DAC calls and turn exceptions into a single
 * BrokenRule carrying the message.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.TrackingPoints;
using LormeNix.ProjectManagement.DataAccess.Scheduling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProjectManagement.BusinessLogic.Scheduling
{
    public class ScheduledEntityBC : RootEntityBC<ScheduledEntity>
    {
        #region Custom Functions

        #region CustomFunction enum

        /// <summary>
        /// These are the names ExecuteCustomFunction accepts. Each member has its own case in the
        /// switch, and the parameters passed must match, in order, the types listed in that case.
        /// </summary>
        public enum CustomFunction
        {
            ScheduleEntityForGivenDate,
            CompleteScheduledEntity,
            UnScheduleAScheduledEntity,
            CheckIfEntitiesOnTrips,
            GetAllUncompletedScheduledEntityDetails,
            UpdateScheduledEntitiesWorkStations,
            GetOwnerReferencesByIds,
            CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled
        }

        #endregion CustomFunction enum

        #region Execute Custom Function

        /// <summary>
        /// VerifyCustomFunction runs before the cast, so the value is checked as a CustomFunction
        /// before the typed overload sees it.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);

            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            // This stays null for UpdateScheduledEntitiesWorkStations, which returns nothing, and
            // for the default branch.
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.ScheduleEntityForGivenDate:
                    {
                        VerifyParameters(customFunction, parameters, new Type[]
                            {
                                typeof (ScheduledEntity),
                                typeof (DateTime),
                                typeof (Guid[]),
                                typeof (Guid?),
                                typeof (BusinessObjectType)
                            });
                        // The parameters, in order, are the entity, the date, the tracking point
                        // IDs to configure, an optional personnel ID and the scheduling level.
                        result = ScheduleEntityForGivenDate((ScheduledEntity)parameters[0], (DateTime)parameters[1], (Guid[])parameters[2], (Guid?)parameters[3], (BusinessObjectType)parameters[4]);
                        break;
                    }
                case CustomFunction.UnScheduleAScheduledEntity:
                    {
                        VerifyParameters(customFunction, parameters, new Type[]
                            {
                                typeof (ScheduledEntity),
                                typeof (Guid[]),
                                typeof (Guid?),
                                typeof (BusinessObjectType)
                            });
                        // There is no date parameter here, because unscheduling clears the
                        // tracking point date itself.
                        result = UnScheduleAScheduledEntity((ScheduledEntity)parameters[0], (Guid[])parameters[1], (Guid?)parameters[2], (BusinessObjectType)parameters[3]);
                        break;
                    }
                case CustomFunction.CompleteScheduledEntity:
                    {
                        VerifyParameters(customFunction, parameters, new Type[]
                            {
                                typeof (ScheduledEntity),
                                typeof (DateTime),
                                typeof (Guid[]),
                                typeof (Guid?),
                                typeof (BusinessObjectType)
                            });
                        // The checked DateTime is unboxed as DateTime?, which C# allows, so the
                        // nullable parameter receives that boxed value.
                        result = CompleteScheduledEntity((ScheduledEntity)parameters[0], (DateTime?)parameters[1], (Guid[])parameters[2], (Guid?)parameters[3], (BusinessObjectType)parameters[4]);
                        break;
                    }
                case CustomFunction.CheckIfEntitiesOnTrips:
                    {
                        VerifyParameters(customFunction, parameters, new Type[]
                            {
                                typeof (List<Int64>)
                            });
                        // VerifyParameters demands a List<Int64> here, even though the private
                        // method takes any IEnumerable<Int64>.
                        result = CheckIfEntitiesOnTrips((List<Int64>)parameters[0]);
                        break;
                    }
                case CustomFunction.GetAllUncompletedScheduledEntityDetails:
                    {
                        VerifyParameters<Guid, BusinessObjectType>(customFunction, parameters);
                        // This goes straight to the DAC, with no business-layer step and no
                        // exception handling.
                        result = ((ScheduledEntityDAC)DAC).GetAllUncompletedScheduledEntityDetails((Guid)parameters[0], (BusinessObjectType)parameters[1]);
                        break;
                    }
                case CustomFunction.UpdateScheduledEntitiesWorkStations:
                    {
                        // This has no result, so the caller gets null back.
                        VerifyParameters<IEnumerable<ScheduledEntityDetails>>(customFunction, parameters);
                        ((ScheduledEntityDAC)DAC).UpdateScheduledEntitiesWorkStations((IEnumerable<ScheduledEntityDetails>)parameters[0]);
                        break;
                    }
                case CustomFunction.GetOwnerReferencesByIds:
                    {
                        VerifyParameters<BusinessObjectType, IEnumerable<Int64>>(customFunction, parameters);
                        result = ((ScheduledEntityDAC)DAC).GetOwnerReferencesByIds((BusinessObjectType)parameters[0],(IEnumerable<Int64>)parameters[1]);
                        break;
                    }
                case CustomFunction.CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled:
                    {
                        VerifyParameters(customFunction, parameters, new Type[]
                            {
                                typeof (Calendar),
                                typeof (string),
                                typeof (string),
                                typeof (string),
                                typeof (IList<KeyValuePair<Guid, Guid>>),
                                typeof (string),
                                typeof (BusinessObjectType),
                                typeof (Guid)
                            });
                        // The eight parameters are the calendar, the template SQL, the primary and
                        // secondary key field names, the metadata ID pairs, the where clause, the
                        // owner type and the work station ID. They all go unchanged to the DAC
                        // query.
                        result = CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled((Calendar)parameters[0], (string)parameters[1], (string)parameters[2], (string)parameters[3],
                            (IList<KeyValuePair<Guid, Guid>>)parameters[4], (string)parameters[5], (BusinessObjectType)parameters[6], (Guid)parameters[7]);
                        break;
                    }
                default:
                    {
                        // This is reached only for a value that none of the cases above handles.
                        VerifyNotImplementedFunction(customFunction);
                        break;
                    }
            }

            return result;
        }

        #endregion Execute Custom Function

        #region CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled

        /// <summary>
        /// Stores a scheduled entry of the calendar for each uncompleted entity that its triggers
        /// mark as scheduled but that has no entry yet (the data layer reads them, with the
        /// calendar's work order template columns), on the work station given. Gives the rules
        /// broken.
        /// </summary>
        private IList<BrokenRule> CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled(Calendar calendar, string workOrderTemplateSQL, string primaryKeyField, string secondaryKeyField,
            IList<KeyValuePair<Guid, Guid>> businessObjectMetaDataList, string whereClause, BusinessObjectType ownerType, Guid workStationsId)
        {
            var brokenRules = new List<BrokenRule>();
            // Each entity goes through the inherited Insert on its own, and all broken rules are
            // gathered. A rule from one entity does not stop the rest, and an empty DAC result
            // gives an empty list.
            foreach (ScheduledEntity scheduledEntity in ((ScheduledEntityDAC)DAC).GetUncompletedEntitiesMarkedAsScheduled(calendar, workOrderTemplateSQL, primaryKeyField, secondaryKeyField,
                businessObjectMetaDataList, whereClause, ownerType, workStationsId))
            {
                brokenRules.AddRange(Insert(scheduledEntity));
            }

            return brokenRules;
        }

        #endregion

        #region CheckIfEntitiesOnTrips

        private Boolean CheckIfEntitiesOnTrips(IEnumerable<Int64> calendarUnitIds)
        {
            // The DAC's answer is returned unchanged.
            return ((ScheduledEntityDAC)DAC).CheckIfEntitiesOnTrips(calendarUnitIds);
        }

        #endregion

        #region CreateSplitScheduledEntity
        /// <summary>
        /// Create a new instance of a scheduled entity for split by copying an existing scheduled entity.
        /// </summary>
        /// <param name="scheduledEntity"></param>
        /// <param name="scheduledDate"></param>
        /// <param name="unitSize"></param>
        /// <returns></returns>
        public static ScheduledEntity CreateSplitScheduledEntity(ScheduledEntity scheduledEntity, DateTime scheduledDate, Decimal unitSize)
        {
            // A fresh Guid makes the split a separate entity. The owner, calendar, owner database
            // ID and owner type are taken from the source.
            ScheduledEntity splitScheduledEntity = new ScheduledEntity(Guid.NewGuid(), scheduledEntity.OwnerID, scheduledEntity.CalendarID, scheduledEntity.OwnerDbId, scheduledEntity.OwnerType);
            foreach (SchedulingAttributesInfo schedulingAttributesInfo in scheduledEntity.AttributesInfoList)
            {
                // Each attribute's owner database ID comes from the source scheduled entity, not
                // from the attribute being copied.
                SchedulingAttributesInfo splitSchedulingAttributesInfo = new SchedulingAttributesInfo(schedulingAttributesInfo.MetaDataObjectID, schedulingAttributesInfo.MetaDataPropertyID, schedulingAttributesInfo.Value, scheduledEntity.OwnerDbId, schedulingAttributesInfo.OwnerType, schedulingAttributesInfo.ConditionalFormattingId);
                // This builds a new list, so changing configuration IDs on the split copy leaves
                // the source attribute's list as it was.
                splitSchedulingAttributesInfo.ConfigurationID = new List<Guid>(schedulingAttributesInfo.ConfigurationID);
                splitSchedulingAttributesInfo.ForeignObjectId = schedulingAttributesInfo.ForeignObjectId;
                splitSchedulingAttributesInfo.ForeignPropertyId = schedulingAttributesInfo.ForeignPropertyId;
                splitScheduledEntity.AttributesInfoList.Add(splitSchedulingAttributesInfo);
            }
            splitScheduledEntity.CalendarUnitsID = scheduledEntity.CalendarUnitsID;
            splitScheduledEntity.CalendarUnitsDbID = scheduledEntity.CalendarUnitsDbID;
            splitScheduledEntity.WorkStationsID = scheduledEntity.WorkStationsID;
            splitScheduledEntity.ScheduledDate = scheduledDate;
            splitScheduledEntity.UnitSize = unitSize;
            splitScheduledEntity.UnitSizeCalculationType = scheduledEntity.UnitSizeCalculationType;
            splitScheduledEntity.TripsId = scheduledEntity.TripsId;
            splitScheduledEntity.TripsOrder = scheduledEntity.TripsOrder;
            // The copy is only built here and nothing in this method stores it. The source entity
            // is left unchanged, and the caller supplies the new date and unit size.
            splitScheduledEntity.IsSplit = true;

            return splitScheduledEntity;
        }
        #endregion

        #region ScheduleEntityForGivenDate

        /// <summary>
        /// Schedules an owner for a given date.
        /// </summary>
        /// <param name="scheduledEntity"></param>
        /// <param name="scheduledDate"></param>
        private IList<BrokenRule> ScheduleEntityForGivenDate(ScheduledEntity scheduledEntity, DateTime scheduledDate, Guid[] configureTrackingPointIDs, Guid? personnelId, BusinessObjectType schedulingLevel)
        {
            //Insert the entity.
            ((ScheduledEntityDAC)DAC).Insert(scheduledEntity);
            
            //Update the tracking points that need to be completed at the scheduled date
            return ((TrackingPointBC)BCMapper.Instance.GetBC(DataContext, typeof(TrackingPoint).Name)).UpdateTrackingPointForScheduling(configureTrackingPointIDs, scheduledEntity.OwnerDbId, scheduledDate, personnelId, schedulingLevel);
        }
        #endregion ScheduleEntityForGivenDate

        #region UnScheduleAScheduledEntity
        /// <summary>
        /// Unschedules a scheduled entity and updates its tracking points.
        /// </summary>
        private IList<BrokenRule> UnScheduleAScheduledEntity(ScheduledEntity scheduledEntity, Guid[] configureTrackingPointIDs, Guid? personnelId, BusinessObjectType schedulingLevel)
        {
            // The list starts empty so that an exception can be recorded. On success it is
            // replaced by the list TrackingPointBC returns.
            List<BrokenRule> brokenRuleList = new List<BrokenRule>();
            try
            {
                //Delete the entity.
                ((ScheduledEntityDAC)DAC).Delete(scheduledEntity);

                //Update the tracking point tables to reflect unscheduling.
                brokenRuleList = ((TrackingPointBC)BCMapper.Instance.GetBC(DataContext, typeof(TrackingPoint).Name)).UpdateTrackingPointForScheduling(configureTrackingPointIDs, scheduledEntity.OwnerDbId, null, personnelId, schedulingLevel);
            }
            catch (Exception ex)
            {
                // Any exception from the delete or from the tracking point update ends up as one
                // rule holding only its message. If the delete went through before the update
                // threw, nothing in this method reverses it.
                brokenRuleList.Add(new BrokenRule(ex.Message, null, null));
            }

            return brokenRuleList;
        }
        #endregion UnScheduleAScheduledEntity

        #region CompleteScheduledEntity
        // It will update scheduled entity complete date and associated/inherited tracking points
        private IList<BrokenRule> CompleteScheduledEntity(ScheduledEntity scheduledEntity, DateTime? completedDate, Guid[] configureTrackingPointIDs, Guid? personnelId, BusinessObjectType schedulingLevel)
        {
            //Update the entity.
            ((ScheduledEntityDAC)DAC).Update(scheduledEntity);

            // completedDate reaches only the tracking point update, and the entity is written with
            // whatever values it already holds. Unlike UnScheduleAScheduledEntity, exceptions from
            // either call are not caught here and reach the caller.
            return ((TrackingPointBC)BCMapper.Instance.GetBC(DataContext, typeof(TrackingPoint).Name)).UpdateTrackingPointForScheduling(configureTrackingPointIDs, scheduledEntity.OwnerDbId, completedDate, personnelId, schedulingLevel);

        }

        #endregion CompleteScheduledEntity

        #region ProcessScheduledEntitiesForChangeInTrackingPoint
        /// <summary>
        /// Updates the scheduled entity date for all incomplete scheduled entities when associated tracking points are completed.
        /// </summary>
        /// <param name="trackingPoint"></param>
        /// <param name="calendarIdToExclude"></param>
        /// <param name="workStationsId"></param>
        /// <param name="calendarsId"></param>
        public IList<BrokenRule> ProcessScheduledEntitiesForChangeInTrackingPoint(TrackingPoint trackingPoint, Guid? calendarIdToExclude, Guid? workStationsId, Guid calendarsId)
        {
            List<BrokenRule> errorList = new List<BrokenRule>();
            try
            {
                ((ScheduledEntityDAC)DAC).ProcessScheduledEntitiesForChangeInTrackingPoint(trackingPoint, calendarIdToExclude, workStationsId, calendarsId);
            }
            catch (Exception ex)
            {
                // A DAC failure comes back as one BrokenRule instead of being thrown, so callers
                // must check the list to see whether it worked.
                errorList.Add(new BrokenRule(ex.Message, null, null));
            }

            return errorList;
        } 
        #endregion ProcessScheduledEntitiesForChangeInTrackingPoint

        #region ProcessScheduledEntitiesForChangeInTrackingPoints
        /// <summary>
        /// Updates the scheduled entity date for all incomplete scheduled entities when associated tracking points are completed.
        /// </summary>
        /// <param name="trackingPoints"></param>
        /// <param name="calendarIdToExclude"></param>
        /// <param name="workStationIds"></param>
        /// <param name="calendarIds"></param>
        public IList<BrokenRule> ProcessScheduledEntitiesForChangeInTrackingPoints(TrackingPoint[] trackingPoints, Guid? calendarIdToExclude, Guid?[] workStationIds, Guid[] calendarIds)
        {
            // With exactly one tracking point and one work station, the single-item path runs
            // using the first calendar ID. For example, one point, one station and calendar IDs
            // [A, B] give a call with A only, and B is ignored. An empty calendarIds array makes
            // First throw here, outside the try.
            if (trackingPoints.Count() == 1 && workStationIds.Count() == 1)
            {
                return ProcessScheduledEntitiesForChangeInTrackingPoint(trackingPoints.First(), calendarIdToExclude, workStationIds.First(), calendarIds.First());
            }
            List<BrokenRule> errorList = new List<BrokenRule>();
            try
            {
                ((ScheduledEntityDAC)DAC).ProcessScheduledEntitiesForChangeInTrackingPoints(trackingPoints, calendarIdToExclude, workStationIds, calendarIds);
            }
            catch (Exception ex)
            {
                // In the bulk path, as in the single one, the exception message is returned as a
                // rule rather than rethrown.
                errorList.Add(new BrokenRule(ex.Message, null, null));
            }

            return errorList;
        } 
        #endregion ProcessScheduledEntitiesForChangeInTrackingPoints

        #region UpdateScheduledUnitSize
        /// <summary>
        /// SchedulingUnitBC calls this after a single scheduling unit is updated, so that the
        /// scheduled entries tied to that unit's ID take its new size. An exception becomes one
        /// BrokenRule.
        /// </summary>
        internal IList<BrokenRule> UpdateScheduledUnitSize(Int64 schedulingUnitId, Decimal unitSize)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            try
            {
                ((ScheduledEntityDAC)DAC).UpdateScheduledUnitSize(schedulingUnitId, unitSize);
            }
            catch (Exception e)
            {
                brokenRules.Add(new BrokenRule(e.Message, null, null));
            }
            return brokenRules;
        }

        /// <summary>
        /// This is the bulk form of the overload above, used after scheduling units are updated
        /// together. Its error handling is the same.
        /// </summary>
        internal IList<BrokenRule> UpdateScheduledUnitSize(IEnumerable<SchedulingUnit> entities)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                ((ScheduledEntityDAC)DAC).UpdateScheduledUnitSize(entities);
            }
            catch (Exception e)
            {
                brokenRules.Add(new BrokenRule(e.Message, null, null));
            }
            return brokenRules;
        }

        #endregion

        #endregion Custom Functions
    }
}

/*
 * Handles TrackingPoint child entities and keeps scheduling in step with them. After a single
 * insert or update, after a bulk insert, and after a successful UpdateTrackingPoint custom call,
 * it fetches the ScheduledEntityBC through BCMapper and asks it to reprocess scheduled entities
 * for the changed tracking points. Audit history, updates for a scheduling level and parent
 * updates from group item changes delegate straight to TrackingPointDAC. Those DAC paths catch
 * exceptions and return them as BrokenRule lists instead of throwing.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.Scheduling;
using LormeNix.ProjectManagement.DataAccess.TrackingPoints;
using System.Linq;

namespace LormeNix.ProjectManagement.BusinessLogic.TrackingPoints
	{
	public class TrackingPointBC : ChildEntityBC<TrackingPoint>, ISaveBulkChangesBC, ITrackingPointBC
		{
		#region Private Properties

		/// <summary>
		/// Casts the base DAC to TrackingPointDAC; every data call below goes through it.
		/// </summary>
		protected TrackingPointDAC DAC { get { return ( TrackingPointDAC )base.DAC; } }

		#endregion Private Properties

		#region Protected Methods

		protected override IEnumerable<BrokenRule> AfterDatabaseUpdate( BaseEntity entity )
			{
			// Scheduling runs with no calendar excluded, no workstation and Guid.Empty as the
			// calendar; this overload returns no rules, so only an exception can stop the hook.
			ProcessScheduling( ( TrackingPoint )entity, null, null, Guid.Empty );
			return base.AfterDatabaseUpdate( entity );
			}

		protected override IEnumerable<BrokenRule> AfterDatabaseInsert( BaseEntity entity )
			{
			ProcessScheduling( ( TrackingPoint )entity, null, null, Guid.Empty );
			return base.AfterDatabaseInsert( entity );
			}

		#endregion Protected Methods

		#region Public Methods

		public override object ExecuteCustomFunction( Enum customFunction, object[] parameters )
			{
			VerifyCustomFunction<CustomFunction>( customFunction );
			return ExecuteCustomFunction( ( CustomFunction )customFunction, parameters );
			}

		public enum CustomFunction
			{
			UpdateTrackingPoint,
			CreateAuditHistoryForTrackingPoints
			}

		public object ExecuteCustomFunction( CustomFunction customFunction, object[] parameters )
			{
			object result = null;
			switch ( customFunction )
				{
				case CustomFunction.UpdateTrackingPoint:
					// Nothing checks these parameters: the array must hold tracking points, an
					// excluded calendar id, workstation ids and calendar ids in that order. A
					// wrong type or a short array throws here, outside UpdateTrackingPoint's try.
					result = UpdateTrackingPoint( ( IEnumerable<TrackingPoint> )parameters[0], ( Guid? )parameters[1], ( IEnumerable<Guid?> )parameters[2], ( IEnumerable<Guid> )parameters[3] );
					break;

				case CustomFunction.CreateAuditHistoryForTrackingPoints:
					result = CreateAuditHistoryForTrackingPoints( ( IEnumerable<TrackingPoint> )parameters[0] );
					break;

				default:
					VerifyNotImplementedFunction( customFunction );
					break;
				}
			return result;
			}

		private object CreateAuditHistoryForTrackingPoints( IEnumerable<TrackingPoint> trackingPoints )
			{
			List<BrokenRule> brokenRules = new List<BrokenRule>();
			try
				{
				DAC.CreateAuditHistoryForTrackingPoints( trackingPoints );
				}
			catch ( Exception e )
				{
				// Only the exception message is kept in the returned rule.
				brokenRules.Add(new BrokenRule( e.Message ));
				}
			return brokenRules;
			}

		private IList<BrokenRule> UpdateTrackingPoint( IEnumerable<TrackingPoint> trackingPoints, Guid? calendarIdToExclude, IEnumerable<Guid?> workStationIds, IEnumerable<Guid> calendarIds )
			{
			List<BrokenRule> br = new List<BrokenRule>();
			// Materialized once so the same array feeds both the bulk update and scheduling.
			var trackingPointsArray = trackingPoints.ToArray();
			try
				{
				br.AddRange( UpdateBulkChanges( trackingPointsArray ) );
				// Scheduling runs only when the update produced no broken rules; for example, one
				// validation rule from UpdateBulkChanges skips scheduling and is returned alone. A
				// null workstation or calendar list throws inside the try and comes back as a
				// rule.
				if ( !br.Any() )
					br.AddRange( ProcessScheduling( trackingPointsArray, calendarIdToExclude, workStationIds.ToArray(), calendarIds.ToArray() ) );
				}
			catch ( Exception e )
				{
				br.Add(new BrokenRule( e.Message ));
				}
			return br;
			}

		/// <summary>
		/// This will only update <see cref="TrackingPoint"/>'s for their configured scheduling level.
		/// It will not update the entities that uses the tracking points.
		/// </summary>
		public List<BrokenRule> UpdateTrackingPointForScheduling( Guid[] configureTrackingPointIDs, long ownerDbId, DateTime? trackingPointDate,
			Guid? personnelId, BusinessObjectType schedulingLevel )
			{
			var brs = new List<BrokenRule>();
			try
				{
				// A supplied date sets updateExpDateOnly to true, and a null date passes false.
				var updateExpDateOnly = trackingPointDate.HasValue;
				DAC.UpdateTrackingPointForScheduling( configureTrackingPointIDs, ownerDbId, trackingPointDate, personnelId, schedulingLevel, updateExpDateOnly );
				}
			catch ( Exception ex )
				{
				brs.Add(new BrokenRule( ex.Message ));
				}
			return brs;
			}

		public IList<BrokenRule> UpdateParentTrackingPointDetails( IEnumerable<IGroupItem> addedGroupItems, IEnumerable<IGroupItem> removedGroupItems, Group group, BusinessObjectType trackingPointOwnerType, bool autoPopulateSdg = false )
			{
			List<BrokenRule> br = new List<BrokenRule>();
			try
				{
				// Errors from the DAC become a BrokenRule holding the exception message;
				// autoPopulateSdg is false unless the caller gives it.
				DAC.UpdateParentTrackingPointDetails( addedGroupItems, removedGroupItems, group, trackingPointOwnerType, autoPopulateSdg );
				}
			catch ( Exception e )
				{
				br.Add(new BrokenRule( e.Message ));
				}
			return br;
			}

		private void ProcessScheduling( TrackingPoint trackingPoint, Guid? calendarIdToExclude, Guid? workStationId, Guid calendarId )
			{
			// The scheduling BC is fetched from BCMapper by the simple name of ScheduledEntity and
			// cast with as, so a different mapped type yields null.
			var berforeBC = BCMapper.Instance.GetBC( DataContext, typeof( ScheduledEntity ).Name ) as ScheduledEntityBC;
			berforeBC.ProcessScheduledEntitiesForChangeInTrackingPoint( trackingPoint, calendarIdToExclude, workStationId, calendarId );
			}

		/// <summary>
		/// Unlike the single-entity overload, this one returns ScheduledEntityBC's broken rules to
		/// the caller.
		/// </summary>
		private IList<BrokenRule> ProcessScheduling( TrackingPoint[] trackingPoints, Guid? calendarIdToExclude, Guid?[] workStationIds, Guid[] calendarIds )
			{
			var berforeBC = BCMapper.Instance.GetBC( DataContext, typeof( ScheduledEntity ).Name ) as ScheduledEntityBC;
			return berforeBC.ProcessScheduledEntitiesForChangeInTrackingPoints( trackingPoints, calendarIdToExclude, workStationIds, calendarIds );
			}

		public override Type[] GetParentTypesForChildrenOfMasterContainer( Type masterContainerType )
			{
			// The same four parent types come back whatever masterContainerType is passed.
			return new Type[]
				{
					typeof (BusinessEntities.InquiriesQuotesOrders.OrderTransaction),
					typeof (BusinessEntities.ProductItemStructures.Structure),
					typeof (BusinessEntities.ProductItemStructures.Item),
					typeof (Group)
				};
			}

		#endregion Public Methods

		#region Obsolete

		/// <summary>
		/// Of the bulk hooks in this region, only AfterDatabaseInsert does any work; the others
		/// return empty lists.
		/// </summary>
		public IEnumerable<BrokenRule> AfterDatabaseDelete( BaseEntity[] entities )
			{
			return new List<BrokenRule>();
			}

		public IEnumerable<BrokenRule> AfterDatabaseInsert( BaseEntity[] entities )
			{
			// One null and one Guid.Empty are added per entity, so three entities give two arrays
			// of length three. Each inserted tracking point is then scheduled with no workstation,
			// an empty calendar id and no excluded calendar.
			var calendarIdToExclude = new List<Guid?>();
			var calendarIds = new List<Guid>();
			foreach ( var x in entities )
				{
				calendarIdToExclude.Add( null );
				calendarIds.Add( Guid.Empty );
				}
			return ProcessScheduling( entities.Cast<TrackingPoint>().ToArray(), null, calendarIdToExclude.ToArray(), calendarIds.ToArray() );
			}

		public IEnumerable<BrokenRule> AfterDatabaseUpdate( BaseEntity[] entities )
			{
			return new List<BrokenRule>();
			}

		public IEnumerable<BrokenRule> BeforeDatabaseDelete( BaseEntity[] entities )
			{
			return new List<BrokenRule>();
			}

		public IEnumerable<BrokenRule> BeforeDatabaseInsert( BaseEntity[] entities )
			{
			return new List<BrokenRule>();
			}

		public IEnumerable<BrokenRule> BeforeDatabaseUpdate( BaseEntity[] entities )
			{
			return new List<BrokenRule>();
			}

		public IEnumerable<BrokenRule> Delete( BaseEntity[] entities )
			{
			// Bulk delete and insert go straight to the base bulk methods, with no scheduling
			// step.
			return DeleteBulkChanges( entities );
			}

		public IEnumerable<BrokenRule> Insert( BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection )
			{
			return InsertBulkChanges( entities, entityParentInfoCollection );
			}

		public IEnumerable<BrokenRule> Update( BaseEntity[] entities )
			{
			var brs = new List<BrokenRule>();
			// Any broken rule other than a DeletionConflictBrokenRule still reaches the caller.
			brs.AddRange( UpdateBulkChanges( entities ) );

			/*
			 Dev 25.2 (Dallas) we need to update the CurrentProductionOutputDate value without updating the production end date
			 that's why we are returning deletion conflict rule to the business logic to check if the production end date needs to be updated or not
			 we only need to update the CurrentProductionOutputDate as part of stacking
			 */
			return brs.Where( br => !( br is DeletionConflictBrokenRule ) ).ToArray();
			}

		public IEnumerable<BrokenRule> ValidateForDatabaseDelete( BaseEntity[] entities )
			{
			return new List<BrokenRule>();
			}

		public IEnumerable<BrokenRule> ValidateForDatabaseInsert( BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection )
			{
			return new List<BrokenRule>();
			}

		public IEnumerable<BrokenRule> ValidateForDatabaseInsert( BaseEntity[] entities )
			{
			return new List<BrokenRule>();
			}

		public IEnumerable<BrokenRule> ValidateForDatabaseUpdate( BaseEntity[] entities )
			{
			return new List<BrokenRule>();
			}

		#endregion Obsolete
		}
	}

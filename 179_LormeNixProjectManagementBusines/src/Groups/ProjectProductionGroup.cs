using System;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
	/// <summary>
	/// ProjectProductionGroup is a collection of structure groups which need to be tracked with labor reporting, cutting sorts, and job boards.
	/// </summary>
	[Serializable]
	public class ProjectProductionGroup : ProjectGroup, IProductionDetail
	{
		/// <summary>
		/// These fixed definition ids pick out which tracking points supply the scheduled and
		/// completed dates.
		/// </summary>
		private static readonly Guid _scheduledTrackingPointId = new Guid("4B196C6C-D4AB-45D3-8398-526E5C0265FB");
		private static readonly Guid _completedTrackingPointId = new Guid("144D39B5-C9FE-4317-99FB-D5F17196EF89");

		private Guid? _laborCostSchemesId;
		private Guid? _cuttingSortsId;
		private Guid? _workStationsId;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of ProjectProductionGroup.
		/// </summary>
		public ProjectProductionGroup()
			: base(GroupType.ProjectProductionGroup)
		{
		}

		/// <summary>
		/// Initializes a new instance of ProjectProductionGroup by providing its <paramref name="id"/>.
		/// </summary>
		/// <param name="id">Id of this object.</param>
		public ProjectProductionGroup(Guid id)
			: base(id, GroupType.ProjectProductionGroup)
		{
		}

		/// <summary>
		/// Initializes a new instance of ProjectProductionGroup.
		/// </summary>
		/// <param name="id">Id of this object.</param>
		/// <param name="databaseId"></param>
		/// <param name="containerId">Id of the container that contains this object.</param>
		/// <param name="containerDbId"></param>
		/// <param name="reference"></param>
		/// <param name="description"></param>
		/// <param name="note"></param>
		/// <param name="order"></param>
		/// <param name="timestamp"></param>
		/// <param name="laborCostSchemesId"></param>
		/// <param name="cuttingSortsId"></param>
		/// <param name="workStationsId"></param>
		/// <param name="createdTime"></param>
		public ProjectProductionGroup(Guid id, long databaseId, Guid containerId, long containerDbId, string reference, string description, string note, int order, SqlBinary timestamp, Guid? laborCostSchemesId, Guid? cuttingSortsId, Guid? workStationsId, long createdTime)
			: base(id, databaseId, containerId, containerDbId, GroupType.ProjectProductionGroup, reference, description, note, order, createdTime, timestamp)
		{
			_laborCostSchemesId = laborCostSchemesId;
			_cuttingSortsId = cuttingSortsId;
			_workStationsId = workStationsId;
		}

		#endregion Constructors

		#region properties

		public DateTime? ScheduledDate
		{
			get { 
				// The date is null when no tracking point with this definition exists.
				var scheduledDatePoint =  TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == _scheduledTrackingPointId);
							return scheduledDatePoint != null ? scheduledDatePoint.TrackingPointDate : null; }
		}

		public DateTime? CompletedDate
		{
			get { 
				var completedDatePoint = TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == _completedTrackingPointId);
				return completedDatePoint != null ? completedDatePoint.TrackingPointDate : null; }
		}

		public override BusinessObjectType BusinessObjectType
		{
			get { return BusinessObjectType.ProjectProductionGroup; }
		}

		public Guid? LaborCostSchemesId
		{
			get { return _laborCostSchemesId; }
			set
			{
				// The change event fires only when the value actually changes.
				if( _laborCostSchemesId != value )
				{
					_laborCostSchemesId = value;
					OnPropertyChanged("LaborCostSchemesId");
				}
			}
		}

		public Guid? CuttingSortsId
		{
			get { return _cuttingSortsId; }
			set
			{
				if( _cuttingSortsId != value )
				{
					_cuttingSortsId = value;
					OnPropertyChanged("CuttingSortsId");
				}
			}
		}

		public Guid? WorkStationsId
		{
			get { return _workStationsId; }
			set
			{
				if (_workStationsId != value)
				{
					// Guid.Empty is stored as null, so "no work stations" has a single
					// representation.
					_workStationsId = value == Guid.Empty ? null : value;
					OnPropertyChanged("WorkStationsId");
				}
			}
		}

		#endregion properties
	}
}

using System;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
	/// <summary>
	/// The SealGroup is used to track that an engineering company is working on sealing the trusses within the group.  A seal group is defined for each engineer company that will be used to seal trusses.)
	/// The SealGroup is a collection of seal group items which will hold the truss ids that
	/// will need to be sealed by the engineering company.
	/// </summary>
	public class SealGroup : Group
	{
		/// <summary>
		/// Constructor to use when creating a new seal group and setting the defaults.
		/// </summary>
		/// <param name="structureId">Structure Id.</param>
		/// <param name="structureDbId">Structure Database Id.</param>
		/// <param name="trackingNumber">Seal Group Tracking Number.</param>
		/// <param name="status">Seal Group Status.</param>
		/// <param name="userId">User Id.</param>
		/// <param name="sentDateTime">Date and Time sealing request sent.</param>
		/// <param name="order">Sequential order in which item is shown in group.</param>
		public SealGroup( Guid structureId, long structureDbId, string trackingNumber, string status, Guid userId, DateTime sentDateTime, int order )
			: base( GroupType.SealGroup )
		{
			// The containing structure supplies the group container id, so each seal group belongs
			// to one structure.
			GroupContainerId = structureId;
			GroupContainerDbId = structureDbId;
			_trackingNumber = trackingNumber;
			_status = status;
			// A new request starts with no artifact data. The refreshed time stays null until a
			// status refresh sets it.
			_artifactStatus = SealArtifactStatus.None;
			_userId = userId;
			_sentDateTime = sentDateTime;
			// New seal groups get an empty reference and a null description and note.
			Reference = string.Empty;
			ItemOrder = order;
			Description = null;
			Note = null;
			// Both constructors create an empty item collection; items are not loaded here.
			_sealGroupItems = new OrderedEntityCollection<SealGroupItem>();
		}

		/// <summary>
		/// Populates a new instance of the seal group from the database.
		/// </summary>
		/// <param name="id">Seal Group ID.</param>
		/// <param name="databaseId">Seal Group Database Id.</param>
		/// <param name="structureId">Structure Id.</param>
		/// <param name="structureDbId">Structure Database Id.</param>
		/// <param name="reference">Seal Group Reference.</param>
		/// <param name="description">Seal Group Description.</param>
		/// <param name="note">Seal Group Note.</param>
		/// <param name="trackingNumber">Seal Group Tracking Number.</param>
		/// <param name="status">Seal Group Status.</param>
		/// <param name="artifactStatus">Artifact Data Status.</param>
		/// <param name="userId">User Id.</param>
		/// <param name="sentDateTime">Date and Time sealing request sent.</param>
		/// <param name="refreshedDateTime">Date and time when the status was last refreshed.</param>
		/// <param name="order">Sequential order in which group is shown.</param>
		/// <param name="createdTime">The date and time created.</param>
		/// <param name="timestamp">Timestamp.</param>
		public SealGroup( Guid id, long databaseId, Guid structureId, long structureDbId, string reference, string description, string note, string trackingNumber, string status, SealArtifactStatus artifactStatus, Guid userId, DateTime sentDateTime, DateTime? refreshedDateTime, int order, long createdTime, SqlBinary timestamp )
			: base( id, databaseId, structureId, structureDbId, GroupType.SealGroup, reference, description, note, order, createdTime, timestamp )
		{
			// The database constructor passes the reference, description, note, order and
			// timestamp through the base.
			_trackingNumber = trackingNumber;
			_status = status;
			_artifactStatus = artifactStatus;
			_userId = userId;
			_sentDateTime = sentDateTime;
			_refreshedDateTime = refreshedDateTime;			
			_sealGroupItems = new OrderedEntityCollection<SealGroupItem>();
		}

		/// <summary>
		/// Gets the tracking number.	 
		/// </summary>
		public string TrackingNumber
		{
			// The tracking number, user and sent time are fixed once constructed; only status,
			// artifact status and refreshed time can change.
			get { return _trackingNumber; }
		}

		/// <summary>
		/// Gets or sets the status.	 
		/// </summary>
		public string Status
		{
			get { return _status; }
			set { Set<string>(ref _status, value, "Status"); }
		}

		/// <summary>
		/// Gets or sets the artifact status
		/// </summary>
		public SealArtifactStatus ArtifactStatus
		{
			get { return _artifactStatus; }
			set { Set<SealArtifactStatus>(ref _artifactStatus, value, "ArtifactStatus"); }
		}

		/// <summary>
		/// Gets the user id.
		/// </summary>
		public Guid UserId
		{
			get { return _userId; }
		}

		/// <summary>
		/// Gets the sent date time.
		/// </summary>
		public DateTime SentDateTime
		{
			get { return _sentDateTime; }
		}

		/// <summary>
		/// Gets or sets the refreshed date and time.
		/// </summary>
		public DateTime? RefreshedDateTime
		{
			get { return _refreshedDateTime; }
			// Set is called with DateTime on a nullable field, so it relies on the DateTime?
			// overload of Set.
			set { Set<DateTime>(ref _refreshedDateTime, value, "RefreshedDateTime"); }
		}

		public override BusinessObjectType BusinessObjectType
		{
			get { return BusinessObjectType.SealGroup; }
		}

		#region Collection editing

		/// <summary>
		/// The seal group items are the group items used by the base collection handling.
		/// </summary>
		public override IEntityCollection GroupItems
		{
			get { return _sealGroupItems; }
		}
		#endregion

		private OrderedEntityCollection<SealGroupItem> _sealGroupItems;

		private string _trackingNumber;
		private string _status;
		private SealArtifactStatus _artifactStatus;
		private Guid _userId;
		private DateTime _sentDateTime;
		private DateTime? _refreshedDateTime;

	}
}

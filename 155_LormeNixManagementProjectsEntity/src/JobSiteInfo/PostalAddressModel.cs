using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Foundation.Utilities;
using ProjectManagement = LormeNix.ProjectManagement;
using ProjectManagementBusinessEntities = LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo
{
	/// <summary>
	/// Postal address row. The owner is held as Owner_Id plus OwnerTypeByte with no foreign key
	/// declared, so EF neither enforces nor navigates it. RecordVersion is the concurrency token
	/// checked on update.
	/// </summary>
	[Table("BusinessMgmt.PostalAddresses")]
	public sealed class PostalAddressModel : ObservableObject
	{
		#region Members

		private String _city;
		private String _postalCode;
		private String _state;
		private String _streetLineOne;
		private String _streetLineTwo;
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the city.
		/// </summary>
		[Column("City")]
		public String City
		{
			get { return _city; }
			set { Set(ref _city, value); }
		}

		/// <summary>
		/// Gets or sets the unique identifier.
		/// </summary>
		[Column("PostalAddressesId")]
		[Key]
		public Guid Id { get; private set; }

		/// <summary>
		/// This has a private setter and no other writer in this class, so it carries whatever EF
		/// reads from the column.
		/// </summary>
		[Column("IsDisplayed")]
		public Boolean IsDisplayed { get; private set; }

		[Column("Owner_Id")]
		public Int64? OwnerDatabaseId { get; internal set; }

		[Column("OwnerType")]
		public Byte OwnerTypeByte { get; internal set; }

		/// <summary>
		/// Gets or sets the postal code.
		/// </summary>
		/// <value>The postal code.</value>
		[Column("PostalCode")]
		public String PostalCode
		{
			get { return _postalCode; }
			set { Set(ref _postalCode, value); }
		}

		/// <summary>
		/// Gets or sets the record version.
		/// </summary>
		[Timestamp]
		[Column("RecordVersion")]
		public Byte[] RecordVersion { get; private set; }

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		[Column("State")]
		public String State
		{
			get { return _state; }
			set { Set(ref _state, value); }
		}

		/// <summary>
		/// Gets or sets the first line of the street.
		/// </summary>
		[Column("Street")]
		public String StreetLineOne
		{
			get { return _streetLineOne; }
			set { Set(ref _streetLineOne, value); }
		}

		/// <summary>
		/// Gets or sets the second line of the street.
		/// </summary>
		[Column("Street2")]
		public String StreetLineTwo
		{
			get { return _streetLineTwo; }
			set { Set(ref _streetLineTwo, value); }
		}

		#endregion
	}
}

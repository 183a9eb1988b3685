using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Management.Projects.EntityFramework.Models.Tract
{
	/// <summary>
	/// 
	/// This entity is associated with a BusinessMgmt.Structure (elevation) because it needs a ProjectsId to work.  
	/// The elevation is the related model in Reach/UpMod or Configure.
	/// 
	/// It will have a related entity to a tract option and a configured model.
	/// The TractOptionModel is a potential option available to the tract.  Typical they will have a name and price.
	/// The ConfiguredModel is the TractMasterOption that contains the group of TractOptionElevationModel entity that define the instance of this model.
	/// Each configured model can have 0 or 1 TractOptionElevationModel for every TractOptionModel associated with a given Elevation.
	/// </summary>
	[Table("BusinessMgmt.TractOptionStructure")]
	public class TractOptionElevationModel
	{
		/// <summary>
		/// Links one TractOptionModel to one elevation. Price on this row is stored apart from
		/// TractOptionModel.Price.
		/// </summary>
		[Column("TractOptionStructure_Id")]
		[Key]
		public long DatabaseId { get; private set; }

		/// <summary>
		/// Also supplies the ProjectsId-bearing structure this link needs.
		/// </summary>
		[Column("Structures_Id")]
		[ForeignKey(nameof(ElevationModel))]
		public long StructuresId { get; set; }

		public TractElevationModel? ElevationModel { get; private set; }

		[Column("TractOption_Id")]
		[ForeignKey(nameof(TractOption))]
		public long TractOptionId { get; set; }

		/// <summary>
		/// virtual, with the class left unsealed, lets EF lazy-load the option through a derived
		/// proxy.
		/// </summary>
		public virtual TractOptionModel? TractOption { get; private set; }

		[Column("Price")]
		public decimal Price { get; set; }

		[Timestamp]
		[Column("RecordVersion")] public byte[]? RecordVersion { get; private set; }

		/// <summary>
		/// Other side of TractMasterOptionModel.Options; a row may belong to any number of
		/// configured models.
		/// </summary>
		public ICollection<TractMasterOptionModel> ConfiguredModels { get; set; } = new HashSet<TractMasterOptionModel>();
	}
}

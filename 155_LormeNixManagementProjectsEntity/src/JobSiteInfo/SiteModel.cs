using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo
{
	/// <summary>
	/// Minimal site row. The parameterless constructor is what EF uses when reading rows.
	/// </summary>
	[Table("BusinessMgmt.Site")]
	public sealed class SiteModel
	{
		#region Constructors

		/// <summary>
		/// Instantiates a new instance of the SiteModel class.
		/// </summary>
		public SiteModel()
		{
		}

		/// <summary>
		/// Instantiates a new instance of the SiteModel class.
		/// </summary>
		/// <param name="databaseId">The database Id.</param>
		/// <param name="name">The Site name.</param>
		public SiteModel(Int64 databaseId, String name)
		{
			// Sets the key directly instead of letting the database assign it. A negative id is
			// treated as no site when assigned to JobSiteInfoModel.Site.
			DatabaseId = databaseId;
			Name = name;
		}
		#endregion

		#region Properties

		[Column("Site_Id")]
		[Key]
		public Int64 DatabaseId { get; private set; }

		[Column("SiteName")]
		public String Name { get; private set; }

		#endregion
	}
}

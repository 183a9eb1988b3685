/*
 * Finds the postal address stored for an owner, keyed by the owner's database id and an address
 * type kept in a byte column.
 */
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using System.Linq;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
    public sealed class PostalAddressRepository : BaseRepository<JobSiteInfoDataContext>, IPostalAddressRepository
    {
        public PostalAddressRepository(JobSiteInfoDataContext dataContext) : base(dataContext) { }

        public PostalAddressModel GetPostalAddress(long? ownerDatabaseId, PostalAddressType ownerType)
        {
            // The enum is cast to a byte in a local first, so the query compares the stored byte
            // column with a plain value.
            byte type = (byte)ownerType;

            // No ordering is applied, so if several rows match, which one is returned is not
            // defined; with no match the result is null.
            return DataContext.PostalAddresses.FirstOrDefault(x => x.OwnerDatabaseId == ownerDatabaseId && x.OwnerTypeByte == type);
        }
    }
}

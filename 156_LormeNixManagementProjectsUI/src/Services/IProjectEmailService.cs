/*
 * Holds the e-mail threads shown for the current entity, along with a selected thread and a tab
 * caption, and offers operations to reload, print, reply and send.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Foundation.Validation;
    using LormeNix.Management.Common.UI.DisplayModels;
    using System.Threading.Tasks;

    public interface IProjectEmailService : IBaseProjectService
    {
        EnhancedObservableCollection<DisplayEmailThread> EmailThreads { get; }

        DisplayEmailThread SelectedThread { get; set; }

        string TabName { get; }

        void Print(DisplayEmailThread thread);

        void RefreshTabName(long? databaseId, BusinessObjectType? type);

        Task Reload(long? databaseId, BusinessObjectType? businessObjectType);

        /// <summary>
        /// Replying and sending run asynchronously and return a BrokenRule, which carries a
        /// validation outcome for the caller to check.
        /// </summary>
        Task<BrokenRule> ReplyTo(DisplayEmailMessage message);

        Task<BrokenRule> SendEmail(string jobReference, long ownerId, BusinessObjectType ownerType);
    }
}

/*
 * Imports mail fetched through the Exchange settings object into per-owner email threads. Run
 * fetches the messages and finds an owner for each one, which may be a project, an order
 * transaction under a project, or a structure under an order transaction. It converts each message
 * to a ProjectEmailMessage, downloads its attachments into the owner's attachment folder, and
 * saves the whole batch at once. It can then mark the fetched messages as read. A message's owner
 * comes first from a stored conversation with the same conversation id, and otherwise from
 * references in its subject via GetOwnerInfo. Both lookups use one list of active projects loaded
 * per run.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation;
using LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectEmails;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace LormeNix.Management.Integration.Production
{
    public sealed class ExchangeEmailSynchronizer
    {
        internal const string SyncManagementProjectEmails = "SyncProjectEmails";

        private readonly IExchangeWebServiceSettingsManagerBC _exchangeWebServiceSettingsManagerBC;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        public ExchangeEmailSynchronizer(IExchangeWebServiceSettingsManagerBC exchangeWebServiceSettingsManagerBC,
                                         IUnitOfWorkFactory unitOfWorkFactory)
        {
            _exchangeWebServiceSettingsManagerBC = exchangeWebServiceSettingsManagerBC;
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        public async Task Run()
        {
            // The settings object supplies the logging and mark-as-read flags and also does the
            // Exchange work: fetching messages, downloading attachments and marking messages as
            // read.
            var settings = _exchangeWebServiceSettingsManagerBC.GetSettings();

            var messages = await settings.GetMessages();

            // With no messages, no unit of work is opened and nothing is marked as read.
            if (messages.Any())
            {
                // An exception that reaches this catch is logged and not rethrown. Because saving
                // and marking come last, the whole batch is then lost: nothing is saved and
                // nothing is marked as read.
                try
                {
                    using (var emailRepo = _unitOfWorkFactory.Create<ProjectEmailUnitOfWork>())
                    using (var navigationUow = _unitOfWorkFactory.Create<NavigationUnitOfWork>())
                    {
                        // The active project tree is loaded once and searched for every message,
                        // both for known conversations and for subject matching.
                        var projects = navigationUow.ProjectRepository.GetAllActiveProjects();

                        // Converted messages are held here until the loop ends, so this list is
                        // also the only record of what the current fetch has already accepted.
                        List<ProjectEmailMessage> newMessages = new List<ProjectEmailMessage>();

                        if (settings.IsLoggingEnabled)
                            SuiteLogger.Instance.WriteInfo($"Processing {messages.Count} messages for potential import.");

                        foreach (var message in messages)
                        {
                            // A message is skipped if the same id is already in the unsaved batch
                            // or already stored. The first check is needed because pending
                            // messages are not in the database yet.
                            if (newMessages.All(x => x.MessageId != message.Id) &&
                                !emailRepo.EmailMessageRepository.CheckMessageExists(message.Id))
                            {
                                // messages will be grouped by conversation id within each owner. Projects, OTs and Structures
                                // will each have their own listing of conversations (sets of messages)
                                long ownerId = 0;
                                BusinessObjectType ownerType;
                                // A stored conversation fixes the owner, so replies join that
                                // thread even when their subject no longer carries a reference.
                                if (emailRepo.EmailMessageRepository.CheckConversationExists(message.ConversationId, out ownerId, out ownerType))
                                {
                                    DirectoryPath attachmentsPath = null;
                                    // The owner's depth in the tree follows its type: projects at
                                    // the top, order transactions as their children, structures as
                                    // grandchildren. If the owner is not among active nodes,
                                    // attachmentsPath stays null and the message is still
                                    // converted.
                                    if (ownerType == BusinessObjectType.Project)
                                    {
                                        attachmentsPath = projects.FirstOrDefault(x => x.DatabaseId == ownerId)?.AttachmentPath;
                                    }
                                    else if (ownerType == BusinessObjectType.OrderTransaction)
                                    {
                                        attachmentsPath = projects.SelectMany(x => x.Children).FirstOrDefault(x => x.DatabaseId == ownerId)?.AttachmentPath;
                                    }
                                    else if (ownerType == BusinessObjectType.Structure)
                                    {
                                        attachmentsPath = projects.SelectMany(x => x.Children).SelectMany(x => x.Children).FirstOrDefault(x => x.DatabaseId == ownerId)?.AttachmentPath;
                                    }

                                    if (settings.IsLoggingEnabled)
                                        SuiteLogger.Instance.WriteInfo($"Importing message '{message.Subject}' to existing thread.");

                                    // Unlike the subject-matching branch, this call has no catch
                                    // of its own, so a failure here aborts the whole run through
                                    // the outer handler.
                                    var projectEmailMessage = await ConvertToProjectEmailMessage(message, attachmentsPath, ownerId, ownerType, settings);

                                    if (projectEmailMessage != null)
                                        newMessages.Add(projectEmailMessage);
                                }
                                else
                                {
                                    // This catch keeps one bad message from stopping the loop. For
                                    // example, a null subject throws inside GetOwnerInfo, is
                                    // logged here, and processing moves on to the next message.
                                    try
                                    {
                                        var ownerInfo = GetOwnerInfo(projects, message.Subject, settings.IsLoggingEnabled);

                                        // Only the path is tested. The no-match result has a null
                                        // path, but so does a real match whose AttachmentPath is
                                        // null, and both are skipped.
                                        if (ownerInfo.Item1 != null)
                                        {
                                            var projectEmailMessage = await ConvertToProjectEmailMessage(message, ownerInfo.Item1, ownerInfo.Item2, ownerInfo.Item3, settings);

                                            if (projectEmailMessage != null)
                                                newMessages.Add(projectEmailMessage);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
                                    }
                                }
                            }
                        }

                        if (newMessages.Any())
                        {
                            // All new messages are added and saved in one call, after every
                            // message has been converted and its attachments downloaded.
                            emailRepo.EmailMessageRepository.AddMessages(newMessages);
                            emailRepo.SaveChanges();
                        }
                    }

                    // Runs after both units of work are disposed. It receives every fetched
                    // message, including duplicates and messages that matched no owner.
                    await MarkEmailsAsRead(messages, settings);
                }
                catch (Exception ex)
                {
                    SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
                }
            }
        }

        /// <summary>
        /// Returns the attachment path, database id and type of the owner whose reference best
        /// matches the subject. Structures are checked first, then order transactions, then
        /// projects, and the first hit returns at once.
        /// </summary>
        public static (DirectoryPath, long, BusinessObjectType) GetOwnerInfo(ICollection<IProjectNavigationNode> projects, string messageSubject,
            bool isLoggingEnabled = false)
        {
            List<IProjectNavigationNode> matchingProjects = new List<IProjectNavigationNode>();
            List<OrderTransactionModel> matchingOts = new List<OrderTransactionModel>();

            foreach (var project in projects)
            {
                // A plain substring test: it only gathers candidates, which are confirmed later by
                // token matching.
                if (messageSubject.Contains(project.Reference))
                    matchingProjects.Add(project);

                // Order transactions are searched under every project, whether or not that
                // project's reference appeared in the subject.
                foreach (var ot in project.Children)
                {
                    if (messageSubject.Contains(ot.Reference))
                    {
                        matchingOts.Add(ot);

                        foreach (var structure in ot.Children)
                        {
                            // A structure matches if its reference equals its order transaction's,
                            // or if the subject contains both joined by a hyphen. For example,
                            // order transaction "X1" with structure "S2" matches a subject
                            // containing "X1-S2".
                            if (ot.Reference.Equals(structure.Reference) || messageSubject.Contains(ot.Reference + "-" + structure.Reference))
                            {
                                if (isLoggingEnabled)
                                    SuiteLogger.Instance.WriteInfo($"Importing message '{messageSubject}' to Structure with reference '{structure.Reference}' under Order Transaction with Reference '{ot.Reference}'.");

                                return (structure.AttachmentPath, structure.DatabaseId, BusinessObjectType.Structure);
                            }
                        }
                    }
                }
            }

            // Splits on single spaces, so candidate references are rebuilt from whole words.
            var sanitisedReference = messageSubject.Split(' ');

            // Drops a trailing colon from the first word only. For example, "P100: status" gives
            // the tokens "P100" and "status", so "P100" can equal a project reference.
            if (sanitisedReference.Length > 0 && sanitisedReference[0].EndsWith(":"))
                sanitisedReference[0] = sanitisedReference[0].Remove(sanitisedReference[0].Length - 1);

            // Order transactions are tried before projects, so a subject that matches both is
            // filed under the order transaction.
            foreach (var ot in matchingOts)
            {
                // Check if just the order transaction reference matches up
                for (int i = 0; i < sanitisedReference.Length; i++)
                {
                    var reference = sanitisedReference[i];
                    // Grows the candidate word by word while the reference still contains it. For
                    // example, in "RE: Order 12 AB update" with reference "Order 12 AB", starting
                    // at "Order" it grows to "Order 12 AB" and stops when adding "update" fails.
                    for (int j = i + 1; j < sanitisedReference.Length; j++)
                    {
                        var next = reference + " " + sanitisedReference[j];
                        if (ot.Reference.Contains(next))
                            reference = next;
                        else
                            break;
                    }

                    // Only an exact equality counts, so a word that is just part of a longer
                    // reference does not match.
                    if (ot.Reference.Equals(reference))
                    {
                        if (isLoggingEnabled)
                            SuiteLogger.Instance.WriteInfo($"Importing message '{messageSubject}' to Order Transaction with reference '{ot.Reference}'.");

                        return (ot.AttachmentPath, ot.DatabaseId, BusinessObjectType.OrderTransaction);
                    }
                }
            }

            // Projects use the same word-growing match, as a last resort after the structure and
            // order transaction checks.
            foreach (var project in matchingProjects)
            {
                // Check if just the project reference matches up
                for (int i = 0; i < sanitisedReference.Length; i++)
                {
                    var reference = sanitisedReference[i];
                    for (int j = i + 1; j < sanitisedReference.Length; j++)
                    {
                        var next = reference + " " + sanitisedReference[j];
                        if (project.Reference.Contains(next))
                            reference = next;
                        else
                            break;
                    }

                    if (project.Reference.Equals(reference))
                    {
                        if (isLoggingEnabled)
                            SuiteLogger.Instance.WriteInfo($"Importing message '{messageSubject}' to Project with reference '{project.Reference}'.");

                        return (project.AttachmentPath, project.DatabaseId, BusinessObjectType.Project);
                    }
                }
            }

            // Means no owner was found. Callers detect this by the null path; the type value
            // carries no meaning here.
            return (null, 0, BusinessObjectType.OrderTransaction);
        }

        private static async Task<ProjectEmailMessage> ConvertToProjectEmailMessage(MicrosoftEmailMessage message,
                                                                                    DirectoryPath attachmentsPath,
                                                                                    long ownerId,
                                                                                    BusinessObjectType ownerType,
                                                                                    IExchangeWebServiceSettings settings)
        {
            string toEmails = null;

            // Recipient display names are joined with "; ", and the field stays null when there
            // are no recipients.
            var toRecipients = message.ToRecipients.ToList();
            if (toRecipients.Any())
            {
                var sb = new StringBuilder();
                foreach (var toEmail in toRecipients)
                {
                    sb.Append(toEmail.ToDisplayName());
                    sb.Append("; ");
                }

                // Removes the trailing separator. For example, two recipients give "A; B; ", which
                // becomes "A; B".
                sb.Length -= 2;
                toEmails = sb.ToString();
            }

            string cc = null;

            var ccRecipients = message.CCRecipients.ToList();
            if (ccRecipients.Any())
            {
                var sb = new StringBuilder();
                foreach (var ccEmail in ccRecipients)
                {
                    sb.Append(ccEmail.ToDisplayName());
                    sb.Append("; ");
                }

                sb.Length -= 2;
                cc = sb.ToString();
            }

            // The entity is built from the message's ids, date, subject, body and sender before
            // any attachment is downloaded.
            var projectEmailMessage = new ProjectEmailMessage(ownerId,
                                                              ownerType,
                                                              message.ConversationId,
                                                              message.Id,
                                                              message.Received,
                                                              message.Subject,
                                                              message.Body,
                                                              message.From.ToDisplayName(),
                                                              toEmails,
                                                              cc);

            // Attachments go to the owner's folder as found by the caller. That path may be null
            // when a known conversation's owner is not among the active projects.
            await settings.DownloadAttachments(message, attachmentsPath);

            return projectEmailMessage;
        }

        private static async Task MarkEmailsAsRead(IEnumerable<MicrosoftEmailMessage> foundMessages, 
                                                   IExchangeWebServiceSettings settings)
        {
            // Only when the setting is on. Every message passed in is marked, whether or not it
            // was imported.
            if (settings.MarkEmailsAsRead)
            {
                if (settings.IsLoggingEnabled)
                    SuiteLogger.Instance.WriteInfo("Marking emails as read.");

                await settings.MarkAsRead(foundMessages);
            }
        }
    }
}

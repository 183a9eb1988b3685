// Stand-in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data): the
// service binding, its credentials and the folder and item calls of part 136. The mail server is
// an outside service that can't be had here, so each call that would reach it is refused with a
// ServiceRequestException; what is composed on this side (messages, filters, property sets) works.
using System;
using System.Collections.Generic;
using System.Net;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion
    {
        Exchange2007_SP1 = 0,
        Exchange2010 = 1,
        Exchange2010_SP1 = 2,
        Exchange2010_SP2 = 3,
        Exchange2013 = 4,
        Exchange2013_SP1 = 5
    }

    public enum WellKnownFolderName
    {
        Root,
        Inbox
    }

    public enum ConflictResolutionMode
    {
        NeverOverwrite,
        AutoResolve,
        AlwaysOverwrite
    }

    public enum MessageDisposition
    {
        SaveOnly,
        SendOnly,
        SendAndSaveCopy
    }

    public enum SendInvitationsOrCancellationsMode
    {
        SendToNone,
        SendOnlyToAll,
        SendToAllAndSaveCopy
    }

    /// <summary>The failure of a call that needed the Exchange server.</summary>
    public class ServiceRequestException : Exception
    {
        public ServiceRequestException(string message) : base(message)
        {
        }
    }

    public abstract class ExchangeCredentials
    {
    }

    public sealed class WebCredentials : ExchangeCredentials
    {
        public WebCredentials(string username, string password) : this(username, password, null)
        {
        }

        public WebCredentials(string username, string password, string domain)
        {
            Credentials = new NetworkCredential(username, password, domain);
        }

        public NetworkCredential Credentials { get; }
    }

    public sealed class FolderId
    {
        public FolderId(WellKnownFolderName folderName)
        {
            FolderName = folderName;
        }

        public WellKnownFolderName FolderName { get; }

        public static implicit operator FolderId(WellKnownFolderName folderName)
        {
            return new FolderId(folderName);
        }
    }

    public sealed class ItemView
    {
        public ItemView(int pageSize)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; }
    }

    public sealed class FolderView
    {
        public FolderView(int pageSize)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; }
    }

    /// <summary>
    /// A binding to an Exchange server of one version. Calls that reach the server are refused.
    /// </summary>
    public class ExchangeService
    {
        public ExchangeService(ExchangeVersion requestedServerVersion)
        {
            RequestedServerVersion = requestedServerVersion;
        }

        public ExchangeVersion RequestedServerVersion { get; }

        public ExchangeCredentials Credentials { get; set; }

        public Uri Url { get; set; }

        public void AutodiscoverUrl(string emailAddress)
        {
            Refuse("Autodiscover for " + emailAddress);
        }

        public IEnumerable<Item> FindItems(WellKnownFolderName parentFolderName, SearchFilter searchFilter, ItemView view)
        {
            Refuse("FindItems in " + parentFolderName);
            return null;
        }

        public IEnumerable<object> FindFolders(WellKnownFolderName parentFolderName, SearchFilter searchFilter, FolderView view)
        {
            Refuse("FindFolders in " + parentFolderName);
            return null;
        }

        public void UpdateItems(IEnumerable<Item> items, FolderId savedItemsDestinationFolderId,
            ConflictResolutionMode conflictResolution, MessageDisposition? messageDisposition,
            SendInvitationsOrCancellationsMode? sendInvitationsOrCancellationsMode)
        {
            Refuse("UpdateItems");
        }

        /// <summary>Refuses a call that needs the server, naming the call and the server's address.</summary>
        internal void Refuse(string call)
        {
            throw new ServiceRequestException(call + " failed: no Exchange server can be reached (" +
                (Url != null ? Url.ToString() : "no service URL") + ").");
        }
    }
}

// Stand-in for the Microsoft Graph client library: the client, its request builders and requests,
// in the .Request() form that part 136 calls. Graph is an outside cloud service that can't be had
// here: a request is authenticated through the client's provider and then refused with a
// ServiceException naming it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Microsoft.Graph
{
    public class ServiceException : Exception
    {
        public ServiceException(string message) : base(message)
        {
        }
    }

    public interface IAuthenticationProvider
    {
        Task AuthenticateRequestAsync(HttpRequestMessage request);
    }

    public class DelegateAuthenticationProvider : IAuthenticationProvider
    {
        private readonly Func<HttpRequestMessage, Task> _authenticateRequest;

        public DelegateAuthenticationProvider(Func<HttpRequestMessage, Task> authenticateRequest)
        {
            _authenticateRequest = authenticateRequest;
        }

        public Task AuthenticateRequestAsync(HttpRequestMessage request)
        {
            return _authenticateRequest(request);
        }
    }

    public class GraphServiceClient
    {
        private const string BaseUrl = "https://graph.microsoft.com/v1.0";

        public GraphServiceClient(IAuthenticationProvider authenticationProvider)
        {
            AuthenticationProvider = authenticationProvider;
        }

        public IAuthenticationProvider AuthenticationProvider { get; }

        public UserRequestBuilder Me => new UserRequestBuilder(this, BaseUrl + "/me");

        public CollectionRequestBuilder<User, UserRequestBuilder> Users =>
            new CollectionRequestBuilder<User, UserRequestBuilder>(this, BaseUrl + "/users", (c, u) => new UserRequestBuilder(c, u));

        /// <summary>Authenticates a request and refuses it: no Graph service can be reached.</summary>
        internal async Task<T> SendAsync<T>(HttpMethod method, string url)
        {
            using (var request = new HttpRequestMessage(method, url))
            {
                await AuthenticationProvider.AuthenticateRequestAsync(request);
                throw new ServiceException(method + " " + url + " failed: no Microsoft Graph service can be reached.");
            }
        }
    }

    public abstract class RequestBuilder
    {
        protected RequestBuilder(GraphServiceClient client, string requestUrl)
        {
            Client = client;
            RequestUrl = requestUrl;
        }

        public GraphServiceClient Client { get; }

        public string RequestUrl { get; }
    }

    public class EntityRequestBuilder<T> : RequestBuilder
    {
        public EntityRequestBuilder(GraphServiceClient client, string requestUrl) : base(client, requestUrl)
        {
        }

        public EntityRequest<T> Request()
        {
            return new EntityRequest<T>(Client, RequestUrl);
        }
    }

    public class CollectionRequestBuilder<T, TItemBuilder> : RequestBuilder
    {
        private readonly Func<GraphServiceClient, string, TItemBuilder> _createItemBuilder;

        public CollectionRequestBuilder(GraphServiceClient client, string requestUrl,
            Func<GraphServiceClient, string, TItemBuilder> createItemBuilder) : base(client, requestUrl)
        {
            _createItemBuilder = createItemBuilder;
        }

        public TItemBuilder this[string id] => _createItemBuilder(Client, RequestUrl + "/" + id);

        public CollectionRequest<T> Request()
        {
            return new CollectionRequest<T>(Client, RequestUrl);
        }
    }

    public class UserRequestBuilder : EntityRequestBuilder<User>
    {
        public UserRequestBuilder(GraphServiceClient client, string requestUrl) : base(client, requestUrl)
        {
        }

        public CollectionRequestBuilder<Message, MessageRequestBuilder> Messages =>
            MessagesOf(Client, RequestUrl);

        public CollectionRequestBuilder<Entity, MailFolderRequestBuilder> MailFolders =>
            new CollectionRequestBuilder<Entity, MailFolderRequestBuilder>(Client, RequestUrl + "/mailFolders", (c, u) => new MailFolderRequestBuilder(c, u));

        internal static CollectionRequestBuilder<Message, MessageRequestBuilder> MessagesOf(GraphServiceClient client, string ownerUrl)
        {
            return new CollectionRequestBuilder<Message, MessageRequestBuilder>(client, ownerUrl + "/messages", (c, u) => new MessageRequestBuilder(c, u));
        }
    }

    public class MailFolderRequestBuilder : RequestBuilder
    {
        public MailFolderRequestBuilder(GraphServiceClient client, string requestUrl) : base(client, requestUrl)
        {
        }

        public CollectionRequestBuilder<Message, MessageRequestBuilder> Messages =>
            UserRequestBuilder.MessagesOf(Client, RequestUrl);
    }

    public class MessageRequestBuilder : EntityRequestBuilder<Message>
    {
        public MessageRequestBuilder(GraphServiceClient client, string requestUrl) : base(client, requestUrl)
        {
        }

        public CollectionRequestBuilder<Attachment, EntityRequestBuilder<Attachment>> Attachments =>
            new CollectionRequestBuilder<Attachment, EntityRequestBuilder<Attachment>>(Client, RequestUrl + "/attachments", (c, u) => new EntityRequestBuilder<Attachment>(c, u));

        public EntityRequestBuilder<Message> Send()
        {
            return new EntityRequestBuilder<Message>(Client, RequestUrl + "/send");
        }

        public EntityRequestBuilder<Message> CreateReply(Message message = null, string comment = null)
        {
            return new EntityRequestBuilder<Message>(Client, RequestUrl + "/createReply");
        }
    }

    public class EntityRequest<T>
    {
        private readonly GraphServiceClient _client;

        public EntityRequest(GraphServiceClient client, string requestUrl)
        {
            _client = client;
            RequestUrl = requestUrl;
        }

        public string RequestUrl { get; private set; }

        public EntityRequest<T> Select(string value)
        {
            RequestUrl += "?$select=" + value;
            return this;
        }

        public Task<T> GetAsync()
        {
            return _client.SendAsync<T>(HttpMethod.Get, RequestUrl);
        }

        public Task<T> UpdateAsync(T entity)
        {
            return _client.SendAsync<T>(new HttpMethod("PATCH"), RequestUrl);
        }

        public Task<T> PostAsync()
        {
            return _client.SendAsync<T>(HttpMethod.Post, RequestUrl);
        }
    }

    public class CollectionRequest<T>
    {
        private readonly GraphServiceClient _client;
        private readonly List<string> _query = new List<string>();

        public CollectionRequest(GraphServiceClient client, string requestUrl)
        {
            _client = client;
            RequestUrl = requestUrl;
        }

        public string RequestUrl { get; }

        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        public CollectionRequest<T> Filter(string value)
        {
            _query.Add("$filter=" + value);
            return this;
        }

        public CollectionRequest<T> OrderBy(string value)
        {
            _query.Add("$orderby=" + value);
            return this;
        }

        public CollectionRequest<T> Top(int value)
        {
            _query.Add("$top=" + value);
            return this;
        }

        public CollectionRequest<T> Header(string name, string value)
        {
            Headers[name] = value;
            return this;
        }

        public Task<CollectionPage<T>> GetAsync()
        {
            return _client.SendAsync<CollectionPage<T>>(HttpMethod.Get, QueryUrl);
        }

        public Task<T> AddAsync(T entity)
        {
            return _client.SendAsync<T>(HttpMethod.Post, RequestUrl);
        }

        private string QueryUrl => _query.Count == 0 ? RequestUrl : RequestUrl + "?" + string.Join("&", _query);
    }

    /// <summary>One page of a collection, with the request for the next page (null on the last).</summary>
    public class CollectionPage<T> : IEnumerable<T>
    {
        public IList<T> CurrentPage { get; } = new List<T>();

        public CollectionRequest<T> NextPageRequest { get; set; }

        public IEnumerator<T> GetEnumerator()
        {
            return CurrentPage.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

// Stand-in for the BelvoDex cloud API (an outside service) that the online-services client
// (BelvoDex.Gateways.Designer.Client) calls: an HTTP server on a loopback prefix, the client's
// connection Uri. It keeps one account, the clients it was started with, and the projects, sales
// items, model files and leases made through it. Routes are api/{controller}/{action} under the
// prefix, as the client sends them; requests with a body carry JSON.
//   GET  Authentication/GetApiVersion          the API version it was started with
//   POST Authentication/SignInJwt              {Email, Password} -> {AccessToken}; 401 with
//                                              {AreCredentialsValid: false, ExceptionMessage}
//   POST Authentication/SignOut                ends the session of the bearer token
// Every other route needs "Authorization: Bearer <token>" (401 otherwise):
//   GET  Client/List, Client/GetByName?name=, Client/GetById?id=            (404 when none)
//   POST Project/CreateNewProject               {SalesItem, ModelFile} -> the project, its sales
//                                              item and an empty model file; a reference or name
//                                              in use, or a missing one, gives 400; an unknown
//                                              client 404
//   POST Project/AddNewModelFile                a model file of a project
//   GET  Project/GetSalesItemById?id=, GetSalesItemByReference?reference=,
//        GetSalesItemsByProjectId?projectId=
//   POST ModelFile/ModelFileExists, AcquireLease, ReleaseLease, GetLeaseDetails   {ProjectId, FileName}
//   GET  ModelFile/GetModelFilesByProjectId?projectId=
// Any other route answers 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelvoDexApi
{
    public sealed class BelvoDexApiStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _apiPath;
        private readonly string _email;
        private readonly string _password;
        private readonly int _apiVersion;
        private readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();
        private readonly HashSet<long> _projects = new HashSet<long>();
        private readonly List<JObject> _clients = new List<JObject>();
        private readonly List<JObject> _salesItems = new List<JObject>();
        private readonly List<ModelFile> _modelFiles = new List<ModelFile>();
        private long _nextId = 1;

        /// <param name="prefix">For example http://127.0.0.1:9071/</param>
        /// <param name="clientNames">The clients of the account, numbered from 1 in this order.</param>
        public BelvoDexApiStandIn(string prefix, string email, string password, int apiVersion, params string[] clientNames)
        {
            _email = email;
            _password = password;
            _apiVersion = apiVersion;
            foreach (var name in clientNames)
                _clients.Add(new JObject { ["Id"] = _nextId++, ["Name"] = name });
            _apiPath = new Uri(prefix).AbsolutePath.TrimEnd('/') + "/api/";
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("BelvoDexApi prefix email password [client ...]   e.g. http://127.0.0.1:9071/ designer@example.com secret Acme");
                return;
            }
            using (new BelvoDexApiStandIn(args[0], args[1], args[2], 1, args.Skip(3).ToArray()))
            {
                Console.WriteLine("Listening on " + args[0] + "; Enter ends.");
                Console.ReadLine();
            }
        }

        private sealed class ModelFile
        {
            public long Id;
            public long ProjectId;
            public string Filename;
            public string Extension;
            public string ExternalPath;
            public string LeaseId;
            public string LeaseOwner;
        }

        private sealed class ApiError : Exception
        {
            public ApiError(int status, JObject body) : base((string)body["Message"] ?? (string)body["ExceptionMessage"])
            {
                Status = status;
                Body = body;
            }

            public int Status { get; }
            public JObject Body { get; }
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (InvalidOperationException) { return; }

                int status = 200;
                string body;
                try
                {
                    body = JsonConvert.SerializeObject(Answer(context.Request));
                }
                catch (ApiError error)
                {
                    status = error.Status;
                    body = error.Body.ToString();
                }
                catch (JsonException exception)
                {
                    status = 400;
                    body = Message(exception.Message).ToString();
                }

                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static JObject Message(string text) => new JObject { ["Message"] = text };

        private object Answer(HttpListenerRequest request)
        {
            var route = request.Url.AbsolutePath.TrimEnd('/');
            if (!route.StartsWith(_apiPath, StringComparison.OrdinalIgnoreCase))
                throw new ApiError(404, Message("No route " + route));
            route = route.Substring(_apiPath.Length);
            JObject body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                var text = reader.ReadToEnd();
                body = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
            }

            switch (route)
            {
                case "Authentication/GetApiVersion":
                    return _apiVersion;
                case "Authentication/SignInJwt":
                    return SignIn(body);
            }

            var token = (request.Headers["Authorization"] ?? "").Replace("Bearer ", "");
            if (!_sessions.TryGetValue(token, out var user))
                throw new ApiError(401, Message("Sign in first."));

            var query = request.QueryString;
            switch (route)
            {
                case "Authentication/SignOut":
                    return _sessions.Remove(token);
                case "Client/List":
                    return _clients;
                case "Client/GetByName":
                    return Single(_clients.Where(c => string.Equals((string)c["Name"], query["name"], StringComparison.OrdinalIgnoreCase)), "client " + query["name"]);
                case "Client/GetById":
                    return Single(_clients.Where(c => (string)c["Id"] == query["id"]), "client " + query["id"]);
                case "Project/CreateNewProject":
                    return CreateNewProject(body);
                case "Project/AddNewModelFile":
                    return Dto(AddModelFile(body, (long)body["ProjectId"], (string)body["Filename"]));
                case "Project/GetSalesItemById":
                    return Single(_salesItems.Where(s => (string)s["Id"] == query["id"]), "sales item " + query["id"]);
                case "Project/GetSalesItemByReference":
                    return Single(_salesItems.Where(s => (string)s["Reference"] == query["reference"]), "sales item " + query["reference"]);
                case "Project/GetSalesItemsByProjectId":
                    return _salesItems.Where(s => (string)s["ProjectId"] == query["projectId"]).ToList();
                case "ModelFile/GetModelFilesByProjectId":
                    return _modelFiles.Where(f => f.ProjectId.ToString() == query["projectId"]).Select(Dto).ToList();
                case "ModelFile/ModelFileExists":
                    return Find(body) != null;
                case "ModelFile/AcquireLease":
                    return AcquireLease(FindOrFail(body), user);
                case "ModelFile/ReleaseLease":
                    return ReleaseLease(FindOrFail(body), user);
                case "ModelFile/GetLeaseDetails":
                    var file = FindOrFail(body);
                    return new JObject
                    {
                        ["IsModelFileLeased"] = file.LeaseOwner != null,
                        ["HasCurrentUserTheLease"] = file.LeaseOwner == user,
                        ["LeaseOwnerDisplayName"] = file.LeaseOwner
                    };
            }
            throw new ApiError(404, Message("No route " + route));
        }

        private JObject SignIn(JObject body)
        {
            if (!string.Equals((string)body["Email"], _email, StringComparison.OrdinalIgnoreCase) || (string)body["Password"] != _password)
                throw new ApiError(401, new JObject { ["AreCredentialsValid"] = false, ["ExceptionMessage"] = "The email or password is not valid." });
            var token = Guid.NewGuid().ToString("N");
            _sessions.Add(token, _email);
            return new JObject { ["AccessToken"] = token };
        }

        private static JObject Single(IEnumerable<JObject> found, string what)
        {
            return found.FirstOrDefault() ?? throw new ApiError(404, Message("No " + what));
        }

        /// <summary>
        /// A project with its first sales item and model file. An auto reference is S and the
        /// sales item id; an auto-named model file takes the sales item's reference.
        /// </summary>
        private JObject CreateNewProject(JObject body)
        {
            var salesItem = body["SalesItem"] as JObject;
            var modelFile = body["ModelFile"] as JObject;
            if (salesItem == null || modelFile == null)
                throw new ApiError(400, Message("A project needs a sales item and a model file."));
            var client = Single(_clients.Where(c => (long)c["Id"] == (long)salesItem["ClientId"]), "client " + salesItem["ClientId"]);

            var projectId = _nextId++;
            var salesItemId = _nextId++;
            var reference = (bool)salesItem["AutoReference"] ? "S" + salesItemId : (string)salesItem["Reference"];
            if (string.IsNullOrWhiteSpace(reference) || _salesItems.Any(s => (string)s["Reference"] == reference))
                throw new ApiError(400, Message("The sales item reference '" + reference + "' is missing or in use."));
            var fileName = (bool)modelFile["AutoReference"] ? reference : (string)modelFile["Filename"];
            _projects.Add(projectId);
            var file = AddModelFile(modelFile, projectId, fileName);

            _salesItems.Add(new JObject
            {
                ["Id"] = salesItemId,
                ["ProjectId"] = projectId,
                ["ClientId"] = client["Id"],
                ["Reference"] = reference,
                ["AutoReference"] = salesItem["AutoReference"]
            });
            return new JObject
            {
                ["ProjectId"] = projectId,
                ["SalesItemId"] = salesItemId,
                ["SalesItemReference"] = reference,
                ["ModelFileName"] = file.Filename
            };
        }

        private ModelFile AddModelFile(JObject modelFile, long projectId, string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || Find(projectId, fileName) != null)
                throw new ApiError(400, Message("The model file name '" + fileName + "' is missing or in use."));
            if (!_projects.Contains(projectId))
                throw new ApiError(404, Message("No project " + projectId));
            var file = new ModelFile
            {
                Id = _nextId++,
                ProjectId = projectId,
                Filename = fileName,
                Extension = (string)modelFile["Extension"],
                ExternalPath = (string)modelFile["ExternalPath"]
            };
            _modelFiles.Add(file);
            return file;
        }

        private static JObject Dto(ModelFile file) => new JObject
        {
            ["ModelFileId"] = file.Id,
            ["ProjectId"] = file.ProjectId,
            ["Filename"] = file.Filename,
            ["Extension"] = file.Extension,
            ["ExternalPath"] = file.ExternalPath
        };

        private ModelFile Find(long projectId, string fileName) =>
            _modelFiles.FirstOrDefault(f => f.ProjectId == projectId && string.Equals(f.Filename, fileName, StringComparison.OrdinalIgnoreCase));

        private ModelFile Find(JObject request) => Find((long)request["ProjectId"], (string)request["FileName"]);

        private ModelFile FindOrFail(JObject request) =>
            Find(request) ?? throw new ApiError(404, Message("No model file " + request["FileName"] + " in project " + request["ProjectId"]));

        /// <summary>
        /// A lease is the user's, whichever session took it: the holder gets its lease id again,
        /// another user an empty one.
        /// </summary>
        private static JObject AcquireLease(ModelFile file, string user)
        {
            if (file.LeaseOwner == null)
            {
                file.LeaseOwner = user;
                file.LeaseId = Guid.NewGuid().ToString("N");
            }
            return new JObject
            {
                ["LeaseId"] = file.LeaseOwner == user ? file.LeaseId : "",
                ["LeaseOwnerDisplayName"] = file.LeaseOwner
            };
        }

        private static bool ReleaseLease(ModelFile file, string user)
        {
            if (file.LeaseOwner != user)
                return false;
            file.LeaseOwner = file.LeaseId = null;
            return true;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}

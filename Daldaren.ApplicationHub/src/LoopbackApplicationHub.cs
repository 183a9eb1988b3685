using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Daldaren.ServiceInterfaces;

namespace Daldaren.ApplicationHub
{
    /// <summary>
    /// An application hub over a loopback TCP connection. A listening hub takes connections on a
    /// port of 127.0.0.1 that it writes into a file of the user's temporary folder; a connecting hub
    /// reads the port there and sends one request a connection, a line of tab-separated fields
    /// ("OpenJob", the job; "OpenJobTruss", the job, the truss). A layout command's connection stays
    /// open for its answer (TriggerLayoutResponse).
    /// </summary>
    internal sealed class LoopbackApplicationHub : IApplicationHub
    {
        private const string OpenJob = "OpenJob";
        private const string CreateJob = "CreateJob";
        private const string OpenJobWithFocus = "OpenJobWithFocus";
        private const string OpenJobTruss = "OpenJobTruss";
        private const string Response = "Response";
        private const string Ping = "Ping";

        private static readonly Encoding encoding = new UTF8Encoding(false);

        private readonly Dictionary<string, TcpClient> pendingAnswers = new Dictionary<string, TcpClient>(StringComparer.InvariantCultureIgnoreCase);
        private HubCreateParams createParams;
        private SynchronizationContext context;
        private TcpListener listener;

        public event LayoutCommandHandler LayoutCommandRequested;

        public event OpenJobTrussHandler OpenJobTrussRequest;

        /// <summary>
        /// The file that names the listening hub's port.
        /// </summary>
        private static string PortFile
        {
            get { return Path.Combine(Path.GetTempPath(), "Daldaren.ApplicationHub." + Environment.UserName + ".port"); }
        }

        public void Initialize(HubCreateParams createParams)
        {
            if (createParams == null)
                throw new ArgumentNullException(nameof(createParams));
            this.createParams = createParams;
            context = SynchronizationContext.Current;

            if (createParams.CommunicationMode == CommunicationMode.InterProcess && listener == null)
            {
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                File.WriteAllText(PortFile, ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
                Thread thread = new Thread(Listen) { IsBackground = true, Name = "Application hub" };
                thread.Start();
            }
        }

        /// <summary>
        /// Whether a listening hub takes a connection.
        /// </summary>
        internal static bool IsListenerRunning()
        {
            try
            {
                using (TcpClient client = Connect(TimeSpan.FromMilliseconds(500)))
                {
                    if (client == null)
                        return false;
                    WriteLine(client, Ping);
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void SendOpenJobRequest(string jobFullPath)
        {
            Send(OpenJob, jobFullPath);
        }

        public void SendOpenJobTrussRequest(string jobFullPath, string receiverAppId, string refNumber, string[] refNumbers)
        {
            // The truss goes as "name" or "name|id", the form the listening side splits.
            string trussNameAndID = refNumber ?? string.Empty;
            if (refNumbers != null && refNumbers.Length > 0 && !string.IsNullOrEmpty(refNumbers[0]))
                trussNameAndID += "|" + refNumbers[0];
            Send(OpenJobTruss, jobFullPath, trussNameAndID, receiverAppId ?? string.Empty);
        }

        public void TriggerLayoutResponse(string jobName, LayoutResponseArgs response)
        {
            TcpClient client;
            lock (pendingAnswers)
            {
                if (jobName == null || !pendingAnswers.TryGetValue(jobName, out client))
                {
                    Trace.WriteLine("Application hub: no request waits for the answer about " + jobName);
                    return;
                }
                pendingAnswers.Remove(jobName);
            }
            using (client)
            {
                try
                {
                    WriteLine(client, Response + "\t" + (response == null ? LayoutResponseMessage.Success : response.ResponseMessage));
                }
                catch (IOException ex)
                {
                    Trace.WriteLine("Application hub: the requester left before its answer: " + ex.Message);
                }
            }
        }

        private void Send(params string[] fields)
        {
            int seconds = createParams == null || createParams.Timeout <= 0 ? 45 : createParams.Timeout;
            using (TcpClient client = Connect(TimeSpan.FromSeconds(seconds)))
            {
                if (client == null)
                    throw new TimeoutException("No running instance of the program takes requests.");
                WriteLine(client, string.Join("\t", fields));
            }
        }

        /// <summary>
        /// A connection to the listening hub, or null where none takes one within the time.
        /// </summary>
        private static TcpClient Connect(TimeSpan timeout)
        {
            int port;
            string portFile = PortFile;
            if (!File.Exists(portFile) || !int.TryParse(File.ReadAllText(portFile).Trim(), out port))
                return null;

            Stopwatch watch = Stopwatch.StartNew();
            do
            {
                TcpClient client = new TcpClient();
                try
                {
                    IAsyncResult result = client.BeginConnect(IPAddress.Loopback, port, null, null);
                    TimeSpan left = timeout - watch.Elapsed;
                    if (result.AsyncWaitHandle.WaitOne(left > TimeSpan.Zero ? left : TimeSpan.Zero))
                    {
                        client.EndConnect(result);
                        return client;
                    }
                }
                catch (SocketException)
                {
                    // Nothing listens on the port (yet): tried again until the time is up.
                }
                client.Close();
                Thread.Sleep(100);
            }
            while (watch.Elapsed < timeout);
            return null;
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                try
                {
                    Handle(client);
                }
                catch (IOException ex)
                {
                    Trace.WriteLine("Application hub: a request could not be read: " + ex.Message);
                    client.Close();
                }
            }
        }

        private void Handle(TcpClient client)
        {
            string line = new StreamReader(client.GetStream(), encoding).ReadLine();
            string[] fields = (line ?? string.Empty).Split('\t');
            string jobName = fields.Length > 1 ? fields[1] : string.Empty;

            switch (fields[0])
            {
                case OpenJob:
                case CreateJob:
                case OpenJobWithFocus:
                    LayoutCommand command = fields[0] == OpenJob ? LayoutCommand.OpenJob
                        : fields[0] == CreateJob ? LayoutCommand.CreateJob : LayoutCommand.OpenJobWithFocus;
                    lock (pendingAnswers)
                    {
                        TcpClient earlier;
                        if (pendingAnswers.TryGetValue(jobName, out earlier))
                            earlier.Close();
                        pendingAnswers[jobName] = client;
                    }
                    Raise(() => LayoutCommandRequested?.Invoke(jobName, new LayoutCommandArgs { Command = command }));
                    break;

                case OpenJobTruss:
                    client.Close();
                    string trussNameAndID = fields.Length > 2 ? fields[2] : string.Empty;
                    Raise(() => OpenJobTrussRequest?.Invoke(jobName, trussNameAndID));
                    break;

                default:
                    // A ping (IsListenerRunning) or a line this hub does not know: nothing to do.
                    client.Close();
                    break;
            }
        }

        private void Raise(Action raise)
        {
            if (context != null)
                context.Post(_ => raise(), null);
            else
                raise();
        }

        private static void WriteLine(TcpClient client, string line)
        {
            byte[] bytes = encoding.GetBytes(line + "\n");
            client.GetStream().Write(bytes, 0, bytes.Length);
            client.GetStream().Flush();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using LormeNix.Common.TalmeRaAPIAccess;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;

namespace LormeNix.TalmeRa.WebIntegration
{
    public partial class BCCIntegration
    {
        private readonly object _uploadLock = new object();
        private readonly Queue<Action> _uploads = new Queue<Action>();
        private bool _asyncUploader;
        private bool _uploading;

        /// <summary>
        /// From now on, PostToUploader queues the uploads and a worker thread runs them in
        /// turn.
        /// </summary>
        public void StartAsyncUploader()
        {
            lock (_uploadLock)
            {
                _asyncUploader = true;
            }
        }

        /// <summary>
        /// The uploads queued and the one running.
        /// </summary>
        public int PendingUploads
        {
            get
            {
                lock (_uploadLock)
                {
                    return _uploads.Count + (_uploading ? 1 : 0);
                }
            }
        }

        /// <summary>
        /// Uploads the job's file (UploadNow); once the asynchronous uploader is started, the upload
        /// is queued and runs on the uploader's thread.
        /// </summary>
        public void PostToUploader(object job, BCCAttachmentType attachmentType, string locationToValidate, string destinationLocation, bool forceOpenFileFromTimer)
        {
            Action upload = () => UploadNow(job, attachmentType, locationToValidate, destinationLocation, forceOpenFileFromTimer);
            lock (_uploadLock)
            {
                if (_asyncUploader)
                {
                    _uploads.Enqueue(upload);
                    if (!_uploading)
                    {
                        _uploading = true;
                        new Thread(RunUploads) { IsBackground = true, Name = "BCC uploader" }.Start();
                    }
                    return;
                }
            }
            upload();
        }

        private void RunUploads()
        {
            while (true)
            {
                Action upload;
                lock (_uploadLock)
                {
                    if (_uploads.Count == 0)
                    {
                        _uploading = false;
                        return;
                    }
                    upload = _uploads.Dequeue();
                }
                try
                {
                    upload();
                }
                catch (Exception ex)
                {
                    if (_log != null)
                        _log.WriteLine("Upload failed: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Deletes the files and folders under the upload root (the root itself stays); a file in
        /// use is left.
        /// </summary>
        public void CleanTempDirectory()
        {
            DirectoryInfo root = new DirectoryInfo(UploadRoot);
            if (!root.Exists)
                return;
            foreach (FileInfo file in root.GetFiles())
            {
                try { file.Delete(); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            foreach (DirectoryInfo folder in root.GetDirectories())
            {
                try { folder.Delete(true); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        /// <summary>
        /// A job file under the upload root sits in its location's and project's folder
        /// (CreateBRAVERIATempDirectoryPath); opens that project's attachment folder page on the
        /// service.
        /// </summary>
        public bool GetProjectIdentifiers(string jobFile)
        {
            if (string.IsNullOrEmpty(jobFile))
                return false;
            string root = Path.GetFullPath(UploadRoot);
            string file = Path.GetFullPath(jobFile);
            if (!file.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                return false;
            string[] parts = file.Substring(root.Length).Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            int locationId, projectId;
            if (parts.Length < 3
                || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out locationId)
                || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out projectId)
                || string.IsNullOrEmpty(_serviceLocation))
                return false;
            Process.Start(_serviceLocation.TrimEnd('/') + string.Format(CultureInfo.InvariantCulture, TalmeRaEndPoints.Folder, locationId, projectId));
            return true;
        }
    }
}

using System;
using System.IO;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.Remoting;
using LormeNix.Settings;

namespace Suite.Tests
{
    /// <summary>
    /// What the tests of jobs made by part 324's job engine share: the program's services as the
    /// start gets them (fresh ones: another test may have made some), and a folder for the job files.
    /// </summary>
    public abstract class JobServicesTests : IDisposable
    {
        protected readonly string folder;

        protected readonly IServices services;

        // The job file's reader and writer read their settings from the suite's database, which
        // can't be had here; a standalone engineering run keeps them local, as the job file tests do.
        private readonly bool standalone = ApplicationSettings.IsStandaloneEngineering;

        protected JobServicesTests()
        {
            folder = Path.Combine(Path.GetTempPath(), GetType().Name, Guid.NewGuid().ToString("N"));
            ApplicationSettings.IsStandaloneEngineering = true;
            Directory.CreateDirectory(folder);
            ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local).ShutDown();
            services = ClientHelper.GetServices("", "", 0, false, RemotingConnectionType.Local);
        }

        public void Dispose()
        {
            services.ShutDown();
            ApplicationSettings.IsStandaloneEngineering = standalone;
            Directory.Delete(folder, true);
        }
    }
}

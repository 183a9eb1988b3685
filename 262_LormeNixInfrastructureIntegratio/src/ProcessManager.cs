/*
 * Finds, starts and probes suite processes and returns them as IProcess wrappers that communicate
 * over named pipes. FindProcessesByName keeps only processes whose executable directory matches
 * the configured runtime folder or a given alternative install path. StartProcess resolves its
 * file relative to that runtime folder. IsProcessResponding sends a PingQuery repeatedly until it
 * gets a true reply or the timeout passes, and FilterByIsResponding uses it to drop silent
 * processes. The manager itself is a stateless singleton.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Infrastructure.Integration
{
   public sealed class ProcessManager
   {
      #region Public Static Properties

      public static ProcessManager Instance
      {
         get { return _instance; }
      }

      #endregion

      #region Private Constructors

      private ProcessManager()
      {
      }

      #endregion

      #region Public Static Methods

      public static bool IsProcessResponding(IProcess process)
      {
         // A timeout of zero makes exactly one attempt, because the do-while body runs once before
         // the condition is tested.
         return IsProcessResponding(process, 0);
      }

      public static bool IsProcessResponding(IProcess process, int timeoutInMilliseconds)
      {
         if (process == null)
         {
            throw new ArgumentNullException("process");
         }

         if (timeoutInMilliseconds < 0)
         {
            throw new ArgumentOutOfRangeException("timeoutInMilliseconds", timeoutInMilliseconds, "The value must be non-negative.");
         }

         // Attempts repeat without delay until the timeout passes. Each attempt can take up to the
         // one-second connect timeout, so with 2500 ms an attempt starting at 2.4 s can run past
         // the limit.
         DateTime start = DateTime.Now;
         do
         {
            try
            {
               object response = process.SendSynchronousMessage(new PingQuery());

               // A reply that isn't a bool throws InvalidCastException, which is swallowed like
               // any send failure, and the loop tries again.
               if ((bool) response)
               {
                  return true;
               }
            }
            catch
            {
            }
         }
         while ((DateTime.Now - start).TotalMilliseconds < timeoutInMilliseconds);

         return false;
      }

      public static IEnumerable<IProcess> FilterByIsResponding(IEnumerable<IProcess> processes)
      {
         if (processes == null)
         {
            throw new ArgumentNullException("processes");
         }

         // Evaluation is deferred: pings are sent only while the result is enumerated, and again
         // on every enumeration. Null entries are skipped without pinging.
         return processes.Where(process => process != null && IsProcessResponding(process));
      }

      public static IProcess CurrentProcess
      {
         // Each read builds a new wrapper; successive values are different objects that still
         // compare equal through Equals.
         get { return new ProcessWrapper(Process.GetCurrentProcess(), new NamedPipeChannelFactory()); }
      }

      #endregion

      #region Public Methods

      public IEnumerable<IProcess> FindProcessesByName(string name)
      {
         return FindProcessesByName(name, null);
      }

      public IEnumerable<IProcess> FindProcessesByName(string name, IEnumerable<string> alternativeInstallPaths)
      {
         // Because this method is an iterator, even this null check and the process lookup run
         // only when the result is first enumerated.
         if (name == null)
         {
            throw new ArgumentNullException("name");
         }

         IEnumerable<Process> processes = Process.GetProcessesByName(name).Where(process => BelongsToSuite(process, alternativeInstallPaths));

         // All wrappers share one factory; it keeps no state of its own.
         var channelFactory = new NamedPipeChannelFactory();
         foreach (var process in processes)
            yield return new ProcessWrapper(process, channelFactory);
      }

      public IProcess StartProcess(string filePath, string arguments)
      {
         return StartProcess(filePath, arguments, ProcessWindowStyle.Normal);
      }

      public IProcess StartProcess(string filePath, string arguments, ProcessWindowStyle windowStyle)
      {
         if (filePath == null)
         {
            throw new ArgumentNullException("filePath");
         }

         // A null argument string is treated as no arguments.
         arguments = arguments ?? string.Empty;

         // Path.Combine returns an absolute filePath unchanged, so only relative paths are
         // resolved against the runtime folder.
         FileInfo file = ResolveRelativeToSuiteDirectory(filePath);

         if (!file.Exists)
         {
            throw new FileNotFoundException(string.Format("File not found:  '{0}'.", file.FullName), file.FullName);
         }

         Process process;

         try
         {
            process = Process.Start(new ProcessStartInfo(file.FullName, arguments)
            {
               WindowStyle = windowStyle
            });
         }
         catch (Exception exception)
         {
            // Any failure to start is rethrown as ProcessException with the original cause kept
            // inside.
            throw new ProcessException(string.Format("Unable to start the process: '{0}'.", file.FullName), exception);
         }

         return new ProcessWrapper(process, new NamedPipeChannelFactory());
      }

      #endregion

      #region Private Methods

      private bool BelongsToSuite(Process process, IEnumerable<string> alternativeInstallPaths)
      {
         string processDirectoryPath = GetDirectoryPathForProcess(process);

         if (processDirectoryPath == null)
         {
            // A process whose executable path can't be determined is treated as outside the suite.
            return false;
         }

         // Trailing backslashes are trimmed on both sides and case is ignored, so "C:\Suite\"
         // matches a process in "c:\suite".
         processDirectoryPath = processDirectoryPath.TrimEnd(new[] { '\\' });

         // The runtime folder is always a candidate; null, empty or whitespace alternative paths
         // are ignored.
         return new[] { ConfigurationAPI.Instance.RuntimeFolder }
            .Concat((alternativeInstallPaths ?? Enumerable.Empty<string>()).Where(path => !string.IsNullOrWhiteSpace(path)))
            .Any(path => processDirectoryPath.Equals(path.TrimEnd(new[] { '\\' }), StringComparison.InvariantCultureIgnoreCase));
      }

      private FileInfo ResolveRelativeToSuiteDirectory(string filePath)
      {
         try
         {
            return new FileInfo(Path.Combine(ConfigurationAPI.Instance.RuntimeFolder, filePath));
         }
         catch (Exception exception)
         {
            // Path errors such as invalid characters are rethrown as ArgumentException naming the
            // input path.
            throw new ArgumentException(string.Format("Unable to resolve the file path:  '{0}'.", filePath), exception);
         }
      }

      private string GetDirectoryPathForProcess(Process process)
      {
         string path = ProcessHelper.GetExecutableFilePath(process);

         if (path == null)
         {
            return null;
         }

         string directory = Path.GetDirectoryName(path);
         // GetFullPath normalizes segments such as "..", so BelongsToSuite compares a canonical
         // directory.
         string fixedDirectory = Path.GetFullPath(directory);

         return fixedDirectory;
      }

      #endregion

      #region Private Fields

      /// <summary>
      /// Created eagerly when the class is initialized; the private constructor keeps this as the
      /// only instance.
      /// </summary>
      private static readonly ProcessManager _instance = new ProcessManager();

      #endregion
   }
}

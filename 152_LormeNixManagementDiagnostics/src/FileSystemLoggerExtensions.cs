/*
 * Wraps single DirectoryInfo and FileInfo members so that each call leaves one trace line in the
 * log. Every wrapper runs the same steps. It starts a Stopwatch local to that call, captures the
 * target's FullName and invokes the matching System.IO member inside a try. It then stops the
 * watch and writes a Debug line, or, if anything in the try throws, stops the watch, writes an
 * Error line carrying the exception and rethrows it. Return values pass through unchanged, and
 * exceptions from the wrapped member reach the caller as System.IO raised them. There are no
 * fields or other shared state, so the wrappers can be called concurrently and in any order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;

namespace LormeNix.Management.Diagnostics
{
    /// <summary>
    /// Logged versions of file system operations, using the Log facade.
    /// Each forwarder logs a message after the operation completes (or a failure message
    /// if it throws), including the elapsed time of just the wrapped I/O call.
    ///
    /// All overloads accept an optional callerContext from CallerMemberName so every log line
    /// has consistent format.
    /// </summary>
    public static class FileSystemLoggerExtensions
    {
        #region DirectoryInfo

        /// <summary>
        /// Returns DirectoryInfo.Exists unchanged and logs it under Result. The property reports
        /// false instead of throwing when the directory is missing or cannot be checked, so
        /// Result:False does not tell those cases apart. A null directoryInfo is the plain route
        /// into the catch below: the property access throws NullReferenceException, which is logged
        /// with an empty Path and rethrown.
        /// </summary>
        public static bool ExistsLogged(this DirectoryInfo directoryInfo, [CallerMemberName] string callerContext = null)
        {
            // Each wrapper owns its own Stopwatch, so parallel calls never mix their timings.
            // Starting it first means Elapsed in either branch counts from method entry.
            var sw = Stopwatch.StartNew();
            // This initial false is never what a caller receives: the try either assigns and
            // returns the property value, or the catch rethrows.
            bool result = false;
            // The null-conditional keeps a null directoryInfo from throwing here, outside the try.
            // The failure then happens inside the try on the next access, so it is still logged.
            string path = directoryInfo?.FullName;   // FullName is cached; safe to call before op

            try
            {
                // FileSystemInfo caches its state after the first refresh, so an instance that was
                // already queried reports what it saw then unless Refresh was called in between.
                result = directoryInfo.Exists;
                // Stopping before the Debug call keeps the time spent building and writing the
                // message out of Elapsed. ElapsedMilliseconds is whole milliseconds, so a check
                // that took 0.7 ms is written as Elapsed:0 ms.
                sw.Stop();
                // Every line uses the same layout: the class name, a pipe, the wrapped member as
                // Type.Member, a pipe, then comma-separated Name:value pairs that always end with
                // Elapsed and Caller. Caller is the calling member's name filled in by the
                // compiler through CallerMemberName, unless a caller passes its own text. Adding a
                // field means inserting its placeholder and shifting every later index.
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.Exists|Path:{0},Result:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          result,
                          sw.ElapsedMilliseconds,
                          callerContext);

                // The Debug call sits inside the try, so if logging itself throws, the catch logs
                // that exception as a failure of this operation and rethrows it, and the value is
                // not returned.
                return result;
            }
            catch (Exception ex)
            {
                // A second Stop is needed because the exception can occur before the first Stop
                // ran. If it came from the Debug call after that Stop, stopping again leaves the
                // measured value as it was.
                sw.Stop();
                // The failure line puts the exception's short type name first as threw {0}, so
                // every later index is one higher than in the success line: Path moves from {0} to
                // {1} and Elapsed from {2} to {3}. The exception object itself is handed to Error
                // as the first argument.
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.Exists|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers catch exactly what DirectoryInfo.Exists raised.
                throw;
            }
        }

        /// <summary>
        /// Forwards to DirectoryInfo.Create, which also creates missing parent directories and does
        /// nothing when the directory already exists. A success line therefore does not mean that a
        /// directory was newly made.
        /// </summary>
        public static void CreateLogged(this DirectoryInfo directoryInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            // Captured before Create so the failure line still names the path. A null
            // directoryInfo leaves this null and makes Create throw inside the try.
            string path = directoryInfo?.FullName;

            try
            {
                directoryInfo.Create();
                sw.Stop();
                // Create returns nothing, so there is no Result field: the line holds only path,
                // time and caller.
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.Create|Path:{0},Elapsed:{1} ms,Caller:{2}",
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
            }
            catch (Exception ex)
            {
                // Elapsed on a failed Create covers the time up to the exception, including any
                // parent directories created before the failure.
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.Create|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                // Rethrown so that IOException or UnauthorizedAccessException from Create reaches
                // the caller unchanged after the Error line is written.
                throw;
            }
        }

        /// <summary>
        /// Same flow as the parameterless overload, but directorySecurity is passed to Create. Both
        /// log lines gain a Security field between Path and Elapsed.
        /// </summary>
        public static void CreateLogged(this DirectoryInfo directoryInfo, DirectorySecurity directorySecurity, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            // Captured outside the try like the other wrappers, so both branches log the same path
            // text.
            string path = directoryInfo?.FullName;

            try
            {
                // directorySecurity goes straight through to Create; nothing here inspects or
                // copies it.
                directoryInfo.Create(directorySecurity);
                sw.Stop();
                // The security object is written through ToString, and a null one is written as
                // the literal text null rather than an empty value. For example, a call without
                // rules logs Security:null, and the line keeps its usual field count.
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.Create|Path:{0},Security:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          directorySecurity?.ToString() ?? "null",
                          sw.ElapsedMilliseconds,
                          callerContext);
            }
            catch (Exception ex)
            {
                sw.Stop();
                // The Security text is built the same way as in the success line, so both outcomes
                // of one call show the same value. The extra field pushes Elapsed to {3} and
                // Caller to {4}.
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.Create|threw {0},Path:{1},Security:{2},Elapsed:{3} ms,Caller:{4}",
                          ex.GetType().Name,
                          path,
                          directorySecurity?.ToString() ?? "null",
                          sw.ElapsedMilliseconds,
                          callerContext);
                // No partial result exists to return, so the only way out of the catch is the
                // rethrow.
                throw;
            }
        }

        /// <summary>
        /// The path argument is resolved against directoryInfo, and the returned DirectoryInfo
        /// describes the new directory. The log records this directory as Parent and the path
        /// argument as passed, not the combined path. For example, parent /srv/app and path
        /// logs/today give Parent:/srv/app,Path:logs/today.
        /// </summary>
        public static DirectoryInfo CreateSubdirectoryLogged(this DirectoryInfo directoryInfo, string path, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            // Named parent because path is already the name of the argument holding the
            // subdirectory.
            string parent = directoryInfo?.FullName;

            try
            {
                // Intermediate directories named in path are created along the way, so a single
                // call can add several levels.
                DirectoryInfo result = directoryInfo.CreateSubdirectory(path);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.CreateSubdirectory|Parent:{0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          parent,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);

                // The result is returned only after the Debug line, so an exception from logging
                // means the caller never receives the new DirectoryInfo.
                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                // Parent and Path are both logged on failure, so a rejected relative path can be
                // read next to the directory it was resolved against.
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.CreateSubdirectory|threw {0},Parent:{1},Path:{2},Elapsed:{3} ms,Caller:{4}",
                          ex.GetType().Name,
                          parent,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Adds directorySecurity to the subdirectory overload above. The success line has five
        /// placeholders, Parent, Path, Security, Elapsed and Caller, numbered {0} to {4}.
        /// </summary>
        public static DirectoryInfo CreateSubdirectoryLogged(this DirectoryInfo directoryInfo, string path, DirectorySecurity directorySecurity, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string parent = directoryInfo?.FullName;

            try
            {
                // The security rules are passed through with the path to CreateSubdirectory, which
                // creates the subdirectory with them.
                DirectoryInfo result = directoryInfo.CreateSubdirectory(path, directorySecurity);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.CreateSubdirectory|Parent:{0},Path:{1},Security:{2},Elapsed:{3} ms,Caller:{4}",
                          parent,
                          path,
                          directorySecurity?.ToString() ?? "null",
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                // Six placeholders here, running threw {0}, Parent {1}, Path {2}, Security {3},
                // Elapsed {4}, Caller {5}. The argument list below must stay in that order or
                // values land in the wrong fields.
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.CreateSubdirectory|threw {0},Parent:{1},Path:{2},Security:{3},Elapsed:{4} ms,Caller:{5}",
                          ex.GetType().Name,
                          parent,
                          path,
                          directorySecurity?.ToString() ?? "null",
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Non-recursive delete: DirectoryInfo.Delete() removes the directory only when it is
        /// empty. A directory that still has entries fails with an IOException, which is logged
        /// here and rethrown.
        /// </summary>
        public static void DeleteLogged(this DirectoryInfo directoryInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            // Read before Delete, because after a successful delete the directory no longer exists
            // but its FullName string is still what the log needs.
            string path = directoryInfo?.FullName;

            try
            {
                directoryInfo.Delete();
                sw.Stop();
                // Only the path is recorded. Recursive is absent here and appears only in the line
                // written by the bool overload.
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.Delete|Path:{0},Elapsed:{1} ms,Caller:{2}",
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.Delete|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// recursive is passed straight through. True removes all contents too; false behaves like
        /// the parameterless overload. The flag is logged in both branches, so a failed
        /// non-recursive call can be told apart from a recursive one.
        /// </summary>
        public static void DeleteLogged(this DirectoryInfo directoryInfo, bool recursive, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                // When a recursive delete fails partway, entries removed before the failure stay
                // removed. The Error line names only the top directory, not the entry that failed.
                directoryInfo.Delete(recursive);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.Delete|Path:{0},Recursive:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          recursive,
                          sw.ElapsedMilliseconds,
                          callerContext);
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.Delete|threw {0},Path:{1},Recursive:{2},Elapsed:{3} ms,Caller:{4}",
                          ex.GetType().Name,
                          path,
                          recursive,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Returns the sequence from EnumerateDirectories, which yields entries as the caller
        /// iterates. Elapsed covers only what happens before that call returns. Entries produced
        /// later, inside the caller's loop, are neither timed nor covered by this catch, so an
        /// error raised during iteration produces no Error line here.
        /// </summary>
        public static IEnumerable<DirectoryInfo> EnumerateDirectoriesLogged(this DirectoryInfo directoryInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                // No entries are read here beyond what EnumerateDirectories itself does before
                // returning.
                IEnumerable<DirectoryInfo> result = directoryInfo.EnumerateDirectories();
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.EnumerateDirectories|Path:{0},Elapsed:{1} ms,Caller:{2}",
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);

                // The line carries no entry count, because counting here would consume the
                // sequence before the caller gets it.
                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.EnumerateDirectories|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// searchPattern is passed to EnumerateDirectories unchanged and logged as given, wildcards
        /// included, for example Pattern:log*.
        /// </summary>
        public static IEnumerable<DirectoryInfo> EnumerateDirectoriesLogged(this DirectoryInfo directoryInfo, string searchPattern, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                IEnumerable<DirectoryInfo> result = directoryInfo.EnumerateDirectories(searchPattern);
                sw.Stop();
                // Pattern sits between Path and Elapsed, moving Elapsed to {2} and Caller to {3}
                // in this success line.
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.EnumerateDirectories|Path:{0},Pattern:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.EnumerateDirectories|threw {0},Path:{1},Pattern:{2},Elapsed:{3} ms,Caller:{4}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// With SearchOption.AllDirectories the walk goes down every subdirectory level, all of it
        /// after this method has returned. The logged Elapsed therefore stays small however large
        /// the tree is.
        /// </summary>
        public static IEnumerable<DirectoryInfo> EnumerateDirectoriesLogged(this DirectoryInfo directoryInfo, string searchPattern, SearchOption searchOption, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                IEnumerable<DirectoryInfo> result = directoryInfo.EnumerateDirectories(searchPattern, searchOption);
                sw.Stop();
                // SearchOption is logged as a separate field so that lines for top-level and
                // recursive searches with the same pattern can be told apart.
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.EnumerateDirectories|Path:{0},Pattern:{1},SearchOption:{2},Elapsed:{3} ms,Caller:{4}",
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.EnumerateDirectories|threw {0},Path:{1},Pattern:{2},SearchOption:{3},Elapsed:{4} ms,Caller:{5}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Same deferred behaviour as the directory overloads, but yielding only files. Each
        /// FileInfo comes from the enumeration and is not checked again here.
        /// </summary>
        public static IEnumerable<FileInfo> EnumerateFilesLogged(this DirectoryInfo directoryInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                // Entries are yielded as the caller iterates, so the timed window ends before any
                // FileInfo is produced.
                IEnumerable<FileInfo> result = directoryInfo.EnumerateFiles();
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.EnumerateFiles|Path:{0},Elapsed:{1} ms,Caller:{2}",
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.EnumerateFiles|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// The pattern is matched against file names by EnumerateFiles and logged exactly as
        /// supplied.
        /// </summary>
        public static IEnumerable<FileInfo> EnumerateFilesLogged(this DirectoryInfo directoryInfo, string searchPattern, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                IEnumerable<FileInfo> result = directoryInfo.EnumerateFiles(searchPattern);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.EnumerateFiles|Path:{0},Pattern:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.EnumerateFiles|threw {0},Path:{1},Pattern:{2},Elapsed:{3} ms,Caller:{4}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// A recursive file search that hits an unreadable folder fails while the caller iterates,
        /// not inside this try, so that failure leaves no Error line from this method.
        /// </summary>
        public static IEnumerable<FileInfo> EnumerateFilesLogged(this DirectoryInfo directoryInfo, string searchPattern, SearchOption searchOption, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                IEnumerable<FileInfo> result = directoryInfo.EnumerateFiles(searchPattern, searchOption);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.EnumerateFiles|Path:{0},Pattern:{1},SearchOption:{2},Elapsed:{3} ms,Caller:{4}",
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.EnumerateFiles|threw {0},Path:{1},Pattern:{2},SearchOption:{3},Elapsed:{4} ms,Caller:{5}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Yields files and subdirectories together as FileSystemInfo. Callers tell them apart by
        /// testing for DirectoryInfo or FileInfo.
        /// </summary>
        public static IEnumerable<FileSystemInfo> EnumerateFileSystemInfosLogged(this DirectoryInfo directoryInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                // Only creating the sequence falls inside the timing; reading entries happens
                // later in the caller's loop.
                IEnumerable<FileSystemInfo> result = directoryInfo.EnumerateFileSystemInfos();
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.EnumerateFileSystemInfos|Path:{0},Elapsed:{1} ms,Caller:{2}",
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.EnumerateFileSystemInfos|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// One pattern applies to both files and subdirectories in the combined sequence.
        /// </summary>
        public static IEnumerable<FileSystemInfo> EnumerateFileSystemInfosLogged(this DirectoryInfo directoryInfo, string searchPattern, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                IEnumerable<FileSystemInfo> result = directoryInfo.EnumerateFileSystemInfos(searchPattern);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.EnumerateFileSystemInfos|Path:{0},Pattern:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.EnumerateFileSystemInfos|threw {0},Path:{1},Pattern:{2},Elapsed:{3} ms,Caller:{4}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Combines the pattern with a search option over mixed entries; the log fields match the
        /// other three-argument Enumerate wrappers.
        /// </summary>
        public static IEnumerable<FileSystemInfo> EnumerateFileSystemInfosLogged(this DirectoryInfo directoryInfo, string searchPattern, SearchOption searchOption, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                IEnumerable<FileSystemInfo> result = directoryInfo.EnumerateFileSystemInfos(searchPattern, searchOption);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.EnumerateFileSystemInfos|Path:{0},Pattern:{1},SearchOption:{2},Elapsed:{3} ms,Caller:{4}",
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.EnumerateFileSystemInfos|threw {0},Path:{1},Pattern:{2},SearchOption:{3},Elapsed:{4} ms,Caller:{5}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Unlike the Enumerate overloads, GetDirectories builds the whole array before returning.
        /// Elapsed therefore covers the complete listing, and any failure while reading entries
        /// lands in this catch.
        /// </summary>
        public static DirectoryInfo[] GetDirectoriesLogged(this DirectoryInfo directoryInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                // The array is complete here, but its length is not logged; only the call and its
                // duration are.
                DirectoryInfo[] result = directoryInfo.GetDirectories();
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.GetDirectories|Path:{0},Elapsed:{1} ms,Caller:{2}",
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.GetDirectories|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// The same pattern rules as EnumerateDirectoriesLogged apply, but the matching runs fully
        /// inside the timed window.
        /// </summary>
        public static DirectoryInfo[] GetDirectoriesLogged(this DirectoryInfo directoryInfo, string searchPattern, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                DirectoryInfo[] result = directoryInfo.GetDirectories(searchPattern);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.GetDirectories|Path:{0},Pattern:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.GetDirectories|threw {0},Path:{1},Pattern:{2},Elapsed:{3} ms,Caller:{4}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// With SearchOption.AllDirectories the full recursive walk runs before sw.Stop, so Elapsed
        /// grows with the size of the tree.
        /// </summary>
        public static DirectoryInfo[] GetDirectoriesLogged(this DirectoryInfo directoryInfo, string searchPattern, SearchOption searchOption, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                // If any subdirectory in the walk cannot be read, the whole call throws and no
                // partial array is returned.
                DirectoryInfo[] result = directoryInfo.GetDirectories(searchPattern, searchOption);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.GetDirectories|Path:{0},Pattern:{1},SearchOption:{2},Elapsed:{3} ms,Caller:{4}",
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.GetDirectories|threw {0},Path:{1},Pattern:{2},SearchOption:{3},Elapsed:{4} ms,Caller:{5}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Eager listing of files in this directory only; subdirectories are not searched.
        /// </summary>
        public static FileInfo[] GetFilesLogged(this DirectoryInfo directoryInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                // The array is built completely here, so Elapsed includes reading every entry.
                FileInfo[] result = directoryInfo.GetFiles();
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.GetFiles|Path:{0},Elapsed:{1} ms,Caller:{2}",
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.GetFiles|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Filters files by searchPattern before the array is returned; the pattern is logged as
        /// given.
        /// </summary>
        public static FileInfo[] GetFilesLogged(this DirectoryInfo directoryInfo, string searchPattern, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                FileInfo[] result = directoryInfo.GetFiles(searchPattern);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.GetFiles|Path:{0},Pattern:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.GetFiles|threw {0},Path:{1},Pattern:{2},Elapsed:{3} ms,Caller:{4}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// With SearchOption.AllDirectories every file in the tree is gathered into one array
        /// before the Debug line.
        /// </summary>
        public static FileInfo[] GetFilesLogged(this DirectoryInfo directoryInfo, string searchPattern, SearchOption searchOption, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                FileInfo[] result = directoryInfo.GetFiles(searchPattern, searchOption);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.GetFiles|Path:{0},Pattern:{1},SearchOption:{2},Elapsed:{3} ms,Caller:{4}",
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.GetFiles|threw {0},Path:{1},Pattern:{2},SearchOption:{3},Elapsed:{4} ms,Caller:{5}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Returns files and subdirectories together in one fully built array.
        /// </summary>
        public static FileSystemInfo[] GetFileSystemInfosLogged(this DirectoryInfo directoryInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                // The array holds both kinds of entries; callers tell them apart by their runtime
                // type.
                FileSystemInfo[] result = directoryInfo.GetFileSystemInfos();
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.GetFileSystemInfos|Path:{0},Elapsed:{1} ms,Caller:{2}",
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.GetFileSystemInfos|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// The pattern applies to files and subdirectories alike, and the whole result is read
        /// inside the timed window.
        /// </summary>
        public static FileSystemInfo[] GetFileSystemInfosLogged(this DirectoryInfo directoryInfo, string searchPattern, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                FileSystemInfo[] result = directoryInfo.GetFileSystemInfos(searchPattern);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.GetFileSystemInfos|Path:{0},Pattern:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.GetFileSystemInfos|threw {0},Path:{1},Pattern:{2},Elapsed:{3} ms,Caller:{4}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// The recursive form gathers mixed entries from the whole tree before returning, so
        /// Elapsed reflects the full walk.
        /// </summary>
        public static FileSystemInfo[] GetFileSystemInfosLogged(this DirectoryInfo directoryInfo, string searchPattern, SearchOption searchOption, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            string path = directoryInfo?.FullName;

            try
            {
                FileSystemInfo[] result = directoryInfo.GetFileSystemInfos(searchPattern, searchOption);
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|DirectoryInfo.GetFileSystemInfos|Path:{0},Pattern:{1},SearchOption:{2},Elapsed:{3} ms,Caller:{4}",
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|DirectoryInfo.GetFileSystemInfos|threw {0},Path:{1},Pattern:{2},SearchOption:{3},Elapsed:{4} ms,Caller:{5}",
                          ex.GetType().Name,
                          path,
                          searchPattern,
                          searchOption,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        #endregion
        #region FileInfo

        /// <summary>
        /// Same flow as the DirectoryInfo overload, for files. FileInfo.Exists is false for a path
        /// that names a directory, so Result:False can also mean that the path exists as a folder.
        /// </summary>
        public static bool ExistsLogged(this FileInfo fileInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            // As in the directory overload, this start value is never returned: the try assigns
            // and returns the property value, or the catch rethrows.
            bool result = false;
            string path = fileInfo?.FullName;

            try
            {
                // The value may come from the instance's cached state if it was refreshed earlier,
                // not from a fresh check.
                result = fileInfo.Exists;
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|FileInfo.Exists|Path:{0},Result:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          result,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return result;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|FileInfo.Exists|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Reads FileInfo.IsReadOnly and logs it under the same Result field name that the Exists
        /// wrappers use.
        /// </summary>
        public static bool IsReadOnlyLogged(this FileInfo fileInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            // Overwritten before any return; a failure rethrows instead of handing back this
            // false.
            bool value = false;
            string path = fileInfo?.FullName;

            try
            {
                // The flag is read from the file's attributes, so this is the one access that can
                // raise the exception logged below.
                value = fileInfo.IsReadOnly;
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|FileInfo.IsReadOnly|Path:{0},Result:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          value,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return value;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|FileInfo.IsReadOnly|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// Logs the size in bytes as Length, for example Length:2048 for a 2 KB file.
        /// FileInfo.Length throws FileNotFoundException when the file is missing or the path names
        /// a directory.
        /// </summary>
        public static long LengthLogged(this FileInfo fileInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            // Overwritten before any return. A failure rethrows rather than returning 0, so a
            // caller never receives 0 for an error.
            long value = 0L;
            string path = fileInfo?.FullName;

            try
            {
                // Like Exists, Length can reflect cached state from an earlier refresh of this
                // instance.
                value = fileInfo.Length;
                sw.Stop();
                Log.Debug("FileSystemLoggerExtensions|FileInfo.Length|Path:{0},Length:{1},Elapsed:{2} ms,Caller:{3}",
                          path,
                          value,
                          sw.ElapsedMilliseconds,
                          callerContext);

                return value;
            }
            catch (Exception ex)
            {
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|FileInfo.Length|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                throw;
            }
        }

        /// <summary>
        /// FileInfo.Delete does not throw when the file is already absent, so a success line does
        /// not prove that a file was removed.
        /// </summary>
        public static void DeleteLogged(this FileInfo fileInfo, [CallerMemberName] string callerContext = null)
        {
            var sw = Stopwatch.StartNew();
            // Captured before Delete, so the log still names the file after it is gone.
            string path = fileInfo?.FullName;

            try
            {
                fileInfo.Delete();
                sw.Stop();
                // No Result field: Delete returns nothing, so the line records only path, time and
                // caller.
                Log.Debug("FileSystemLoggerExtensions|FileInfo.Delete|Path:{0},Elapsed:{1} ms,Caller:{2}",
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
            }
            catch (Exception ex)
            {
                // Stopped here because the exception may arise before the first Stop in the try
                // ran.
                sw.Stop();
                Log.Error(ex,
                          "FileSystemLoggerExtensions|FileInfo.Delete|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                          ex.GetType().Name,
                          path,
                          sw.ElapsedMilliseconds,
                          callerContext);
                // Rethrown after logging, like every wrapper in this class, so callers handling
                // IOException or UnauthorizedAccessException from Delete still receive the same
                // exception.
                throw;
            }
        }

        #endregion
    }
}

/*
 * Wraps System.IO.Directory and System.IO.File calls so that each one is timed with a Stopwatch
 * and reported through Log, then hands the System.IO result or exception straight back to the
 * caller. Every wrapper follows one pattern: start the watch, make the single System.IO call, stop
 * the watch, write a pipe-separated Debug entry with the inputs, the elapsed milliseconds and the
 * caller name, and return. On failure the catch stops the watch, writes an Error entry that
 * includes the exception type name, and rethrows. The wrappers share no fields, and each call owns
 * its own Stopwatch, so one call's timing never includes another's. The two Exists wrappers have
 * no catch because the System.IO methods they call report problems by returning false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Security.AccessControl;
using System.Diagnostics;

namespace LormeNix.Management.Diagnostics
{
    /// <summary>
    /// Forwarding wrapper around System.IO.Directory and System.IO.File that logs 
    /// each operation at Debug with elapsed time and inputs, and logs exceptions at Error.
    /// Pure pass-through otherwise: no behaviour changes, no extra exception handling,
    /// no remappers. Caller is responsible for handling exceptions as they would have with
    /// the direct System.IO calls. Per-call-site catch blocks remain in the caller and produce
    /// secondary log entries there.
    /// </summary>
    public static class FileSystemLogger
    {
        /// <summary>
        /// Callers write FileSystemLogger.Directory.X with the same arguments as
        /// System.IO.Directory.X, plus an optional trailing callerContext. Inside this class the
        /// name Directory means the class itself, so every body must call the fully qualified
        /// System.IO.Directory.
        /// </summary>
        public static class Directory
        {
            /// <summary>
            /// Returns the DirectoryInfo from System.IO.Directory.CreateDirectory. That call also
            /// creates any missing parent directories and succeeds without error when the directory
            /// already exists, so the Debug entry does not tell a new directory from an existing
            /// one. When the caller leaves callerContext out, the compiler fills it with the name
            /// of the calling member.
            /// </summary>
            public static DirectoryInfo CreateDirectory(string path,
                [CallerMemberName] string callerContext = null)
            {
                // The watch starts before the try so that both the success path and the failure
                // path can report how long the System.IO call ran.
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    DirectoryInfo result = System.IO.Directory.CreateDirectory(path);
                    // The watch is stopped before logging, so the elapsed figure covers only the
                    // file system call and not the time spent writing the log entry.
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.CreateDirectory|Path:{0},Elapsed:{1} ms,Caller:{2}",
                        path, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    // When the System.IO call throws, the Stop inside the try never runs, so the
                    // catch stops the watch itself and reports the time up to the failure.
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.CreateDirectory|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    // A bare throw rethrows the original exception with its stack trace intact, so
                    // callers see exactly what a direct System.IO call would have thrown.
                    throw;
                }
            }

            /// <summary>
            /// This is a non-recursive delete. System.IO.Directory.Delete(path) throws IOException
            /// when the directory still holds files or subdirectories, and that exception is logged
            /// here and then rethrown.
            /// </summary>
            public static void Delete(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.Directory.Delete(path);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.Delete|Path:{0},Elapsed:{1} ms,Caller:{2}",
                        path, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.Delete|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// With recursive set to true, System.IO removes the directory together with everything
            /// under it; with false it behaves like the one-argument overload. The flag is echoed
            /// into both the Debug and the Error entry, so a failed recursive delete can be told
            /// apart from a plain one.
            /// </summary>
            public static void Delete(string path, bool recursive,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.Directory.Delete(path, recursive);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.Delete|Path:{0},Recursive:{1},Elapsed:{2} ms,Caller:{3}",
                        path, recursive, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.Delete|threw {0},Path:{1},Recursive:{2},Elapsed:{3} ms,Caller:{4}",
                        exception.GetType().Name, path, recursive, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// There is no try/catch because System.IO.Directory.Exists returns false instead of
            /// throwing for a missing directory, a null or invalid path, or a path the process
            /// cannot access. Result:False in the log therefore covers all of those cases.
            /// </summary>
            public static bool Exists(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                bool result = System.IO.Directory.Exists(path);
                watch.Stop();

                Log.Debug("FileSystemLogger|Directory.Exists|Path:{0},Result:{1},Elapsed:{2} ms,Caller:{3}",
                    path, result, watch.ElapsedMilliseconds, callerContext);
                return result;
            }

            /// <summary>
            /// System.IO.Directory.EnumerateFiles returns a lazily evaluated sequence, so the
            /// elapsed time covers starting the enumeration, and the files are read later when the
            /// caller iterates. Errors thrown during that later iteration happen outside this try
            /// and are not logged here.
            /// </summary>
            public static IEnumerable<string> EnumerateFiles(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    IEnumerable<string> result = System.IO.Directory.EnumerateFiles(path);
                    watch.Stop();

                    // No file count is logged, because counting the lazy sequence would walk the
                    // directory here and then again when the caller iterates it.
                    Log.Debug("FileSystemLogger|Directory.EnumerateFiles|Path:{0},Elapsed:{1} ms,Caller:{2}",
                        path, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.EnumerateFiles|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Works like the one-argument overload but filters by searchPattern. With
            /// SearchOption.AllDirectories it also descends into every subdirectory. Pattern and
            /// option go into both entries so that a slow deep search can be identified from the
            /// log.
            /// </summary>
            public static IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    IEnumerable<string> result = System.IO.Directory.EnumerateFiles(path, searchPattern, searchOption);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.EnumerateFiles|Path:{0},Pattern:{1},SearchOption:{2},Elapsed:{3} ms,Caller:{4}",
                        path, searchPattern, searchOption, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.EnumerateFiles|threw {0},Path:{1},Pattern:{2},SearchOption:{3},Elapsed:{4} ms,Caller:{5}",
                        exception.GetType().Name, path, searchPattern, searchOption, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Returns the directory's security descriptor as a DirectorySecurity. Nothing from the
            /// result is logged, only the path, the timing and the caller.
            /// </summary>
            public static DirectorySecurity GetAccessControl(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    DirectorySecurity result = System.IO.Directory.GetAccessControl(path);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.GetAccessControl|Path:{0},Elapsed:{1} ms,Caller:{2}",
                        path, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.GetAccessControl|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// includeSections is a flags value that selects which parts of the descriptor
            /// System.IO reads, for example Access alone or Access combined with Owner. It is
            /// logged as Sections in both entries.
            /// </summary>
            public static DirectorySecurity GetAccessControl(string path, AccessControlSections includeSections,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    DirectorySecurity result = System.IO.Directory.GetAccessControl(path, includeSections);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.GetAccessControl|Path:{0},Sections:{1},Elapsed:{2} ms,Caller:{3}",
                        path, includeSections, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.GetAccessControl|threw {0},Path:{1},Sections:{2},Elapsed:{3} ms,Caller:{4}",
                        exception.GetType().Name, path, includeSections, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Unlike EnumerateFiles, this returns a fully built array. The elapsed time therefore
            /// includes the whole directory scan, and result.Length can be logged as Count without
            /// a second pass. An empty directory yields an empty array and Count:0, not null.
            /// </summary>
            public static string[] GetDirectories(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    string[] result = System.IO.Directory.GetDirectories(path);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.GetDirectories|Path:{0},Count:{1},Elapsed:{2} ms,Caller:{3}",
                        path, result.Length, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.GetDirectories|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// With SearchOption.AllDirectories the scan covers every level below path. Count can
            /// then be far larger than the number of immediate children, and the elapsed time grows
            /// with the size of the tree.
            /// </summary>
            public static string[] GetDirectories(string path, string searchPattern, SearchOption searchOption,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    string[] result = System.IO.Directory.GetDirectories(path, searchPattern, searchOption);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.GetDirectories|Path:{0},Pattern:{1},SearchOption:{2},Count:{3},Elapsed:{4} ms,Caller:{5}",
                        path, searchPattern, searchOption, result.Length, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.GetDirectories|threw {0},Path:{1},Pattern:{2},SearchOption:{3},Elapsed:{4} ms,Caller:{5}",
                        exception.GetType().Name, path, searchPattern, searchOption, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Returns the full paths of the files directly under path, as an array that is
            /// complete before the call returns. Only the path and the timing are logged here, not
            /// a count.
            /// </summary>
            public static string[] GetFiles(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    string[] result = System.IO.Directory.GetFiles(path);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.GetFiles|Path:{0},Elapsed:{1} ms,Caller:{2}",
                        path, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.GetFiles|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Count comes from result.Length. For example, Pattern:*.xml with three matching files
            /// gives Count:3, and no match gives Count:0.
            /// </summary>
            public static string[] GetFiles(string path, string searchPattern, SearchOption searchOption,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    string[] result = System.IO.Directory.GetFiles(path, searchPattern, searchOption);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.GetFiles|Path:{0},Pattern:{1},SearchOption:{2},Count:{3},Elapsed:{4} ms,Caller:{5}",
                        path, searchPattern, searchOption, result.Length, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.GetFiles|threw {0},Path:{1},Pattern:{2},SearchOption:{3},Elapsed:{4} ms,Caller:{5}",
                        exception.GetType().Name, path, searchPattern, searchOption, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// GetParent works on the path string and returns null when path is a root such as C:\.
            /// Only the path is logged, so a null result appears as an ordinary success entry.
            /// </summary>
            public static DirectoryInfo GetParent(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    DirectoryInfo result = System.IO.Directory.GetParent(path);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.GetParent|Path:{0},Elapsed:{1} ms,Caller:{2}",
                        path, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.GetParent|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Moves or renames a directory together with its contents. System.IO throws
            /// IOException when destDirName already exists, and that case shows up as an Error
            /// entry with both paths before the rethrow.
            /// </summary>
            public static void Move(string sourceDirName, string destDirName,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.Directory.Move(sourceDirName, destDirName);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|Directory.Move|Source:{0},Destination:{1},Elapsed:{2} ms,Caller:{3}",
                        sourceDirName, destDirName, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|Directory.Move|threw {0},Source:{1},Destination:{2},Elapsed:{3} ms,Caller:{4}",
                        exception.GetType().Name, sourceDirName, destDirName, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }
        }

        /// <summary>
        /// As with Directory, this nested name hides System.IO.File, so each body calls the fully
        /// qualified System.IO.File method. The argument lists match System.IO.File, plus the
        /// trailing callerContext.
        /// </summary>
        public static class File
        {
            /// <summary>
            /// The two-argument System.IO.File.Copy never overwrites, so Overwrite:False is written
            /// as literal text in both entries rather than filled from an argument. An existing
            /// destFileName makes System.IO throw IOException, which is logged as "threw
            /// IOException".
            /// </summary>
            public static void Copy(string sourceFileName, string destFileName,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.File.Copy(sourceFileName, destFileName);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.Copy|Source:{0},Destination:{1},Overwrite:False,Elapsed:{2} ms,Caller:{3}",
                        sourceFileName, destFileName, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.Copy|threw {0},Source:{1},Destination:{2},Overwrite:False,Elapsed:{3} ms,Caller:{4}",
                        exception.GetType().Name, sourceFileName, destFileName, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Overwrite is taken from the argument, and with true an existing destination is
            /// replaced. The flag fills the same Overwrite field that the two-argument overload
            /// writes as literal False, so entries from both overloads share one layout.
            /// </summary>
            public static void Copy(string sourceFileName, string destFileName, bool overwrite,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.File.Copy(sourceFileName, destFileName, overwrite);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.Copy|Source:{0},Destination:{1},Overwrite:{2},Elapsed:{3} ms,Caller:{4}",
                        sourceFileName, destFileName, overwrite, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.Copy|threw {0},Source:{1},Destination:{2},Overwrite:{3},Elapsed:{4} ms,Caller:{5}",
                        exception.GetType().Name, sourceFileName, destFileName, overwrite, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// System.IO.File.Delete does not throw when the file is absent, so a Debug entry here
            /// does not prove that a file was removed. A missing parent directory does throw
            /// DirectoryNotFoundException, which is logged and rethrown.
            /// </summary>
            public static void Delete(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.File.Delete(path);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.Delete|Path:{0},Elapsed:{1} ms,Caller:{2}",
                        path, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.Delete|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Like Directory.Exists, System.IO.File.Exists reports any failure as false, including
            /// a null or malformed path or a missing permission, so this wrapper needs no catch. It
            /// also returns false for a path that names a directory.
            /// </summary>
            public static bool Exists(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                bool result = System.IO.File.Exists(path);
                watch.Stop();

                Log.Debug("FileSystemLogger|File.Exists|Path:{0},Result:{1},Elapsed:{2} ms,Caller:{3}",
                    path, result, watch.ElapsedMilliseconds, callerContext);
                return result;
            }

            /// <summary>
            /// The returned FileAttributes flags are not logged, only the path and the timing. A
            /// missing target makes System.IO throw FileNotFoundException or
            /// DirectoryNotFoundException, which reaches the catch.
            /// </summary>
            public static FileAttributes GetAttributes(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    FileAttributes result = System.IO.File.GetAttributes(path);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.GetAttributes|Path:{0},Elapsed:{1} ms,Caller:{2}",
                        path, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.GetAttributes|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// The two-argument System.IO.File.Move does not overwrite an existing destination.
            /// That case throws IOException and is logged with both paths before the rethrow.
            /// </summary>
            public static void Move(string sourceFileName, string destFileName,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.File.Move(sourceFileName, destFileName);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.Move|Source:{0},Destination:{1},Elapsed:{2} ms,Caller:{3}",
                        sourceFileName, destFileName, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.Move|threw {0},Source:{1},Destination:{2},Elapsed:{3} ms,Caller:{4}",
                        exception.GetType().Name, sourceFileName, destFileName, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Loads the whole file into one array before returning. Elapsed therefore includes the
            /// full read, and Bytes is result.Length; an empty file gives Bytes:0.
            /// </summary>
            public static byte[] ReadAllBytes(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    byte[] result = System.IO.File.ReadAllBytes(path);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.ReadAllBytes|Path:{0},Bytes:{1},Elapsed:{2} ms,Caller:{3}",
                        path, result.Length, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.ReadAllBytes|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Reads the whole file and splits it into lines, detecting the encoding from a byte
            /// order mark when one is present. Lines is the array length, for example 0 for an
            /// empty file.
            /// </summary>
            public static string[] ReadAllLines(string path,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    string[] result = System.IO.File.ReadAllLines(path);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.ReadAllLines|Path:{0},Lines:{1},Elapsed:{2} ms,Caller:{3}",
                        path, result.Length, watch.ElapsedMilliseconds, callerContext);
                    return result;
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.ReadAllLines|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Replaces the file's whole attribute set with fileAttributes rather than adding to
            /// it. To change one flag, a caller combines the value from GetAttributes with that
            /// flag and passes the result here.
            /// </summary>
            public static void SetAttributes(string path, FileAttributes fileAttributes,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.File.SetAttributes(path, fileAttributes);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.SetAttributes|Path:{0},Attributes:{1},Elapsed:{2} ms,Caller:{3}",
                        path, fileAttributes, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.SetAttributes|threw {0},Path:{1},Attributes:{2},Elapsed:{3} ms,Caller:{4}",
                        exception.GetType().Name, path, fileAttributes, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Creates the file, or overwrites it if it exists, with the contents of bytes. The
            /// array length is logged as Bytes in both the Debug and the Error entry.
            /// </summary>
            public static void WriteAllBytes(string path, byte[] bytes,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.File.WriteAllBytes(path, bytes);
                    watch.Stop();

                    // bytes?.Length ?? 0 logs 0 for a null array instead of throwing inside the
                    // log call. This matters mainly in the catch, because System.IO throws
                    // ArgumentNullException for null bytes before any Debug entry is written.
                    Log.Debug("FileSystemLogger|File.WriteAllBytes|Path:{0},Bytes:{1},Elapsed:{2} ms,Caller:{3}",
                        path, bytes?.Length ?? 0, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.WriteAllBytes|threw {0},Path:{1},Bytes:{2},Elapsed:{3} ms,Caller:{4}",
                        exception.GetType().Name, path, bytes?.Length ?? 0, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Creates or overwrites path, writing each element followed by a line terminator. An
            /// empty array produces an empty file and Lines:0, and a null array reaches the catch
            /// as an ArgumentNullException from System.IO.
            /// </summary>
            public static void WriteAllLines(string path, string[] contents,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.File.WriteAllLines(path, contents);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.WriteAllLines|Path:{0},Lines:{1},Elapsed:{2} ms,Caller:{3}",
                        path, contents?.Length ?? 0, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.WriteAllLines|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Accepts any sequence, including a lazy one that can only be read once. That is why
            /// the line count cannot be taken up front as the array overload does.
            /// </summary>
            public static void WriteAllLines(string path, IEnumerable<string> contents,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    // lineCount is captured by the lambda below, so it is updated as the writer
                    // reads lines and holds the final count once the call returns.
                    int lineCount = 0;
                    // contents?.Select passes null through unchanged, so a null sequence still
                    // reaches System.IO.File.WriteAllLines and fails there with
                    // ArgumentNullException. Otherwise the Select wrapper adds one to lineCount
                    // each time the writer pulls a line; a three-line sequence leaves lineCount at
                    // 3.
                    System.IO.File.WriteAllLines(path, contents?.Select(line => { lineCount++; return line; }));
                    watch.Stop();

                    // Lines are counted while the write reads the sequence, so contents is read
                    // only once and the count matches what was written.
                    Log.Debug("FileSystemLogger|File.WriteAllLines|Path:{0},Lines:{1},Elapsed:{2} ms,Caller:{3}",
                        path, lineCount, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.WriteAllLines|threw {0},Path:{1},Elapsed:{2} ms,Caller:{3}",
                        exception.GetType().Name, path, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Writes with the given encoding instead of System.IO's default of UTF-8 without a
            /// byte order mark. encoding?.WebName records the encoding's standard name, for example
            /// utf-8 for Encoding.UTF8, and null when no encoding was passed, in which case
            /// System.IO throws ArgumentNullException.
            /// </summary>
            public static void WriteAllLines(string path, string[] contents, Encoding encoding,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    System.IO.File.WriteAllLines(path, contents, encoding);
                    watch.Stop();

                    Log.Debug("FileSystemLogger|File.WriteAllLines|Path:{0},Encoding:{1},Lines:{2},Elapsed:{3} ms,Caller:{4}",
                        path, encoding?.WebName, contents?.Length ?? 0, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.WriteAllLines|threw {0},Path:{1},Encoding:{2},Elapsed:{3} ms,Caller:{4}",
                        exception.GetType().Name, path, encoding?.WebName, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }

            /// <summary>
            /// Combines the per-line counting of the sequence overload with the encoding name
            /// logged by the array overload. Both entries carry Encoding, but only the Debug entry
            /// carries Lines.
            /// </summary>
            public static void WriteAllLines(string path, IEnumerable<string> contents, Encoding encoding,
                [CallerMemberName] string callerContext = null)
            {
                Stopwatch watch = Stopwatch.StartNew();

                try
                {
                    int lineCount = 0;
                    // WriteAllLines drains the counting Select inside this try. A sequence that
                    // throws while it is being read therefore fails within this call and is logged
                    // here with the path and encoding before the rethrow.
                    System.IO.File.WriteAllLines(path, contents?.Select(line => { lineCount++; return line; }), encoding);
                    watch.Stop();

                    // Lines are counted while the write reads contents, as in the overload
                    // without an encoding.
                    Log.Debug("FileSystemLogger|File.WriteAllLines|Path:{0},Encoding:{1},Lines:{2},Elapsed:{3} ms,Caller:{4}",
                        path, encoding?.WebName, lineCount, watch.ElapsedMilliseconds, callerContext);
                }
                catch (Exception exception)
                {
                    watch.Stop();

                    Log.Error(exception, "FileSystemLogger|File.WriteAllLines|threw {0},Path:{1},Encoding:{2},Elapsed:{3} ms,Caller:{4}",
                        exception.GetType().Name, path, encoding?.WebName, watch.ElapsedMilliseconds, callerContext);
                    throw;
                }
            }
        }
    }
}

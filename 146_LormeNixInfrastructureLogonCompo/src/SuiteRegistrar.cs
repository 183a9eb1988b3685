/*
 * Keeps a cross-process record of which running processes have registered for one user, shared by
 * processes started from the same base directory in the same logon session. A named mutex
 * serializes every public call, and the record lives in a named memory-mapped region as a binary
 * SuiteRegistrationInfo that each call reads, changes if needed and writes back from offset 0.
 * SuiteRegistrationInfo maps process ids to process names and drops entries whose process is gone
 * or now runs a different program before counting or changing them. UnRegister also closes both
 * shared handles, which are reopened lazily on the next call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Text;
using System.Threading;

namespace LormeNix.Infrastructure.LogonComponent
{
	public static class SuiteRegistrar
	{
		/// <summary>
		/// A backslash in a kernel object name is read as a namespace separator, so the directory
		/// is flattened: C:\App\ becomes c||app|, and with the session id appended the mutex name
		/// reads c||app|SecurityRegistrarMutex1 in session 1.
		/// </summary>
		private static readonly string _contextName = AppDomain.CurrentDomain.BaseDirectory.Replace('\\', '|').Replace(':', '|').ToLowerInvariant();

		private static Mutex _mutex = null;

		private static MemoryMappedFile _sharedMemory = null;

		private static Mutex Mutex
		{
			get
			{
				if (_mutex == null)
				{
					using (Process.GetCurrentProcess())
					{
						string text = GetContextualName("SecurityRegistrarMutex");
						try
						{
							// Opens the mutex if another process already made it; otherwise
							// creates it, and if another process created it in between, createdNew
							// is false and the existing one is opened.
							_mutex = Mutex.OpenExisting(text);
						}
						catch (WaitHandleCannotBeOpenedException)
						{
							_mutex = new Mutex(initiallyOwned: false, text, out var createdNew);
							if (!createdNew)
							{
								_mutex = Mutex.OpenExisting(text);
							}
						}
					}
				}
				return _mutex;
			}
		}

		private static MemoryMappedFile SharedMemory
		{
			get
			{
				if (_sharedMemory == null)
				{
					using (Process.GetCurrentProcess())
					{
						// Opens the named region if it exists, else creates it with 512000 bytes
						// of capacity; all processes in the same context share this one region.
						_sharedMemory = MemoryMappedFile.CreateOrOpen(GetContextualName("SecurityRegistrarMemory"), 512000L);
					}
				}
				return _sharedMemory;
			}
		}

		public static bool GetCurrentUserInfo(out Guid userId)
		{
			userId = default(Guid);
			Mutex.WaitOne();
			try
			{
				SuiteRegistrationInfo registrationInfo = GetRegistrationInfo();
				if (registrationInfo != null)
				{
					userId = registrationInfo.UserId;
					return true;
				}
			}
			finally
			{
				Mutex.ReleaseMutex();
			}
			return false;
		}

		public static bool IsAnotherInstanceRegistered(Guid userId)
		{
			Mutex.WaitOne();
			try
			{
				SuiteRegistrationInfo registrationInfo = GetRegistrationInfo();
				if (registrationInfo != null && userId == registrationInfo.UserId)
				{
					// Counts every entry left after cleanup whose stored name matches this
					// process's name, then writes the cleaned record back.
					bool result = registrationInfo.NumberOfInstancesRegistered() > 0;
					SetRegistrationInfo(registrationInfo);
					return result;
				}
			}
			finally
			{
				Mutex.ReleaseMutex();
			}
			return false;
		}

		public static bool Register(Guid userId)
		{
			Mutex.WaitOne();
			try
			{
				SuiteRegistrationInfo suiteRegistrationInfo = GetRegistrationInfo();
				// With no readable record a new one is started for this user; a record that
				// belongs to another user is left untouched and false is returned.
				if (suiteRegistrationInfo == null)
				{
					suiteRegistrationInfo = new SuiteRegistrationInfo(userId);
				}
				if (userId == suiteRegistrationInfo.UserId)
				{
					suiteRegistrationInfo.Register();
					SetRegistrationInfo(suiteRegistrationInfo);
					return true;
				}
			}
			finally
			{
				Mutex.ReleaseMutex();
			}
			return false;
		}

		public static bool UnRegister(Guid userId)
		{
			Mutex.WaitOne();
			try
			{
				SuiteRegistrationInfo registrationInfo = GetRegistrationInfo();
				if (registrationInfo != null && registrationInfo.UserId == userId)
				{
					registrationInfo.UnRegister();
					SetRegistrationInfo(registrationInfo);
					return true;
				}
			}
			finally
			{
				Mutex.ReleaseMutex();
				// Handles are closed on every call, matching or not; the properties recreate them
				// on the next use.
				Mutex.Dispose();
				SharedMemory.Dispose();
				_mutex = null;
				_sharedMemory = null;
			}
			return false;
		}

		private static string GetContextualName(string name)
		{
			using Process process = Process.GetCurrentProcess();
			// The session id keeps separate logon sessions from sharing one mutex and one record.
			return _contextName + name + process.SessionId;
		}

		private static SuiteRegistrationInfo GetRegistrationInfo()
		{
			using MemoryMappedViewStream stream = SharedMemory.CreateViewStream(0L, 0L, MemoryMappedFileAccess.Read);
			using BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
			try
			{
				return SuiteRegistrationInfo.Read(reader);
			}
			catch (IOException)
			{
				return null;
			}
			catch (FormatException)
			{
				return null;
			}
			catch (ArgumentException)
			{
				return null;
			}
		}

		private static void SetRegistrationInfo(SuiteRegistrationInfo registrationInfo)
		{
			using MemoryMappedViewStream serializationStream = SharedMemory.CreateViewStream(0L, 0L, MemoryMappedFileAccess.Write);
			using BinaryWriter writer = new BinaryWriter(serializationStream, Encoding.UTF8);
			registrationInfo.Write(writer);
			writer.Flush();
			serializationStream.Flush();
		}
	}

	[Serializable]
	public class SuiteRegistrationInfo
	{
		private const int FormatMarker = 0x53524931;

		private Guid _userId;

		private readonly Dictionary<int, string> _pidDictionary;

		public Guid UserId => _userId;

		public SuiteRegistrationInfo(Guid userId)
		{
			_userId = userId;
			_pidDictionary = new Dictionary<int, string>();
		}

		public void Register()
		{
			CleanupRegistration();
			using Process process = Process.GetCurrentProcess();
			_pidDictionary[process.Id] = GetProcessName(process);
		}

		public void UnRegister()
		{
			using (Process process = Process.GetCurrentProcess())
			{
				_pidDictionary.Remove(process.Id);
			}
			CleanupRegistration();
		}

		public int NumberOfInstancesRegistered()
		{
			CleanupRegistration();
			using Process currentProcess = Process.GetCurrentProcess();
			return _pidDictionary.Values.Where((string value) => DoesProcessNameMatch(currentProcess, value)).Count();
		}

		internal void Write(BinaryWriter writer)
		{
			// Layout: marker int, 16 GUID bytes, entry count, then each process id followed by its
			// length-prefixed UTF-8 name; Read must follow the same order.
			writer.Write(FormatMarker);
			writer.Write(_userId.ToByteArray());
			writer.Write(_pidDictionary.Count);
			foreach (KeyValuePair<int, string> entry in _pidDictionary)
			{
				writer.Write(entry.Key);
				writer.Write(entry.Value ?? string.Empty);
			}
		}

		internal static SuiteRegistrationInfo Read(BinaryReader reader)
		{
			if (reader.ReadInt32() != FormatMarker)
			{
				return null;
			}
			SuiteRegistrationInfo registrationInfo = new SuiteRegistrationInfo(new Guid(reader.ReadBytes(16)));
			int count = reader.ReadInt32();
			// A negative count is treated as no record; duplicate ids in the stream keep the last
			// name read.
			if (count < 0)
			{
				return null;
			}
			for (int i = 0; i < count; i++)
			{
				int processId = reader.ReadInt32();
				registrationInfo._pidDictionary[processId] = reader.ReadString();
			}
			return registrationInfo;
		}

		private void CleanupRegistration()
		{
			// Keys are copied first because removing from a Dictionary while enumerating its keys
			// throws.
			int[] array = _pidDictionary.Keys.ToArray();
			for (int i = 0; i < array.Length; i++)
			{
				int num = array[i];
				try
				{
					using Process process = Process.GetProcessById(num);
					// GetProcessById throws when no process has that id, so the catch drops the
					// entry; an id now used by a program with a different name is dropped here as
					// well.
					if (!IsProcessRunning(process))
					{
						_pidDictionary.Remove(num);
					}
				}
				catch
				{
					_pidDictionary.Remove(num);
				}
			}
		}

		private string GetProcessName(Process process)
		{
			// Strips .vshost from the name so both forms of a process name compare as equal.
			return process.ProcessName.Replace(".vshost", "");
		}

		private bool IsProcessRunning(Process process)
		{
			return DoesProcessNameMatch(process, _pidDictionary[process.Id]);
		}

		private bool DoesProcessNameMatch(Process process, string name)
		{
			if (process != null)
			{
				return GetProcessName(process).Equals(name, StringComparison.InvariantCultureIgnoreCase);
			}
			return false;
		}
	}
}
